/*
 * Gives tree view tabs two images: a 2D one in TabInnerImage and a 3D one in TabOutterImage. Their
 * file names are built from a folder and base name plus an optional suffix. Hovering a
 * UiGroupCaption item swaps in the suffixed images named by its DisplayImage and
 * DisplayImageSecondary, and leaving restores the unsuffixed defaults. The folder is redirected to
 * floor or steel variants from global state each time a path is built, so derived classes set
 * BaseImagePath and BaseImageName before calling SetDefaultImages.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using BrinoNo.Revit.WPFStyles.Base;
using System;
using System.Windows.Input;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
	public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
	{
 

		/// <summary>
		/// Expected to end with a backslash, because file names are appended to it directly.
		/// </summary>
		public string BaseImagePath = "";
		public string BaseImageName = "";

        /// <summary>
        /// Example: folder ...\Tabs\T\ with base TConnectionTree_Tab1 gives
        /// TConnectionTree_Tab1_2D.png and TConnectionTree_Tab1_3D.png in that folder.
        /// </summary>
        public void SetDefaultImages()
        {
            SetSecondaryImage("");
            SetPrimaryImage("");
        }

        /// <summary>
        /// A blank or whitespace parameter gives the unsuffixed file; otherwise the parameter is
        /// inserted after _3D_. For example, "T1" yields &lt;base&gt;_3D_T1.png.
        /// </summary>
        private void SetSecondaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D_" + parameter + ".png";
            }
            else
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D.png";
            }
        }

        /// <summary>
        /// Rewrites the start of BaseImagePath to a variant folder. When FRAME_HOST_TYPE differs
        /// from the default BimType, it uses a floor folder (metal if IsSteelTool returns true,
        /// wood otherwise). Otherwise it uses a folder ending in M for steel. Example:
        /// ...\Resources\Images\Tabs\T\ with steel and the default host type becomes
        /// ...\Resources\ImagesM\Tabs\T\.
        /// </summary>
        private string GetBaseImagePath()
        {
            string baseSearchPath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images";
            // NonSheathingParts paths use their own root and variant folders. With the default
            // host type and no steel tool, both branches return the path unchanged.
            if (BaseImagePath.Contains("NonSheathingParts"))
            {
                baseSearchPath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images";
                if (GLOBAL_STATE.FRAME_HOST_TYPE != default(BimType))
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal");
                    }
                    return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood");
                }
                if (GLOBAL_STATE.IsSteelTool())
                {
                    return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM");
                }
            }
            else
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != default(BimType))
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal");
                    }
                    return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood");
                }
                if (GLOBAL_STATE.IsSteelTool())
                {
                    return BaseImagePath.Replace(baseSearchPath, "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesM");
                }
            }
            return BaseImagePath;
        }

        /// <summary>
        /// Uses the same naming as SetSecondaryImage, but with _2D, and writes the result to
        /// TabInnerImage.
        /// </summary>
        private void SetPrimaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_" + parameter + ".png";
            }
            else
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D.png";
            }
        }

        /// <summary>
        /// Each command is created lazily once and then reused; the setters can replace them.
        /// </summary>
        private ICommand _mouseEnterCommand;
        private ICommand _mouseLeaveCommand;
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get
            {
                if (_mouseEnterCommand == null)
                {
                    _mouseEnterCommand = new RelayCommandWithRS((param) => MouseEnter(param));
                }
                return _mouseEnterCommand;
            }
            set
            {
                _mouseEnterCommand = value;
            }
        }
        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (_mouseLeaveCommand == null)
                {
                    _mouseLeaveCommand = new RelayCommandWithRS((param) => MouseLeave(param));
                }
                return _mouseLeaveCommand;
            }
            set
            {
                _mouseLeaveCommand = value;
            }
        }

        /// <summary>
        /// A parameter that is not a UiGroupCaption is ignored. For one that is, each image gets
        /// the item's suffix, or falls back to the unsuffixed default when that suffix is blank, so
        /// an item without keys shows the defaults. Errors while building paths are swallowed.
        /// </summary>
        private void MouseEnter(object param)
        {
            try
            {
                if (param != null)
                {
                    UiGroupCaption uiGrupItemObtained = param as UiGroupCaption;
                    if (uiGrupItemObtained != null)
                    {
                        if (!string.IsNullOrWhiteSpace(uiGrupItemObtained.DisplayImage))
                        {
                            // chnage tab image:
                            SetPrimaryImage(uiGrupItemObtained.DisplayImage);
                        }
                        else
                        {
                            // chnage tab image:
                            SetPrimaryImage("");
                        }

                        if (!string.IsNullOrWhiteSpace(uiGrupItemObtained.DisplayImageSecondary))
                        {
                            // chnage tab image:
                            SetSecondaryImage(uiGrupItemObtained.DisplayImageSecondary);
                        }
                        else
                        {
                            // chnage tab image:
                            SetSecondaryImage("");
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The parameter is ignored; both images always return to their defaults.
        /// </summary>
        private void MouseLeave(object param)
        {
            SetDefaultImages();
        }
    }
}
