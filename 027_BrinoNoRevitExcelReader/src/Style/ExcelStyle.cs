namespace BrinoNo.Revit.ExcelReader.Style
{
    /// <summary>
    /// The format of a cell or column as the file sets it.
    /// </summary>
    public class ExcelStyle
    {
        private readonly OfficeOpenXml.Style.ExcelStyle _style;

        internal ExcelStyle(OfficeOpenXml.Style.ExcelStyle style)
        {
            _style = style;
            // All parts are wrapped up front, so a null style throws in the constructor, unlike
            // the Dxf wrappers, which accept null.
            Border = new Border(style.Border);
            Fill = new ExcelFill(style.Fill);
            Font = new ExcelFont(style.Font);
            Numberformat = new ExcelNumberFormat(style.Numberformat);
        }

        public Border Border { get; }

        public ExcelFill Fill { get; }

        public ExcelFont Font { get; }

        public ExcelNumberFormat Numberformat { get; }

        /// <summary>
        /// 0-90 rotates up, 91-180 down by (value - 90) degrees, 255 stacks the letters vertically.
        /// </summary>
        public int TextRotation => _style.TextRotation;

        public bool WrapText => _style.WrapText;

        public int Indent => _style.Indent;

        public ExcelVerticalAlignment VerticalAlignment
        {
            get
            {
                // Any value without a case falls through to Bottom, so a new reader member needs
                // its own case here.
                switch (_style.VerticalAlignment)
                {
                    case OfficeOpenXml.Style.ExcelVerticalAlignment.Top:
                        return ExcelVerticalAlignment.Top;
                    case OfficeOpenXml.Style.ExcelVerticalAlignment.Center:
                        return ExcelVerticalAlignment.Center;
                    case OfficeOpenXml.Style.ExcelVerticalAlignment.Distributed:
                        return ExcelVerticalAlignment.Distributed;
                    case OfficeOpenXml.Style.ExcelVerticalAlignment.Justify:
                        return ExcelVerticalAlignment.Justify;
                    default:
                        return ExcelVerticalAlignment.Bottom;
                }
            }
        }

        public ExcelHorizontalAlignment HorizontalAlignment
        {
            get
            {
                switch (_style.HorizontalAlignment)
                {
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Left:
                        return ExcelHorizontalAlignment.Left;
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Center:
                        return ExcelHorizontalAlignment.Center;
                    // The two enums use different names, so they are mapped explicitly rather than
                    // by name.
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.CenterContinuous:
                        return ExcelHorizontalAlignment.CenterAcrossSelection;
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Right:
                        return ExcelHorizontalAlignment.Right;
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Fill:
                        return ExcelHorizontalAlignment.Fill;
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Distributed:
                        return ExcelHorizontalAlignment.DistributedIndent;
                    case OfficeOpenXml.Style.ExcelHorizontalAlignment.Justify:
                        return ExcelHorizontalAlignment.Justify;
                    // Every unmatched value, including General itself, gives General.
                    default:
                        return ExcelHorizontalAlignment.General;
                }
            }
        }

        /// <summary>
        /// The reader's name for a border style of the file; Unknown for one it does not know.
        /// </summary>
        internal static ExcelBorderStyle ToBorderStyle(OfficeOpenXml.Style.ExcelBorderStyle style)
        {
            // Matching is by member name and is case-sensitive, so the reader's enum must keep the
            // same spelling as the library's; numeric values play no part.
            return System.Enum.TryParse(style.ToString(), out ExcelBorderStyle result) ? result : ExcelBorderStyle.Unknown;
        }
    }
}
