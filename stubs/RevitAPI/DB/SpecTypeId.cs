// Stand-in for Revit's Autodesk.Revit.DB.SpecTypeId: the ids of parameter data types (specs).
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId AirFlow => new ForgeTypeId("autodesk.spec.aec.hvac:airFlow-2.0.0");
        public static ForgeTypeId Angle => new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Area => new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
        public static ForgeTypeId HvacPower => new ForgeTypeId("autodesk.spec.aec.hvac:hvacPower-2.0.0");
        public static ForgeTypeId HvacPressure => new ForgeTypeId("autodesk.spec.aec.hvac:hvacPressure-2.0.0");
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec.aec:number-2.0.0");
        public static ForgeTypeId Volume => new ForgeTypeId("autodesk.spec.aec:volume-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");
        }

        public static class Reference
        {
            public static ForgeTypeId Image => new ForgeTypeId("autodesk.spec.reference:image-1.0.0");
            public static ForgeTypeId Material => new ForgeTypeId("autodesk.spec.reference:material-1.0.0");
        }

        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }
    }
}
