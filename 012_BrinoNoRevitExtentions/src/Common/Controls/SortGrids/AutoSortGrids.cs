/*
 * Renumbers the Revit grids of a document from stored sort settings and turns the automatic-sort
 * updater on or off. Settings are loaded from a per-product XML file; the product and sub-product
 * names come from the app-domain configuration, with resource values as defaults and
 * AutoSortGrids-specific keys as a fallback. For each chosen configuration code (A, H, V, D or C),
 * AutomaticSort builds a table of all grids, filters and orders it by orientation and coordinate,
 * and writes new marks into a NewName column. It builds those marks either as repeated letters
 * such as AA, BB or as prefix + counter + postfix. UpdateDocument then renames the grids in two
 * passes, so names already held by other grids do not block the swap.
 */
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Properties;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Stateless helper: every member is static, and data moves between the methods only through
    /// DataTables and the settings object.
    /// </summary>
    public class SortGrids
    {
        /// <summary>
        /// Renumbers the grids of the document by the saved settings, after the settings dialog
        /// when asked for. Without an open transaction one named transactionName is used.
        /// </summary>
        public static void Sort(Document doc, bool showSettings, string transactionName)
        {
            // Returns stored settings, or a freshly saved default set when none can be read.
            SortGridsXmlObject xmlSettings = LoadSettings();
            if (showSettings)
            {
                using (var form = new FormSortGrids(xmlSettings))
                {
                    // Cancelling the dialog leaves the grids and the stored settings unchanged.
                    if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;
                }
                // AutomaticSort reads the per-code settings back from storage instead of from this
                // object, so the save has to come before the sort.
                GetProductAndSubProduct(out string product, out string subProduct);
                ApplicationData.SerializeXml(xmlSettings, FormSortGrids.XmlFileName, product, subProduct);
            }

            // If the caller already has an open transaction, the renames join it; starting a
            // second transaction on a modifiable document is not done.
            if (doc.IsModifiable)
            {
                AutomaticSort(doc, xmlSettings.GetSelectedSettings());
                return;
            }
            // An empty or null transaction name falls back to "Sort Grids".
            using (Transaction transaction = new Transaction(doc, string.IsNullOrEmpty(transactionName) ? "Sort Grids" : transactionName))
            {
                transaction.Start();
                AutomaticSort(doc, xmlSettings.GetSelectedSettings());
                transaction.Commit();
            }
        }

        public static SortGridsXmlObject LoadSettings()
        {
            return DeserializeSettings();
        }

        /// <summary>
        /// Resolves the storage location: configured values win over resource defaults, and when
        /// the sub-product is empty both names are read from the AutoSortGrids-prefixed keys, which
        /// default to the values already found.
        /// </summary>
        private static void GetProductAndSubProduct(out string product, out string subProduct)
        {
            product = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", Resources.ApplicationData_ProductDOC2);
            subProduct = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", Resources.ApplicationData_SubProductDOC2);
            if (string.IsNullOrEmpty(subProduct))
            {
                product = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductDOC2", product);
                subProduct = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductDOC2", subProduct);
            }
        }

        public static void AutomaticSort(Document doc, List<string> settingsList)
        {
            System.Collections.Generic.Dictionary<string, string> defaultStartMarks =
                new System.Collections.Generic.Dictionary<string, string>();

            defaultStartMarks["A"] = "1";
            defaultStartMarks["H"] = "A";
            defaultStartMarks["V"] = "1";
            // One row per grid with its id, name, ordered end coordinates, curve type and
            // orientation; the filtered copies below are made from it.
            DataTable dtGridData = BuildDataTable(doc);

            FormProgressThread.ProgressStatus(Localization.GetString("messageSortingGrids"));

            // Per-code settings are read from storage here, separately from the caller's settings
            // object.
            SortGridsXmlObject xmlSettings = DeserializeSettings();

            // May change the caller's list by folding D or C into V or H.
            PreCheckList(settingsList, xmlSettings);

            foreach (string configurationCode in settingsList)
            {
                // Returns a separate, sorted copy, so NewName values are written into that copy
                // and not into dtGridData.
                var dtGridsFiltered = ApplyFilterToDataTable(dtGridData, xmlSettings.settings[configurationCode]);
                var startMarkValue = xmlSettings.settings[configurationCode].startMarkValue;
                AlphabetInfo alphabetInfo = AlphabetInfo.GetAlphabetInfoFromCharacter(startMarkValue);

                // Repeated-letter marks (for example "BB") are tried first; when that path fills
                // NewName, the prefix/counter path below is skipped.
                bool isBuildMarkRequired = true;
                //trying to resolve possible AA-situations
                if (startMarkValue.Length >= 2 && xmlSettings.settings[configurationCode].changeLastSymbol == false)
                {
                    if (CheckAndMarkAASituations(dtGridsFiltered, startMarkValue, alphabetInfo))
                    {
                        isBuildMarkRequired = false;
                    }
                }

                if(isBuildMarkRequired)
                {
                    //1.1 Find characters that will be used for building grid mark. For example, identify prefix and suffix
                    int prefixIndex = -1;
                    string postFix = "";
                    // Example "A1.": 'A' is upper and '1' numeric, so prefixIndex becomes 1; '.'
                    // falls in the punctuation range, so postFix is "." and scanning stops.
                    GetMarkAlgorithm(startMarkValue, ref prefixIndex, ref postFix);
                    // -2 means the symbol type changed more than once (for example "A1B"); the
                    // whole method returns, so codes later in the list are not renumbered.
                    if (prefixIndex == -2)
                    {
                        return;
                    }

                    // 1.2 Parce symbols and find prefix and middle part
                    string prefix = "";
                    // With prefixIndex -1 (uniform mark such as "12") or 0, the whole mark is the
                    // counter part and no prefix is used.
                    string middle = startMarkValue;
                    if (prefixIndex > 0)
                    {
                        prefix = startMarkValue.Substring(0, prefixIndex);
                        middle = startMarkValue.Substring(prefixIndex);
                    }

                    // 1.3 Some grids has postfix. As the mark building algorithm uses startMarkValue.IndexOf(current_letter)
                    //      to iterate grid start mark. This leads to incorrect mark building. In such case start mark
                    //      symbol could be a part of the postfix. This situation should not be handled.
                    if (!string.IsNullOrEmpty(postFix))
                    {
                        // Continuing "A1.": middle is "1.", the "." sits at index 1, so middle
                        // becomes "1".
                        int postFixIndex = middle.IndexOf(postFix);
                        middle = middle.Substring(0, postFixIndex);
                    }

                    // A middle with no cased letters (digits, for instance) equals its lowercase
                    // form, so it is treated as lowercase; for digits this choice does not matter.
                    bool uppercase = (middle != middle.ToLower());
                    if (uppercase)
                    {
                        middle = middle.ToUpper();
                    }
                    else
                    {
                        middle = middle.ToLower();
                    }
                    string orderSymbol = middle;
                    int number = 0;
                    bool numeric = false;
                    try
                    {
                        // "12" gives number 12 and the numeric path; a letter such as "C" throws
                        // FormatException and is converted from letters below.
                        number = Convert.ToInt32(orderSymbol);
                        numeric = true;
                    }
                    catch (FormatException)
                    {
                        // Do nothing
                    }
                    
                    try
                    {
                        // If the letter conversion throws, number stays 0 and marks are built from
                        // 0.
                        if (!numeric)
                        {
                            if (uppercase)
                            {
                                number = MyFunc.LetterToNumber(orderSymbol, alphabetInfo);
                            }
                            else
                            {
                                number = MyFunc.LetterToNumberLower(orderSymbol, alphabetInfo);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }

                    //1.4 Building new grids names
                    int outNumber = number;
                    // Rows are taken in the filtered table's sort order, so the first grid by
                    // coordinate gets the start mark.
                    outNumber = BuildMark(dtGridsFiltered, prefix, postFix, uppercase, numeric, number, alphabetInfo);
                }

                // When every NewName equals the current name, including an empty table, the
                // document is not touched.
                if (!IsNewNamesEqualToOldNames(dtGridsFiltered))
                {
                    //2. Updating grid names in current document
                    UpdateDocument(doc, dtGridsFiltered);
                }
            }

            FormProgressThread.Finish();
        }

        /// <summary>
        /// This method check, marks and update table data for grids like AA, BB, CC
        /// </summary>
        /// <param name="dtGridData">Grid table data</param>
        /// <param name="startMarkValue">Start mark value for grids</param>
        /// <returns>true if marks changed, otherwise return false</returns>
        private static bool CheckAndMarkAASituations(System.Data.DataTable dtGridData, string startMarkValue, AlphabetInfo alphabetInfo)
        {
            // Only marks made of one letter repeated, in any case mix such as "Aa", take this
            // path; anything else falls back to the prefix/counter path.
            if (IsAllSymbolsEqualAndLetters(startMarkValue))
            {
                // 1.12 Try catch to handle situations like 1, 111, 1111
                char character = startMarkValue[0];
                // startMark uses the uppercase form only for the capacity check below, while
                // number keeps the case of the first character.
                int startMark = MyFunc.LetterToNumber(char.ToUpper(character).ToString(), alphabetInfo);
                int number = 0;
                try
                {
                    if (char.IsUpper(character))
                    {
                        number = MyFunc.LetterToNumber(character.ToString(), alphabetInfo);
                    }
                    else
                    {
                        number = MyFunc.LetterToNumberLower(character.ToString(), alphabetInfo);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                // The path is taken only when Rows.Count <= 27 - startMark; for example, with
                // startMark 3 at most 24 grids fit, and more grids send control back to the caller
                // with false.
                if ((dtGridData.Rows.Count > 27 - startMark) == false)
                {
                    for (int i = 0; i < dtGridData.Rows.Count; i++)
                    {
                        string newGridMark = "";
                        // Each position of the start mark is repeated with its own case, so "Aa"
                        // keeps the pattern upper-then-lower in every new mark.
                        for (int j = 0; j <= startMarkValue.Length - 1; j++)
                        {
                            if (char.IsUpper(startMarkValue[j]))
                            {
                                newGridMark += MyFunc.NumberToLetter(number, alphabetInfo);
                            }
                            else
                            {
                                newGridMark += MyFunc.NumberToLetterLower(number, alphabetInfo);
                            }
                        }
                        dtGridData.Rows[i]["NewName"] = newGridMark;
                        // All positions share one counter, so marks advance together, as in AA,
                        // BB, CC.
                        number++;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for strings of length 0 or 1 without checking them; longer strings must contain
        /// only letters, all equal when compared in uppercase.
        /// </summary>
        private static bool IsAllSymbolsEqualAndLetters(string text)
        {
            if (text.Length > 1)
            {
                text = text.ToUpper();
                char firstCharacter = text[0];

                for (int i = 0; i <= text.Length - 1; i++)
                {
                    if (char.IsLetter(text[i]))
                    {
                        if (firstCharacter == text[i])
                        {
                            //everything is ok, symbol is equal and it is letter
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares text values row by row and stops at the first difference; zero rows counts as
        /// equal.
        /// </summary>
        private static bool IsNewNamesEqualToOldNames(System.Data.DataTable dtGridData)
        {
            for (int i = 0; i < dtGridData.Rows.Count; i++)
            {
                if (dtGridData.Rows[i]["NewName"].ToString() != dtGridData.Rows[i]["Name"].ToString())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This function pre-checks settings list for Diagonal/Curved segments, and set it to different axis or
        /// leave as independent sort type. After pre-checking settings list stays the same with only V, H and A.
        /// </summary>
        /// <param name="settingsList"> List settings</param>
        /// <param name="xmlSettings"> Xml settings for showing of Diagonal/Curved segments</param>
        private static void PreCheckList(List<string> settingsList, SortGridsXmlObject xmlSettings)
        {
            // Remove then Add moves V to the end of the list, or adds it if it was absent, so
            // diagonals are handled within V's run; V is checked before H.
            if (settingsList.Contains("D"))
            {
                if (xmlSettings.settings["V"].showDiagonal == true)
                {
                    settingsList.Remove("D");
                    settingsList.Remove("V");
                    settingsList.Add("V");
                }
                else if (xmlSettings.settings["H"].showDiagonal == true)
                {
                    settingsList.Remove("D");
                    settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }

            // Same folding for arcs, using showArc; if neither V nor H shows arcs, C stays as its
            // own code.
            if (settingsList.Contains("C"))
            {
                if (xmlSettings.settings["V"].showArc == true)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("V");
                    settingsList.Add("V");
                }
                else if (xmlSettings.settings["H"].showArc == true)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }
        }

        /// <summary>
        /// Uses the same product/sub-product resolution as GetProductAndSubProduct; when nothing
        /// can be deserialized, defaults are created and saved.
        /// </summary>
        private static SortGridsXmlObject DeserializeSettings()
        {
            string productFromResources = Resources.ApplicationData_ProductDOC2;
            string subProductFromResources = Resources.ApplicationData_SubProductDOC2;

            string productFromConfig = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", productFromResources);
            string subProductFromConfig = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", subProductFromResources);

            string product = productFromConfig;
            string subProduct = subProductFromConfig;
            if (string.IsNullOrEmpty(subProductFromConfig))
            {
                product = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductDOC2", productFromConfig);
                subProduct = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductDOC2", subProductFromConfig);
            }

            SortGridsXmlObject xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject),
                FormSortGrids.XmlFileName,
                product,
                subProduct) as SortGridsXmlObject;
            if (xmlSettings == null)
            {
                InitalizeDefaultSettings(ref xmlSettings);
            }

            return xmlSettings;
        }

        /// <summary>
        /// Replaces whatever the reference held with a new object holding one entry per code A, H,
        /// V, D and C, and writes it to storage so later loads find it.
        /// </summary>
        private static void InitalizeDefaultSettings(ref SortGridsXmlObject xmlSettings)
        {
            xmlSettings = new SortGridsXmlObject();
            xmlSettings.Add("A", new SortGridsSettings("A",  "1", false, false, true));
            xmlSettings.Add("H", new SortGridsSettings("H", "A", false, false, true));
            xmlSettings.Add("V", new SortGridsSettings("V", "1", false, false, true));
            xmlSettings.Add("D", new SortGridsSettings("D", "1", false, false, true));
            xmlSettings.Add("C", new SortGridsSettings("C", "1", false, false, true));
            // Makes A the preselected configuration when the defaults are first created.
            xmlSettings.previouslySelectedSettings = "A";

            string productFromResources = Resources.ApplicationData_ProductDOC2;
            string subProductFromResources = Resources.ApplicationData_SubProductDOC2;

            string productFromConfig = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", productFromResources);
            string subProductFromConfig = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", subProductFromResources);

            string product = productFromConfig;
            string subProduct = subProductFromConfig;
            if (string.IsNullOrEmpty(subProductFromConfig))
            {
                product = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductDOC2", productFromConfig);
                subProduct = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductDOC2", subProductFromConfig);
            }

            ApplicationData.SerializeXml(xmlSettings,
                FormSortGrids.XmlFileName,
                product,
                subProduct);
        }

        /// <summary>
        /// Pass one moves every grid to a temporary name (NewName plus apostrophes) so that pass
        /// two can assign final names even when grids swap marks, for example "1" and "2"
        /// exchanging names.
        /// </summary>
        private static void UpdateDocument(Document doc, DataTable dtGridData)
        {
            // Copy table settings to doc. -> set grids values  NewName
            dtGridData.AcceptChanges();
            // Bounds the retries: each grid gets at most gridCount + 1 attempts, each one adding
            // another apostrophe.
            int gridCount = new FilteredElementCollector(doc).OfClass(typeof(Grid)).GetElementCount();

            //1st cycle - rename grids to NewName+'. This character is used to prevent situations, when document already contains grid with names from NewName
            foreach (DataRow dtRow in dtGridData.Rows)
            {
                // Rows without a NewName are left alone in both passes.
                if (dtRow["NewName"] != DBNull.Value)
                {
                    ElementId id = new ElementId(Convert.ToInt32(dtRow["id"]));
                    Grid grid = CollectorUtils.GetElement(doc, id) as Grid;

                    bool reName = true;
                    string postFix = "'";
                    int attemptsLeft = gridCount + 1;
                    while (reName)
                    {
                        try
                        {
                            // A grid that already has its target name keeps it and is not given a
                            // temporary name.
                            if (grid.Name != dtRow["NewName"].ToString())
                            {
                                grid.Name = dtRow["NewName"].ToString() + postFix;
                            }
                            reName = false;
                        }
                        catch (Exception)
                        {
                            // A failed rename, such as one where the name is already taken, is
                            // retried with one more apostrophe; when the attempts run out the grid
                            // keeps its current name.
                            postFix = postFix + "'";
                            attemptsLeft--;
                            reName = attemptsLeft > 0;
                        }

                    }

                }
            }

            //2st cycle - rename grids to NewName.
            bool isUnableToRenameMessageShown = false;
            // Second pass: the final names are set now that the temporary names have freed the
            // targets.
            foreach (DataRow dtRow in dtGridData.Rows)
            {
                if (dtRow["NewName"] != DBNull.Value)
                {
                    ElementId id = new ElementId(Convert.ToInt32(dtRow["id"]));
                    Grid grid = CollectorUtils.GetElement(doc, id) as Grid;

                    try
                    {
                        if (grid.Name != dtRow["NewName"].ToString())
                        {
                            grid.Name = dtRow["NewName"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                        //if grid rename is having problem (Normally when names is used by other grids, it shows error)
                        if (isUnableToRenameMessageShown == false)
                        {
                            // The warning is shown once per call, however many grids fail; a
                            // failed grid keeps its temporary name.
                            string message = Localization.GetString("messageUnableChangeGridNames");
                            string messageAdditional = Localization.GetString("messageNamesUseOtherGrids");
                            string messagePseudoMarks = Localization.GetString("messagePseudoMarks");
                            string messageBoxTitle = Localization.GetString("messageBoxCaptionMessage");

                            BrinoNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(message + " " + messageAdditional + " " + messagePseudoMarks, System.Windows.Forms.MessageBoxIcon.Warning);
                            isUnableToRenameMessageShown = true;
                        }
                    }
                }
            }
        }

        /// <returns>new number value to build next grid mark</returns>
        private static int BuildMark(DataTable dtGridData, string prefix, string postfix, bool uppercase, bool numeric, int number, AlphabetInfo alphabetInfo)
        {
            // Example: prefix "A", numeric, number 1, postfix "", three rows give A1, A2, A3, and
            // 4 is returned.
            for (int j = 0; j < dtGridData.Rows.Count; j++)
            {
                if (numeric)
                {
                    dtGridData.Rows[j]["NewName"] = prefix + number.ToString() + postfix;

                }
                else
                {
                    if (uppercase)
                    {
                        dtGridData.Rows[j]["NewName"] = prefix + MyFunc.NumberToLetter(number, alphabetInfo) + postfix;
                    }
                    else
                    {
                        dtGridData.Rows[j]["NewName"] = prefix + MyFunc.NumberToLetterLower(number, alphabetInfo) + postfix;
                    }
                }
                number++;
            }

            return number;
        }

        /// <summary>
        /// Returns -1 when all characters share one symbol type, the index of the single type
        /// change (such as 2 for "AB12"), or -2 at the second change; the first character must
        /// exist.
        /// </summary>
        private static int GetMarkAlgorithm1(string markStartvalue)
        {
            int prefixIndex = -1;
            char character = markStartvalue[0];

            SymbolType evaluatedSymbolType = GetSymbolType(character);

            for (int i = 1; i <= markStartvalue.Length - 1; i++)
            {
                char current = markStartvalue[i];
                SymbolType symbolType = GetSymbolType(current);
                if (symbolType == evaluatedSymbolType)
                {
                    //do nothing
                }
                else
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return prefixIndex;
                    }
                    prefixIndex = i;
                }

                // Each character is compared with the one before it, not with the first.
                evaluatedSymbolType = symbolType;
            }

            return prefixIndex;
        }

        /// <summary>
        /// Same scan as GetMarkAlgorithm1, but it also stops at the first character in '!'..'/' and
        /// returns the rest of the text as postfix; postfix is only assigned when such a character
        /// is found, so callers pass an initial value.
        /// </summary>
        public static void GetMarkAlgorithm(string text, ref int prefixIndex, ref string postfix)
        {
            prefixIndex = -1;
            char character = text[0];

            SymbolType evaluatedSymbolType = GetSymbolType(character);

            for (int i = 1; i <= text.Length - 1; i++)
            {
                char current = text[i];

                // This range covers ASCII punctuation such as '-', '.', '/', '(' and '#'.
                if ((current >= '!' && current <= '/'))
                {
                    postfix = text.Substring(i);
                    return;
                }

                SymbolType symbolType = GetSymbolType(current);

                if (symbolType == evaluatedSymbolType)
                {
                    // Do nothing
                }
                else
                {
                    // A second change of symbol type sets -2 and stops the scan; any postfix later
                    // in the text is then not read.
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return;
                    }
                    prefixIndex = i;
                }
                evaluatedSymbolType = symbolType;
            }
        }

        /// <summary>
        /// Digits are Numeric; a character that changes under ToLower is Upper; everything else,
        /// including uncased symbols, is Lower.
        /// </summary>
        private static SymbolType GetSymbolType(char character)
        {
            SymbolType symbolType = SymbolType.Undefined;

            try
            {
                if (System.Char.IsNumber(character))
                {
                    return SymbolType.Numeric;
                }
                else if (character != char.ToLower(character))
                {
                    return SymbolType.Upper;
                }
                else
                {
                    return SymbolType.Lower;
                }
            }
            catch (Exception)
            {
                return symbolType;
            }
        }



        /// <summary>
        /// Filters source table and return. It filters data by filter value (U_D, V_H) and sorting by column
        /// </summary>
        /// <param name="dtGridData"></param>
        /// <param name="gridSortSettings"></param>
        /// <returns></returns>
        private static DataTable ApplyFilterToDataTable(DataTable dtGridData, SortGridsSettings gridSortSettings)
        {
            // Horizontal grids are ordered by their smaller Y, so the lowest grid comes first; the
            // optional diagonal and arc terms are joined with OR.
            if (gridSortSettings.configurationCode == "H")
            {
                //Apply filter and sorting
                string strFilter = "Orientation='Horizontal'";
                if (gridSortSettings.showDiagonal)
                {
                    strFilter += " OR Orientation='Diagonal'";
                }
                if (gridSortSettings.showArc)
                {
                    strFilter += " OR CurveType='Arc'";
                }

                // The filter and sort stay on the shared source table's DefaultView, and each call
                // overwrites both; ToTable copies only the visible rows in sorted order.
                dtGridData.DefaultView.RowFilter = strFilter;
                dtGridData.DefaultView.Sort = "Y0";

                //Make a copy to new DataTable, get only visible rows
                return dtGridData.DefaultView.ToTable();
            }
            else if (gridSortSettings.configurationCode == "V")
            {
                //Apply filter and sorting
                string strFilter = "Orientation='Vertical'";
                if (gridSortSettings.showDiagonal)
                {
                    strFilter += " OR Orientation='Diagonal'";
                }
                if (gridSortSettings.showArc)
                {
                    strFilter += " OR CurveType='Arc'";
                }

                dtGridData.DefaultView.RowFilter = strFilter;
                // Vertical, diagonal and arc sets are all ordered by the smaller X. A grid can
                // match several codes, for example a diagonal when both H and V show diagonals; it
                // is then renamed in each run, and the last run decides its name.
                dtGridData.DefaultView.Sort = "X0";

                //Make a copy to new DataTable, get only visible rows
                return dtGridData.DefaultView.ToTable();

            }
            else if (gridSortSettings.configurationCode == "D")
            {
                //Apply filter and sorting
                string strFilter = "Orientation='Diagonal'";
                if (gridSortSettings.showArc)
                {
                    strFilter += " OR CurveType='Arc'";
                }

                dtGridData.DefaultView.RowFilter = strFilter;
                dtGridData.DefaultView.Sort = "X0";

                //Make a copy to new DataTable, get only visible rows
                return dtGridData.DefaultView.ToTable();
            }
            else if (gridSortSettings.configurationCode == "C")
            {
                //Apply filter and sorting
                string strFilter = "CurveType='Arc'";
                if (gridSortSettings.showDiagonal)
                {
                    strFilter += " OR Orientation='Diagonal'";
                }

                dtGridData.DefaultView.RowFilter = strFilter;
                dtGridData.DefaultView.Sort = "X0";

                //Make a copy to new DataTable, get only visible rows
                return dtGridData.DefaultView.ToTable();
            }

            // An unknown code gets the full source table back, not a copy.
            return dtGridData;
        }

        /// <summary>
        /// Returns null when the document has no grids.
        /// </summary>
        private static DataTable BuildDataTable(Document doc)
        {
            //*********************************************************************************************************************
            //*** Get all elements from Revit document
            //*********************************************************************************************************************

            DataTable dtGridData = new DataTable("dtGridData");
            // X0/Y0 hold the smaller and X1/Y1 the larger coordinate, sorted separately, so (X0,
            // Y0) need not be an actual end point.
            dtGridData.Columns.Add("Id", typeof(Int32));
            dtGridData.Columns.Add("NewName", typeof(String));
            dtGridData.Columns.Add("Name", typeof(String));
            dtGridData.Columns.Add("X0", typeof(Double));
            dtGridData.Columns.Add("Y0", typeof(Double));
            dtGridData.Columns.Add("X1", typeof(Double));
            dtGridData.Columns.Add("Y1", typeof(Double));
            dtGridData.Columns.Add("CurveType", typeof(String));
            dtGridData.Columns.Add("Orientation", typeof(String));


            DataSet dsData = new DataSet("dsData");
            dsData.Tables.Add(dtGridData);

            FilteredElementCollector _DIM = new FilteredElementCollector(doc);
            _DIM = _DIM.OfClass(typeof(Grid));
            List<Element> _dimelem = (List<Element>)(_DIM.ToElements());

            foreach (Grid grid in _dimelem)
            {
                Curve _curve = grid.Curve;

                // Create new row
                DataRow newRow;
                newRow = dtGridData.NewRow();

                // Curves other than Line or Arc leave CurveType and Orientation empty, so no
                // filter selects them.
                if (_curve is Line)
                {
                    newRow["CurveType"] = "Line";
                }
                else if (_curve is Arc)
                {
                    newRow["CurveType"] = "Arc";
                }

                newRow["Id"] = grid.Id.IntegerValue;
                newRow["Name"] = grid.Name;

                double X0;
                double X1;
                X0 = CurveUtils.GetEndPoint(_curve, 0).X;
                X1 = CurveUtils.GetEndPoint(_curve, 1).X;
                if (X0 < X1)
                {
                    newRow["X0"] = X0;
                    newRow["X1"] = X1;
                }
                else
                {
                    newRow["X0"] = X1;
                    newRow["X1"] = X0;
                }

                double Y0;
                double Y1;
                Y0 = CurveUtils.GetEndPoint(_curve, 0).Y;
                Y1 = CurveUtils.GetEndPoint(_curve, 1).Y;
                if (Y0 < Y1)
                {
                    newRow["Y0"] = Y0;
                    newRow["Y1"] = Y1;
                }
                else
                {
                    newRow["Y0"] = Y1;
                    newRow["Y1"] = Y0;
                }

                // Add new row to: DataTable
                dtGridData.Rows.Add(newRow);
            }

            // Orientation is set in a second loop after all rows are added.
            if (dtGridData.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                foreach (DataRow dtRow in dtGridData.Rows)
                {
                    if (dtRow["CurveType"].ToString() == "Line")
                    {
                        // Tolerance is in the model's internal length units; a line almost
                        // vertical within it counts as Vertical before the horizontal test is
                        // made.
                        if (Math.Abs(((double)dtRow["X0"] - (double)dtRow["X1"])) < 0.001)
                        {
                            dtRow["Orientation"] = "Vertical";
                        }
                        else if (Math.Abs(((double)dtRow["Y0"] - (double)dtRow["Y1"])) < 0.001)
                        {
                            dtRow["Orientation"] = "Horizontal";
                        }
                        else
                        {
                            dtRow["Orientation"] = "Diagonal";

                        }
                    }
                    else if (dtRow["CurveType"].ToString() == "Arc")
                    {
                        dtRow["Orientation"] = "Arc";
                    }
                }

                return dtGridData;
            }
        }

        /// <summary>
        /// Reads the stored settings again and registers or unregisters the grid updater for the
        /// given add-in.
        /// </summary>
        public static void EnableDisableAutoSortGridsTrigger(AddInId activeAddInId)
        {
            string productFromResources = Resources.ApplicationData_ProductDOC2;
            string subProductFromResources = Resources.ApplicationData_SubProductDOC2;

            string productFromConfig = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", productFromResources);
            string subProductFromConfig = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", subProductFromResources);

            string product = productFromConfig;
            string subProduct = subProductFromConfig;
            if (string.IsNullOrEmpty(subProductFromConfig))
            {
                product = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductDOC2", productFromConfig);
                subProduct = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductDOC2", subProductFromConfig);
            }

            SortGridsXmlObject xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject),
                FormSortGrids.XmlFileName,
                product,
                subProduct) as SortGridsXmlObject;
            // With no stored settings the updater's registration is left as it is.
            if (xmlSettings != null)
            {
                if (xmlSettings.automaticallySortGrids)
                {
                    GridUpdater.RegisterUpdater(activeAddInId);
                }
                else
                {
                    GridUpdater.UnregisterUpdater(activeAddInId);
                }
            }
        }
    }

}
