/*
 * Checks the filtering criteria comparers by calling each one through Meets. Meets uses a value
 * provider that returns the item unchanged, so the second argument is the compared value itself
 * and the third is the criteria. The tests cover double parsing of both sides, case-insensitive
 * string tests that treat null as empty, and which values count as yes.
 */
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using Xunit;

namespace BrinoNo.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// An identity provider: Provide hands back the item, SetValue refuses every write, and
        /// ParameterProvider is never read here.
        /// </summary>
        private class ItemValue : IValueGeterAndSetter<object, object, object>
        {
            public IValueProvider<object, object> ParameterProvider { get; set; }
            public object Provide(object item) => item;
            public bool SetValue(object item, object value) => false;
        }

        private static bool Meets(ICriteriaComparer<object, object, object> comparer, object value, object criteria)
        {
            return comparer.MeetsCriteria(value, new ItemValue(), criteria);
        }

        [Fact]
        public void DoubleComparersParseBothSidesAndPassBlankCriteria()
        {
            // A blank criteria passes even when the value is blank too.
            Assert.True(Meets(new IsDoubleEqual<object, object>(), "", " "));
            Assert.False(Meets(new IsDoubleEqual<object, object>(), null, "2"));
            Assert.False(Meets(new IsDoubleEqual<object, object>(), "abc", "2"));
            // The value differs from 2 only in the 13th decimal place, and equality is expected to
            // tolerate that.
            Assert.True(Meets(new IsDoubleEqual<object, object>(), 2.0000000000001, "2"));
            Assert.True(Meets(new IsDoubleGreaterOrEqauls<object, object>(), "2", "2"));
            Assert.False(Meets(new IsDoubleGreater<object, object>(), "2", "2"));
            Assert.True(Meets(new IsDoubleLessOrEquals<object, object>(), "1", "2"));
            Assert.False(Meets(new IsDoubleNotEqual<object, object>(), "2", "2"));
        }

        [Fact]
        public void StringComparersIgnoreCaseAndTreatNullAsEmpty()
        {
            Assert.True(Meets(new IsStringContains<object, object>(), "Basic Wall", "WALL"));
            Assert.True(Meets(new IsStringEqual<object, object>(), null, ""));
            Assert.False(Meets(new IsStringNotEqual<object, object>(), "Door", "door"));
            // Every string begins with an empty prefix, so "does not begin with" fails.
            Assert.False(Meets(new IsStringDoesNotBeginsWith<object, object>(), "Door", ""));
            Assert.True(Meets(new IsStringEndsWith<object, object>(), "Door 2", " 2"));
            // A string of spaces counts as empty.
            Assert.False(Meets(new IsStringNotEmpty<object, object>(), "   ", null));
        }

        [Fact]
        public void BooleanComparersAcceptOnlyOneOrTrueAsYes()
        {
            Assert.True(Meets(new BooleanYes<object, object>(), "TRUE", null));
            Assert.True(Meets(new BooleanYes<object, object>(), 1, null));
            // "2" is not yes even though it is non-zero; only 1 or true in any case count.
            Assert.False(Meets(new BooleanYes<object, object>(), "2", null));
            Assert.True(Meets(new BooleanNotYes<object, object>(), null, null));
        }
    }
}
