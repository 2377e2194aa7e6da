// Stand-in for Revit's Autodesk.Revit.DB.GroupTypeId: the ids of the parameter groups shown in the properties palette.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's GroupTypeId holds many more parameter groups than these ten.
    /// </summary>
    public static class GroupTypeId
    {
        public static ForgeTypeId AdskModelProperties => new ForgeTypeId("autodesk.parameter.group:adskModelProperties-1.0.0");
        public static ForgeTypeId Construction => new ForgeTypeId("autodesk.parameter.group:construction-1.0.0");
        public static ForgeTypeId Data => new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
        public static ForgeTypeId General => new ForgeTypeId("autodesk.parameter.group:general-1.0.0");
        public static ForgeTypeId Geometry => new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
        public static ForgeTypeId Graphics => new ForgeTypeId("autodesk.parameter.group:graphics-1.0.0");
        public static ForgeTypeId IdentityData => new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId MechanicalAirflow => new ForgeTypeId("autodesk.parameter.group:mechanicalAirflow-1.0.0");
        public static ForgeTypeId Structural => new ForgeTypeId("autodesk.parameter.group:structural-1.0.0");
        public static ForgeTypeId Text => new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
    }
}
