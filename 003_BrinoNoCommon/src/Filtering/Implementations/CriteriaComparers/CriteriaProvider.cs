using System.Collections.Generic;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The comparer lists a filter line offers for text, number and Yes/No values. Each call
    /// gives new instances.
    /// </summary>
    public static class CriteriaProvider<TElement, TParameter>
    {
        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllStringCriteriaComparers()
        {
            return new List<ICriteriaComparer<TElement, TParameter, object>>()
            {
                new IsStringEqual<TElement, TParameter>(),
                new IsStringNotEqual<TElement, TParameter>(),
                new IsStringContains<TElement, TParameter>(),
                new IsStringDoesNotContains<TElement, TParameter>(),
                new IsStringBeginsWith<TElement, TParameter>(),
                new IsStringDoesNotBeginsWith<TElement, TParameter>(),
                new IsStringEndsWith<TElement, TParameter>(),
                new IsStringDoesNotEndsWith<TElement, TParameter>(),
                new ParameterNotNullCriteriaComparer<TElement, TParameter>(),
                new ParameterNullCriteriaComparer<TElement, TParameter>()
            };
        }

        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllDoubleCriteriaComparers()
        {
            return new List<ICriteriaComparer<TElement, TParameter, object>>()
            {
                new IsDoubleEqual<TElement, TParameter>(),
                new IsDoubleNotEqual<TElement, TParameter>(),
                new IsDoubleGreater<TElement, TParameter>(),
                new IsDoubleGreaterOrEqauls<TElement, TParameter>(),
                new IsDoubleLess<TElement, TParameter>(),
                new IsDoubleLessOrEquals<TElement, TParameter>(),
                new ParameterNotNullCriteriaComparer<TElement, TParameter>(),
                new ParameterNullCriteriaComparer<TElement, TParameter>()
            };
        }

        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllYesNoCriterias()
        {
            return new List<ICriteriaComparer<TElement, TParameter, object>>()
            {
                new BooleanYes<TElement, TParameter>(),
                new BooleanNo<TElement, TParameter>()
            };
        }
    }
}
