/*
 * Checks two parts of the dimensioning logic on their own: the schema factory builds a public
 * extensible-storage schema that is registered under the given GUID, and the direction comparer
 * lets a dictionary count lines by direction whichever way they run.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using BrinoNo.Revit.FramingDimensioning.Common.Factories;
using Xunit;

namespace BrinoNo.Tests
{
    public class FramingDimensioningTests
    {
        [Fact]
        public void DimensionRepositorySchemaIsPublicWithOneGuidMapField()
        {
            IFactory<Schema, Guid> factory = new SchemaFactory("DimensionRepository");
            Guid id = Guid.NewGuid();

            Schema schema = factory.Construct(id);

            Assert.Equal("DimensionRepository", schema.SchemaName);
            Assert.Equal(AccessLevel.Public, schema.ReadAccessLevel);
            Assert.Equal(AccessLevel.Public, schema.WriteAccessLevel);
            Field field = Assert.Single(schema.ListFields());
            Assert.Equal("name", field.FieldName);
            Assert.Equal(typeof(Guid), field.KeyType);
            Assert.Equal(typeof(string), field.ValueType);
            // Schema.Lookup with the same GUID returns the schema just built.
            Assert.Same(schema, Schema.Lookup(id));
        }

        [Fact]
        public void LinesOfOneDirectionEitherWayAreGroupedTogether()
        {
            // Used as the key comparer: the first two lines run along X in opposite directions and
            // share a key, giving 2, while the line along Y and the 45-degree line get 1 each.
            var groups = new Dictionary<Line, int>(new ParallelLinesDirectionEqualityComparer());
            var lines = new[]
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)),
                Line.CreateBound(new XYZ(5, 3, 0), new XYZ(-2, 3, 0)),
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 4, 0)),
                Line.CreateBound(new XYZ(1, 1, 0), new XYZ(3, 3, 0))
            };
            foreach (Line line in lines)
                groups[line] = groups.TryGetValue(line, out int count) ? count + 1 : 1;

            Assert.Equal(new[] { 2, 1, 1 }, new List<int>(groups.Values).ToArray());
        }
    }
}
