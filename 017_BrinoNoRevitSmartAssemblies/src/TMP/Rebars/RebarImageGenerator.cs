/*
 * Renders each bar's centre lines, flattened onto the bar's plane, into a square PNG in a fresh
 * temporary folder. Generate imports each PNG as an ImageType and points the bar's image parameter
 * at it. Draw projects the tessellated points onto a 2D basis in that plane and fits the shape
 * into the image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.ElementUtils;
using BrinoNo.WorkshopDrawings.Image;

namespace BrinoNo.Revit.SmartAssemblies.TMP.Rebars
{
    /// <summary>
    /// Draws the shape of bars, their centre lines in the plane of the bar, to an image that is
    /// loaded into the project and set on the bar's image parameter.
    /// </summary>
    public class RebarImageGenerator
    {
        private readonly Document _doc;
        private readonly ImageGeneratorOptions _options;

        public RebarImageGenerator(Document doc, ImageGeneratorOptions options)
        {
            _doc = doc;
            _options = options;
        }

        /// <summary>
        /// Sets an image of its shape on each bar that has the image parameter, replacing the one
        /// made for it before; the number of bars set. Needs an open transaction.
        /// </summary>
        public int Generate(List<Rebar> rebars)
        {
            var folder = Path.Combine(Path.GetTempPath(), "BrinoNo Rebar Images " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var done = 0;
                foreach (var rebar in rebars)
                {
                    var parameter = rebar.LookupParameter(_options.ParameterName);
                    // Bars without a writable ElementId parameter of the configured name are
                    // skipped and not counted.
                    if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.ElementId)
                    {
                        continue;
                    }
                    // Naming the file after UniqueId gives a bar the same file name on every run,
                    // and the check against the previous image below relies on that.
                    var file = Path.Combine(folder, rebar.UniqueId + ".png");
                    using (var image = Draw(rebar))
                    {
                        image.Save(file, ImageFormat.Png);
                    }
                    var previous = _doc.GetElement(parameter.AsElementId()) as ImageType;
                    parameter.Set(ImageType.Create(_doc, new ImageTypeOptions(file, false, ImageTypeSource.Import)).Id);
                    // Only a previous image whose name matches this bar's file name is deleted,
                    // and any other image stays. The delete comes after Set, so the parameter is
                    // already off it.
                    if (previous?.Name == Path.GetFileName(file))
                    {
                        _doc.Delete(previous.Id);
                    }
                    done++;
                }
                return done;
            }
            finally
            {
                // The folder and its files are removed whether the loop finishes or throws.
                Directory.Delete(folder, true);
            }
        }

        private Bitmap Draw(Rebar rebar)
        {
            var lines = RebarUtils.GetRebarCenterLines(rebar).Select(x => x.Tessellate()).ToList();
            var points = lines.SelectMany(x => x).ToList();
            var normal = RebarUtils.GetRebarNormal(rebar);
            // The x-axis follows the chord from the first point to the first point that differs
            // from it; if all points coincide, BasisX is used.
            var along = points.Select(x => x - points[0]).FirstOrDefault(x => !x.IsZeroLength()) ?? XYZ.BasisX;
            // Subtracting the normal component keeps x in the bar's plane. Example: along (2,0,1)
            // with normal (0,0,1) gives x (1,0,0), and then y = (0,1,0).
            var xAxis = (along - normal * along.DotProduct(normal)).Normalize();
            var yAxis = normal.CrossProduct(xAxis);
            var flat = lines.Select(x => x.Select(p => new PointF((float)(p - points[0]).DotProduct(xAxis), (float)(p - points[0]).DotProduct(yAxis))).ToArray()).ToList();
            var all = flat.SelectMany(x => x).ToList();
            float minX = all.Min(p => p.X), maxX = all.Max(p => p.X), minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
            var size = _options.ImageSize;
            // The larger extent fills 80% of the image, which leaves a 10% margin on each side,
            // and the floor avoids dividing by zero. Example: size 256 and extents 4 by 2 give
            // 204.8 / 4 = 51.2 pixels per unit.
            var scale = size * 0.8f / Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-6f);
            var image = new Bitmap(size, size);
            using (var graphics = Graphics.FromImage(image))
            using (var pen = new Pen(System.Drawing.Color.Black, _options.LineWidth))
            {
                graphics.Clear(System.Drawing.Color.White);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // DrawLines needs at least two points, so single-point curves are skipped.
                foreach (var line in flat.Where(x => x.Length > 1))
                {
                    // Centres the bounding box on the image; y is subtracted because image rows
                    // grow downward.
                    graphics.DrawLines(pen, line.Select(p => new PointF(size / 2f + (p.X - (minX + maxX) / 2) * scale, size / 2f - (p.Y - (minY + maxY) / 2) * scale)).ToArray());
                }
            }
            return image;
        }
    }
}
