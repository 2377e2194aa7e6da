/*
 * Gets a text note type by E2RFont.GeneratedName. It reuses a project type with that name, or
 * duplicates the first project type and writes the font's colour, size, face and bold, italic and
 * underline flags into the copy. ConvertToRevitColorCode turns an eight-character hex colour into
 * Revit's integer colour.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Models;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts
{
    public class NewTextNoteTypeProvider : IValueProvider<E2RFont, TextNoteType>
    {
        private DocumentContainer _docH;
        private IProvider<List<TextNoteType>> _projectTextNoteTypesProvider;

        public NewTextNoteTypeProvider(DocumentContainer docH, IProvider<List<TextNoteType>> projectTextNoteTypesProvider)
        {
            _docH = docH;
            _projectTextNoteTypesProvider = projectTextNoteTypesProvider;
        }

        public TextNoteType Provide(E2RFont item)
        {
            TextNoteType res = null;

            try
            {
                var projectTypes = _projectTextNoteTypesProvider.Provide();
                // A name match is returned unchanged, so a reused type keeps its old parameter
                // values even when the E2RFont differs.
                res = projectTypes.FirstOrDefault(x => x.Name == item.GeneratedName);

                if (res is null)
                {
                    // Only the first non-null type is duplicated, and break stops the loop there;
                    // an empty list leaves res null.
                    foreach (var type in projectTypes)
                    {
                        res = type;

                        if (!(res is null))
                        {
                            res = (type as TextNoteType).Duplicate(item.GeneratedName) as TextNoteType;
                            res.SetParameterValue(BuiltInParameter.TEXT_BACKGROUND, (int)0);
                            res.SetParameterValue(BuiltInParameter.TEXT_JUSTIFY, (int)1);
                            res.SetParameterValue(BuiltInParameter.LINE_COLOR, ConvertToRevitColorCode(item.ExcelFontStyle.ForeColor));
                            res.SetParameterValue(BuiltInParameter.TEXT_SIZE, item.RevitSizeInfo.RevitSize);
                            res.SetParameterValue(BuiltInParameter.TEXT_FONT, item.ExcelFontStyle.ActualName);
                            res.SetParameterValue(BuiltInParameter.TEXT_STYLE_BOLD, item.ExcelFontStyle.Bold == true ? 1 : 0);
                            res.SetParameterValue(BuiltInParameter.TEXT_STYLE_ITALIC, item.ExcelFontStyle.Italic == true ? 1 : 0);
                            res.SetParameterValue(BuiltInParameter.TEXT_STYLE_UNDERLINE, item.ExcelFontStyle.Underline == true ? 1 : 0);

                            break;
                        }
                    }
                }
            }
            catch
            {
                // If a parameter write fails, the duplicated but partly configured type is still
                // returned.
                return res;
            }

            return res;
        }

        /// <summary>
        /// Drops the first two characters and reverses the remaining byte pairs: "FF112233" becomes
        /// "332211", which is 3351057. Any length other than eight gives 0.
        /// </summary>
        public static int ConvertToRevitColorCode(string hexCode)
        {
            string rgb = "";

            if (hexCode.Length != 8)
            {
                return 0;
            }
            else
            {
                hexCode = hexCode.Substring(2, 6);
                for (int i = hexCode.Length - 1; i >= 0; i -= 2)
                {
                    rgb += hexCode[i - 1].ToString();
                    rgb += hexCode[i].ToString();
                }
                var res = Convert.ToInt32(rgb, 16);

                return res;
            }
        }
    }
}
