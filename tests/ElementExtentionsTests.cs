/*
 * Checks ParameterInfo's snapshot and restore of parameter values. SaveParameters takes the listed
 * parameters of an element and returns the ones it saved; later changes are undone by
 * RestoreParameters inside a transaction. Read-only parameters, a null element and parameters
 * belonging to another element are all expected to be left out.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using Xunit;

namespace BrinoNo.Tests
{
    public class ElementExtentionsTests
    {
        [Fact]
        public void SavedParameterValuesAreRestoredOntoTheElement()
        {
            var doc = new Document();
            var wall = doc.LoadElement(new Element());
            var comments = wall.AddParameter(BuiltInParameter.ROOM_NAME, "Name", StorageType.String, "first");
            // A read-only parameter cannot be written back, so it is expected to be missing from
            // the saved list.
            var area = wall.AddParameter(BuiltInParameter.CURVE_ELEM_LENGTH, "Length", StorageType.Double, 12.5, isReadOnly: true);
            var mark = new ParameterInfo(wall.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W1"));

            var saved = ParameterInfo.SaveParameters(wall, new List<ParameterInfo> { new ParameterInfo(comments), new ParameterInfo(area), mark });

            // The saved list keeps the input order and drops the read-only Length parameter.
            Assert.Equal(new[] { "Name", "Mark" }, saved.ConvertAll(p => p.Name));
            using (var t = new Transaction(doc, "edit"))
            {
                t.Start();
                // Both values are changed, one through the held Parameter and one looked up again
                // by built-in parameter, so that restore has something to undo.
                comments.Set("second");
                wall.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("W2");
                // Restoring writes values, so it runs inside the started transaction.
                ParameterInfo.RestoreParameters(wall, saved);
                t.Commit();
            }
            Assert.Equal("first", comments.AsString());
            Assert.Equal("W1", wall.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString());
        }

        [Fact]
        public void NothingIsSavedForAMissingElementOrParameter()
        {
            var doc = new Document();
            var wall = doc.LoadElement(new Element());
            var other = doc.LoadElement(new Element());
            var onOther = new ParameterInfo(other.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "X"));

            Assert.Empty(ParameterInfo.SaveParameters(null, new List<ParameterInfo> { onOther }));
            // The parameter belongs to the other element, so saving it against wall gives nothing.
            Assert.Empty(ParameterInfo.SaveParameters(wall, new List<ParameterInfo> { onOther }));
            // ParameterInformationForRestore is filled only when a value is actually saved.
            Assert.Null(onOther.ParameterInformationForRestore);
        }
    }
}
