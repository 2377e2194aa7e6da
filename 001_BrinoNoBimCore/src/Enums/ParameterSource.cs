namespace BrinoNo.BimCore.Enums
{
    /// <summary>
    /// Where a parameter value comes from; the Host members mirror the plain ones.
    /// Calculated values belong to the element, TypeCalculated ones to its type. SharedInstance and
    /// FamilySharedParameter are other names of InstanceShared and FamilyShared.
    /// </summary>
    public enum ParameterSource
    {
        NotDefined = 0,
        Calculated = 1,
        Instance = 2,
        InstanceShared = 3,
        Type = 4,
        TypeShared = 5,
        Family = 6,
        FamilyShared = 7,
        HostInstance = 8,
        HostInstanceShared = 9,
        HostType = 10,
        HostTypeShared = 11,
        HostFamily = 12,
        HostFamilyShared = 13,
        TypeCalculated = 14,
        SharedInstance = InstanceShared,
        FamilySharedParameter = FamilyShared,
        SharedType = 15,
        TypeParameter = 16,
        Shared = 17,
        FamilyParameter = 18,
        Shared_project = 19,
    }
}
