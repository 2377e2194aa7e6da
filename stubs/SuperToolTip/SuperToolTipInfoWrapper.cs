// Stand-in for the SuperToolTip control's SuperToolTipInfoWrapper: the tooltip set on one target, and whether it is used.
namespace Elsehemy
{
    public class SuperToolTipInfoWrapper
    {
        public SuperToolTipInfo SuperToolTipInfo { get; set; }

        public bool UseSuperToolTip { get; set; }
    }
}
