/*
 * Works out the border style and fill color a cell actually shows: it reads the cell's own style
 * first and falls back to conditional formatting rules. GetAppliedBorderStyle and
 * GetAppliedFillColorString call GetConditionalFormattingRules. That method scans the worksheet's
 * rules and keeps those whose address, expanded cell by cell by GetAddreses, contains the range's
 * top-left cell, ordered by Priority. HasBorder and HasFillColor are yes/no checks over the two
 * lookups. Exceptions inside the lookups are caught and discarded, leaving None, null or an empty
 * list.
 */
using BrinoNo.Revit.ExcelReader.ConditionalFormatting;
using BrinoNo.Revit.ExcelReader.ConditionalFormatting.Contracts;
using BrinoNo.Revit.ExcelReader.Style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrinoNo.Revit.ExcelReader
{
	public static class EReaderRangeExtensionMethods
	{
		public static bool HasBorder(this EReaderRange eCell)
		{
			// Checks bottom, top, left, right and diagonal, and stops at the first one that does
			// not resolve to None. DiagonalUp and DiagonalDown are not checked separately.
			return eCell?.GetAppliedBorderStyle(eStyleClass.BorderBottom) != ExcelBorderStyle.None || eCell?.GetAppliedBorderStyle(eStyleClass.BorderTop) != ExcelBorderStyle.None || eCell?.GetAppliedBorderStyle(eStyleClass.BorderLeft) != ExcelBorderStyle.None || eCell?.GetAppliedBorderStyle(eStyleClass.BorderRight) != ExcelBorderStyle.None || eCell?.GetAppliedBorderStyle(eStyleClass.BorderDiagonal) != ExcelBorderStyle.None;
		}

		public static bool HasFillColor(this EReaderRange eCell)
		{
			string fillColor = eCell.GetAppliedFillColorString();
			return !string.IsNullOrWhiteSpace(fillColor);
		}

		/// <summary>
		/// A conditional rule is consulted only when the cell's own border for this position is
		/// None.
		/// </summary>
		public static ExcelBorderStyle GetAppliedBorderStyle(this EReaderRange eCell, eStyleClass borderPosition)
		{
			var returnStyle = ExcelBorderStyle.None;
			try
			{
				switch (borderPosition)
				{
					case eStyleClass.BorderBottom:
						returnStyle = eCell.Style?.Border?.Bottom.Style ?? ExcelBorderStyle.None;
						break;

					case eStyleClass.BorderTop:
						returnStyle = eCell.Style?.Border?.Top.Style ?? ExcelBorderStyle.None;
						break;

					case eStyleClass.BorderLeft:
						returnStyle = eCell.Style?.Border?.Left.Style ?? ExcelBorderStyle.None;
						break;

					case eStyleClass.BorderRight:
						returnStyle = eCell.Style?.Border?.Right.Style ?? ExcelBorderStyle.None;
						break;

					case eStyleClass.BorderDiagonal:
						returnStyle = eCell.Style?.Border?.Diagonal.Style ?? ExcelBorderStyle.None;
						break;

					case eStyleClass.DiagonalUp:
						// The shared diagonal style counts for this position only when the up flag
						// is set. The down case below follows the same pattern.
						returnStyle = eCell.Style?.Border?.DiagonalUp == true ? eCell.Style.Border.Diagonal.Style : ExcelBorderStyle.None;
						break;

					case eStyleClass.DiagonalDown:
						returnStyle = eCell.Style?.Border?.DiagonalDown == true ? eCell.Style.Border.Diagonal.Style : ExcelBorderStyle.None;
						break;
				}
				if (returnStyle == ExcelBorderStyle.None)
				{
					var rules = eCell.GetConditionalFormattingRules();
					if (rules != null && rules.Count > 0)
					{
						// Rules arrive sorted by ascending Priority. The first rule that gives a
						// style other than None for this position wins.
						foreach (var rule in rules)
						{
							if (rule.Style?.Border != null)
							{
								switch (borderPosition)
								{
									case eStyleClass.BorderBottom:
										returnStyle = rule.Style?.Border?.Bottom?.Style ?? ExcelBorderStyle.None;
										break;

									case eStyleClass.BorderTop:
										returnStyle = rule.Style?.Border?.Top?.Style ?? ExcelBorderStyle.None;
										break;

									case eStyleClass.BorderLeft:
										returnStyle = rule.Style?.Border?.Left?.Style ?? ExcelBorderStyle.None;
										break;

									case eStyleClass.BorderRight:
										returnStyle = rule.Style?.Border?.Right?.Style ?? ExcelBorderStyle.None;
										break;

									case eStyleClass.BorderDiagonal:
									case eStyleClass.DiagonalUp:
									case eStyleClass.DiagonalDown:
										// Diagonal positions never take a style from a conditional
										// rule.
										returnStyle = ExcelBorderStyle.None;
										break;
								}
								// This break leaves the foreach, not the switch, so later rules
								// are ignored.
								if (returnStyle != ExcelBorderStyle.None)
									break;
							}
						}
					}
				}
			}
			catch (Exception)
			{ }
			return returnStyle;
		}

		public static string GetAppliedFillColorString(this EReaderRange eCell)
		{
			string color = null;
			try
			{
				color = eCell?.Style?.Fill?.BackgroundColor?.Rgb;
				if (string.IsNullOrWhiteSpace(color))
				{
					var rules = eCell.GetConditionalFormattingRules();
					if (rules != null && rules.Count > 0)
					{
						// Unlike the border lookup there is no break here. A later rule overwrites
						// an earlier one, so rules with priority 1 red and priority 2 blue give
						// blue.
						foreach (var rule in rules)
						{
							Color? backColor = rule.Style?.Fill?.BackgroundColor?.Color;
							if (backColor != null)
							{
								// Written as ARGB hex, the form the cell style's Rgb has.
								color = ((Color)backColor).ToArgb().ToString("X8");
							}
						}
					}
				}
				// A theme color is used only when neither an explicit RGB nor a rule gave a color.
				// The tint is passed to CalculateRGB along with it.
				if (string.IsNullOrWhiteSpace(color) &&
					!string.IsNullOrWhiteSpace(eCell.Style.Fill.BackgroundColor.Theme) &&
					eCell.Worksheet.Workbook.ThemesXml != null)
				{
					color = eCell.Worksheet.Workbook.CalculateRGB(eCell.Style.Fill.BackgroundColor.Theme,
						eCell.Style.Fill.BackgroundColor.Tint);
				}
			}
			catch (Exception)
			{ }
			return color;
		}

		public static List<IExcelConditionalFormattingRule> GetConditionalFormattingRules(this EReaderRange eCell)
		{
			var conitionals = new List<IExcelConditionalFormattingRule>();
			try
			{
				// Any other kind of ConditionalFormatting object returns an empty list.
				if (eCell.ConditionalFormatting is RangeConditionalFormatting rnfs)
				{
					foreach (var rule in rnfs.Worksheet.ConditionalFormatting)
					{
						var addresses = GetAddreses(rule.Address);
						if (addresses != null && addresses.Count > 0)
						{
							// Only the range's first cell is compared. A rule covering other cells
							// of a multi-cell range, but not its first one, is not returned.
							if (addresses.Any(x => x.Item1 == eCell._fromRow && x.Item2 == eCell._fromCol))
							{
								conitionals.Add(rule);
							}
						}
					}
				}
			}
			catch (Exception)
			{ }
			if (conitionals != null && conitionals.Count > 0)
			{
				// Lower Priority values come first, which the border and fill fallbacks rely on.
				conitionals = conitionals.OrderBy(x => x.Priority).ToList();
			}
			return conitionals;
		}

		/// <summary>
		/// Expands each space-separated part into every (row, column) pair. If a part parses to
		/// rows 1 to 2 and columns 1 to 2, four pairs are added.
		/// </summary>
		public static List<(int, int)> GetAddreses(EReaderAddress address)
		{
			var cordinates = new List<(int, int)>();
			try
			{
				var addresses = address.AddressSpaceSeparated.Split(' ');
				foreach (var item in addresses)
				{
					int colFrom = -1;
					int rowFrom = -1;
					int colTo = -1;
					int rowTo = -1;
					EReaderCellBase.GetRowColFromAddress(item.Trim(), out rowFrom, out colFrom, out rowTo, out colTo);
					// Parts whose bounds stay non-positive, such as the -1 defaults, add nothing.
					if (colFrom > 0 && rowFrom > 0 && colTo > 0 && rowTo > 0)
					{
						for (int i = rowFrom; i <= rowTo; i++)
						{
							for (int jc = colFrom; jc <= colTo; jc++)
							{
								cordinates.Add((i, jc));
							}
						}
					}
				}
			}
			catch
			{ }
			return cordinates;
		}
	}
}
