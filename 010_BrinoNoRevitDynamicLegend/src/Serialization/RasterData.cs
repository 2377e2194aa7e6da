/*
 * Captures a placed raster image so it can be saved and rebuilt later. Init reads the image's
 * location, its source file path and its sizes from a Revit element in a view, and works out scale
 * factors from them. GetFileName then uses the saved Folder and FileExtention to find an image
 * file named after a family.
 */
using System;
using System.IO;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using Autodesk.Revit.DB;
using XYZ = BrinoNo.Revit.Extentions.Serialization.XYZ;

namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    public class RasterData
    {
        public XYZ LocationPoint;
        public string FullFilePath;
        public string FileExtention;
        public string Folder;
        public string UID;

        public double SheetHeight;
        public double SheetWidth;
        public bool MaintainAspectRatio;
        public double SymbolHeight;
        public double SymbolWidth;
        public double ScaleHorizontal;
        public double ScaleVertical;

        public RasterData()
        {
        }


        /// <summary>
        /// The location comes from the element's bounding box in the given view. File and symbol
        /// sizes come from the element type, and sheet sizes come from the instance. Returns null
        /// when the element has no element type.
        /// </summary>
        public static RasterData Init(Element element, View view)
        {
            RasterData oRasterData = new RasterData();
            // The midpoint of the view-specific bounding box is stored, not an insertion point.
            var centerPoint = BoundingBoxUtils.GetBoundingBoxMidPoint(element.get_BoundingBox(view));
            oRasterData.LocationPoint = new XYZ(centerPoint);
            var elementType = ElementInfoUtils.GetObjectTypeAsElementType(element);
            if (elementType == null) return null;
            // The stored file path is split into its folder and its extension, which GetFileName
            // later reuses to look for files next to the original.
            string s1 = ParameterUtilsAc.GetParameterValue(elementType, BuiltInParameter.RASTER_SYMBOL_FILENAME).ToString();
            var dir = Path.GetDirectoryName(s1);
            oRasterData.FileExtention = Path.GetExtension(s1);
            oRasterData.Folder = dir;
            oRasterData.FullFilePath = s1;
            oRasterData.UID = element.UniqueId;
            oRasterData.SheetHeight = (double) ParameterUtilsAc.GetParameterValue(element, BuiltInParameter.RASTER_SHEETSIZE_HEIGHT);
            oRasterData.SheetWidth = (double) ParameterUtilsAc.GetParameterValue(element, BuiltInParameter.RASTER_SHEETSIZE_WIDTH);
            oRasterData.MaintainAspectRatio = (bool) ParameterUtilsAc.GetParameterValue(element, BuiltInParameter.RASTER_MAINTAIN_ASPECT_RATIO);
            oRasterData.SymbolWidth = (double) ParameterUtilsAc.GetParameterValue(elementType, BuiltInParameter.RASTER_SYMBOL_WIDTH);
            oRasterData.SymbolHeight = (double) ParameterUtilsAc.GetParameterValue(elementType, BuiltInParameter.RASTER_SYMBOL_HEIGHT);
            // Each scale is sheet size divided by symbol size. A 2-wide sheet over a 4-wide symbol
            // gives 0.5. A zero symbol size gives Infinity, or NaN if the sheet size is also zero,
            // and no exception is thrown.
            oRasterData.ScaleHorizontal = oRasterData.SheetWidth / oRasterData.SymbolWidth;
            oRasterData.ScaleVertical = oRasterData.SheetHeight / oRasterData.SymbolHeight;
            return oRasterData;
        }

        /// <summary>
        /// Returns "" unless oElement is a FamilySymbol with a Family and a matching file exists.
        /// </summary>
        public string GetFileName(Element oElement)
        {
            try
            {
                if (oElement is FamilySymbol symbol)
                {
                    if (symbol.Family != null)
                    {
                        var family = symbol.Family;

                        var fn = family.Name;
                        // The family name is tried first with the saved extension. For example,
                        // Folder "img", family "Logo" and ".png" give "img\Logo.png".
                        string s = Path.Combine(Folder, fn + FileExtention);
                        if (File.Exists(s)) return s;
                        // If that file is missing, each extension in ImageExtentions is tried in
                        // order, and the first file that exists is returned.
                        foreach (var extention in Global.GlobalConstants.ImageExtentions)
                        {
                            s = Path.Combine(Folder, fn + extention);
                            if (File.Exists(s)) return s;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // This is also reached on exceptions, such as a null Folder making Path.Combine throw.
            return "";
        }
    }
}
