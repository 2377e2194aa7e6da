namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The fixed T join layouts from before custom joins, and the custom join.
    /// </summary>
    public enum TJoinType
    {
        _CustomJoin,
        T1YC0X0Z,
        T0Y1XSA,
        T2YAT1XSA,
        T1YEL1XSA,
        T1YER1XSA,
        T2YELR1XSA,
        T2YE1XSA,
        T2YE1XSAMetal,
        T2YSDB1XSAMetal,
        T1YELC1XSA0ZMetal,
        T1YERC1XSA0ZMetal,
        T2YSDB0XSAMetal,
        T2YS0X0Z0Metal,
        T2YE0X0Y0Z,
        T2YE0X0Y0ZMetal,
        T2YEC0X0Y0ZMetal
    }

    public static class TJoinTypeUtils
    {
        public static bool IsCustomJoin(TJoinType type)
        {
            return type == TJoinType._CustomJoin;
        }
    }

    /// <summary>
    /// How a wall end meets its neighbour: free, at an L corner (running through or butting), or
    /// at a T.
    /// </summary>
    public enum WallJoinType
    {
        FreeEnd,
        LJoin,
        LJoinButt,
        TJoin
    }

    public static class WallJoinTypeUtils
    {
        public static bool IsTJoin(WallJoinType type)
        {
            return type == WallJoinType.TJoin;
        }
    }
}
