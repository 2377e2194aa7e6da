// Stand-in for Revit's Autodesk.Revit.DB.ImageInstance: a raster image placed in a view, sized by its width and height parameters.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ImageInstance : Element
    {
        internal ImageInstance() { SetCategoryInternal(BuiltInCategory.OST_RasterImages); }

        /// <summary>
        /// Unlike Revit, which throws outside a transaction and on null options, this stub never
        /// checks that the document is modifiable and places the image at the origin when options
        /// is null.
        /// </summary>
        public static ImageInstance Create(Document document, View view, ElementId typeId, ImagePlacementOptions options)
        {
            if (!(document.GetElement(typeId) is ImageType type)) throw new Autodesk.Revit.Exceptions.ArgumentException("typeId is not an image type.", nameof(typeId));
            var instance = new ImageInstance { OwnerViewId = view.Id };
            instance.SetNameInternal(type.Name);
            instance.SetTypeIdInternal(typeId);
            instance.Location = new LocationPoint(options?.Location ?? XYZ.Zero);
            instance.AddParameter(BuiltInParameter.RASTER_SHEETSIZE_WIDTH, "Width", StorageType.Double, type.get_Parameter(BuiltInParameter.RASTER_SYMBOL_WIDTH).AsDouble());
            instance.AddParameter(BuiltInParameter.RASTER_SHEETSIZE_HEIGHT, "Height", StorageType.Double, type.get_Parameter(BuiltInParameter.RASTER_SYMBOL_HEIGHT).AsDouble());
            instance.AddParameter(BuiltInParameter.RASTER_MAINTAIN_ASPECT_RATIO, "Lock Proportions", StorageType.Integer, 1);
            instance.AddParameter(BuiltInParameter.RASTER_ENABLE_SNAPS, "Enable Snaps", StorageType.Integer, 1);
            return document.AddElement(instance);
        }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            PointElementGeometry.Rectangle(Location, get_Parameter(BuiltInParameter.RASTER_SHEETSIZE_WIDTH)?.AsDouble() ?? 1d,
                get_Parameter(BuiltInParameter.RASTER_SHEETSIZE_HEIGHT)?.AsDouble() ?? 1d, GeometryObjects);
    }
}
