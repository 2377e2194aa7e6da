using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// The workbook of a file: its sheets, style tables and colour theme.
	/// </summary>
	public class EReaderWbook
	{
		private const string DrawingMlNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		private const string ThemeRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme";

		private readonly OfficeOpenXml.ExcelWorkbook _workbook;
		private EReaderWsheets _worksheets;
		private ExcelStyles _styles;

		internal EReaderWbook(EReaderPack package, OfficeOpenXml.ExcelWorkbook workbook)
		{
			Package = package;
			_workbook = workbook;
			ThemesXml = ReadThemeXml(package.Content);
		}

		internal EReaderPack Package { get; }

		public EReaderWsheets Worksheets => _worksheets ?? (_worksheets = new EReaderWsheets(this, _workbook.Worksheets));

		public ExcelStyles Styles => _styles ?? (_styles = new ExcelStyles(_workbook.Styles));

		/// <summary>
		/// The theme part of the file (xl/theme/theme1.xml); null when the file has none.
		/// </summary>
		public XmlDocument ThemesXml { get; }

		/// <summary>
		/// The ARGB hex ("FF1F497D") of a theme colour lightened or darkened by tint (-1..1) as Excel
		/// does. Theme 0 and 1 are the light and dark text colours, 2 and 3 the second pair, 4-9 the
		/// accents, 10 and 11 the hyperlink colours. Null when the theme has no such colour.
		/// </summary>
		public string CalculateRGB(string theme, decimal tint)
		{
			if (ThemesXml == null || !int.TryParse(theme, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index) || index < 0)
				return null;

			var ns = new XmlNamespaceManager(ThemesXml.NameTable);
			ns.AddNamespace("a", DrawingMlNamespace);
			var scheme = ThemesXml.SelectSingleNode("//a:themeElements/a:clrScheme", ns);
			if (scheme == null)
				return null;

			var colors = scheme.ChildNodes.OfType<XmlElement>().ToList();
			// The file lists dk1, lt1, dk2, lt2 while theme indexes count lt1, dk1, lt2, dk2.
			if (index < 4)
				index ^= 1;
			if (index >= colors.Count)
				return null;

			var colorNode = colors[index].ChildNodes.OfType<XmlElement>().FirstOrDefault();
			string hex = colorNode?.GetAttribute(colorNode.LocalName == "sysClr" ? "lastClr" : "val");
			if (string.IsNullOrEmpty(hex) || hex.Length != 6 ||
				!int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
				return null;

			double r = ((rgb >> 16) & 0xFF) / 255d;
			double g = ((rgb >> 8) & 0xFF) / 255d;
			double b = (rgb & 0xFF) / 255d;
			if (tint != 0)
			{
				RgbToHls(r, g, b, out double h, out double l, out double s);
				double t = (double)tint;
				l = t < 0 ? l * (1 + t) : l * (1 - t) + t;
				HlsToRgb(h, Math.Max(0, Math.Min(1, l)), s, out r, out g, out b);
			}
			return string.Format("FF{0:X2}{1:X2}{2:X2}", ToByte(r), ToByte(g), ToByte(b));
		}

		private static int ToByte(double value)
		{
			return (int)Math.Round(Math.Max(0, Math.Min(1, value)) * 255, MidpointRounding.AwayFromZero);
		}

		private static void RgbToHls(double r, double g, double b, out double h, out double l, out double s)
		{
			double max = Math.Max(r, Math.Max(g, b));
			double min = Math.Min(r, Math.Min(g, b));
			l = (max + min) / 2;
			h = 0;
			s = 0;
			double delta = max - min;
			if (delta <= 0)
				return;
			s = l <= 0.5 ? delta / (max + min) : delta / (2 - max - min);
			if (max == r)
				h = (g - b) / delta + (g < b ? 6 : 0);
			else if (max == g)
				h = (b - r) / delta + 2;
			else
				h = (r - g) / delta + 4;
			h /= 6;
		}

		private static void HlsToRgb(double h, double l, double s, out double r, out double g, out double b)
		{
			if (s <= 0)
			{
				r = g = b = l;
				return;
			}
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
			double p = 2 * l - q;
			r = HueToRgb(p, q, h + 1d / 3);
			g = HueToRgb(p, q, h);
			b = HueToRgb(p, q, h - 1d / 3);
		}

		private static double HueToRgb(double p, double q, double t)
		{
			if (t < 0) t += 1;
			if (t > 1) t -= 1;
			if (t < 1d / 6) return p + (q - p) * 6 * t;
			if (t < 1d / 2) return q;
			if (t < 2d / 3) return p + (q - p) * (2d / 3 - t) * 6;
			return p;
		}

		/// <summary>
		/// Follows the workbook's theme relationship inside the package; falls back to the usual part
		/// name.
		/// </summary>
		private static XmlDocument ReadThemeXml(byte[] content)
		{
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(content, false), ZipArchiveMode.Read))
				{
					string themePart = "xl/theme/theme1.xml";
					var rels = zip.GetEntry("xl/_rels/workbook.xml.rels");
					if (rels != null)
					{
						var relsXml = LoadXml(rels);
						var theme = relsXml.DocumentElement?.ChildNodes.OfType<XmlElement>()
							.FirstOrDefault(x => x.GetAttribute("Type") == ThemeRelationshipType);
						string target = theme?.GetAttribute("Target");
						if (!string.IsNullOrEmpty(target))
							themePart = target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target;
					}
					var entry = zip.GetEntry(themePart);
					return entry == null ? null : LoadXml(entry);
				}
			}
			catch
			{
				return null;
			}
		}

		private static XmlDocument LoadXml(ZipArchiveEntry entry)
		{
			var xml = new XmlDocument();
			using (var stream = entry.Open())
			{
				xml.Load(stream);
			}
			return xml;
		}
	}
}
