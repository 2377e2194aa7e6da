namespace BrinoNo.Revit.ExcelReader
{
	/// <summary>
	/// Names used for colours, font styles and border styles read from a sheet. Colours are ARGB hex
	/// as the file stores them.
	/// </summary>
	public static class ExcekReaderConstants
	{
		public const string Color_Black = "FF000000";

		public const string Fstyle_Bold = "Bold";
		public const string Fstyle_Italic = "Italic";
		public const string Fstyle_Underline = "Underline";
		public const string Fstyle_Regular = "Regular";

		public const string BorderStyle_Thin = "Thin";
		public const string BorderStyle_Medium = "Medium";
		public const string BorderStyle_Thick = "Thick";
		public const string BorderStyle_DashDot = "DashDot";
		public const string BorderStyle_DashDotDot = "DashDotDot";
		public const string BorderStyle_Dashed = "Dashed";
		public const string BorderStyle_Dotted = "Dotted";
		public const string BorderStyle_Double = "Double";
		public const string BorderStyle_Hair = "Hair";
		public const string BorderStyle_MediumDashDot = "MediumDashDot";
		public const string BorderStyle_MediumDashDotDot = "MediumDashDotDot";
		public const string BorderStyle_MediumDashed = "MediumDashed";
	}
}
