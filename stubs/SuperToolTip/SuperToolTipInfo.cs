// Stand-in for the SuperToolTip control's SuperToolTipInfo: what a tooltip shows, a header, a body and a footer image.
using System.Drawing;

namespace Elsehemy
{
    public class SuperToolTipInfo
    {
        public string HeaderText { get; set; }

        public Font HeaderFont { get; set; }

        public string BodyText { get; set; }

        public Font BodyFont { get; set; }

        public Image FooterImage { get; set; }

        public bool ShowFooter { get; set; }
    }
}
