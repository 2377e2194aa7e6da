/*
 * Turns each Revit element's composed mark text into a QR code or barcode image and stores that
 * image in a parameter of the element. GenerateQrBarcodes splits the input by Filter, builds a
 * mark for each kept element with GenerateMark and GetValueByPart, and looks it up in a dictionary
 * of image types already in the document. On a miss it renders a PNG into a temporary folder,
 * creates an ImageType from it and caches the id, so elements with equal marks share one image
 * type. Results come back through ref lists, a progress bar and message boxes.
 */
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Filtering.Implementations.Filters;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
using BrinoNo.Revit.SortMark.Dto;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.CollectionExtensions;
using BrinoNo.BimCore.Enums;
using BarcodeImageGenerator = BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode.BarcodeImageGenerator;
using CollectionUtils = BrinoNo.Utilities.CollectionUtils;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode
{


public class QrBarcodeManager
{
/// <summary>
/// Supplies the Revit document that image types are read from and created in.
/// </summary>
private DocumentContainer _docH;
private QrImageGenerator _qrCodeGenerator;
private BarcodeImageGenerator _barcodeGenerator;

/// <summary>
/// Parameter that receives the ImageType id on each element; its provider is also used to test
/// whether the element has the parameter at all.
/// </summary>
public ParamInfo MarkParameter { get; set; }
/// <summary>
/// Ordered parts whose values, prefixes and suffixes are concatenated into the mark text.
/// </summary>
public List<NumberingPart<ParamInfo>> NumberingParts { get; set; }
/// <summary>
/// Chooses the QR or barcode generator, and only QR allows line breaks between mark parts.
/// </summary>
public SmConfigType Type { get; set; } = SmConfigType.QrCode;
/// <summary>
/// Defaults to EmptyFilter, and the constructor only replaces it when a non-null filter is given.
/// </summary>
public IFilter<Element> Filter { get; set; } = new EmptyFilter<Element>();

public QrBarcodeManager(DocumentContainer docH,
    SmConfigType type,
    ParamInfo markParameter,
    List<NumberingPart<ParamInfo>> numberingParts,
    IFilter<Element> filter,
    ImageDimensions qrDimensions, ImageDimensions barcodeDimensions)
{
    _docH = docH;
    Type = type;
    MarkParameter = markParameter;
    NumberingParts = numberingParts;

    if (filter != null)
    {
        Filter = filter;
    }

    // Width and height are fixed per manager, so every image of one kind has the same size.
    _qrCodeGenerator = new QrImageGenerator(qrDimensions.W, qrDimensions.H);
    _barcodeGenerator = new BarcodeImageGenerator(barcodeDimensions.W, barcodeDimensions.H);
}

/// <summary>
/// Convenience overload that discards the per-element result lists and shows messages.
/// </summary>
public bool GenerateQrBarcodes(IEnumerable<IBimElement> elements)
{
    List<IBimElement> markedElements = new List<IBimElement>();
    List<IBimElement> filteredElements = new List<IBimElement>();
    List<Tuple<IBimElement, RenumberSetParameterResult>> notMarkedElements = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
    return GenerateQrBarcodes(elements, ref markedElements, ref filteredElements, ref notMarkedElements);
}

/// <summary>
/// Fills the ref lists as it goes and returns true once at least one kept element has been
/// processed without an exception, even if its parameter could not be set.
/// </summary>
public bool GenerateQrBarcodes(IEnumerable<IBimElement> elements, ref List<IBimElement> markedElements, ref List<IBimElement> filteredElements, ref List<Tuple<IBimElement, RenumberSetParameterResult>> notMarkedElements, bool showMessage = true)
{
    bool res = false;

    // Images are written here first, and the whole folder is deleted before returning whatever the
    // outcome.
    string tempDir = Utilities.AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder("Tmp", true);

    if (!Utilities.InputOutputUtilities.DirectoryExists(tempDir))
    {
        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageNoPermissionsToCreate", "You have no permission to create folder in '{0}'."),
            Utilities.AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder()),
            MessageBoxIcon.Warning);
        return false;
    }

    if (!Utilities.InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(tempDir))
    {
        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageNoPermissionsToCreate", "You have no permission to create folder in '{0}'."),
            tempDir),
            MessageBoxIcon.Warning);
        return false;
    }

    try
    {
        // The category is read only for the summary messages; an empty input sequence throws here
        // and ends in the outer catch with a false result.
        var category = elements.FirstOrDefault().E.Category;

        // Elements rejected by Filter are handed back to the caller and never get an image.
        filteredElements = elements.FindAllExt(x => { return !Filter.Belongs(x.E); })?.ToList() ?? new List<IBimElement>();

        var elems = elements.FindAllExt(x =>
        {
            return Filter.Belongs(x.E);
        }).ToList();

        if (!CollectionUtils.IsNullOrEmptyIList(elems))
        {
            int totalElCount = elems.Count();
            int proceeded = 0;

            ProgressUtilities.ShowProgressWithInit(Localization.GetString("cQrBarcodeGenerator"), totalElCount);

            // Seeds the cache with image types already in the document, keyed by name without
            // ".png", so a rerun reuses them instead of importing duplicates.
            Dictionary<string, ElementId> hsh = InitDicitionaryOfAvailableImageTypes();
            int i = 1;
            
            foreach (var item in elems)
            {
                ProgressUtilities.IncrementProgressCounter();
                ProgressUtilities.SetComment($"{Localization.GetString("globalCaptionProcessingData")} {i}/{totalElCount}");
                i++;
                try
                {
                    // Elements that do not expose the mark parameter are reported as NoAccess and
                    // skipped before any image work.
                    if (MarkParameter.ParameterProvider.ParameterProvider.Provide(item.E) == null)
                    {
                        notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.NoAccess));
                        continue;
                    }
                    // The sort number is passed as 0, so a calculated sort-mark part always
                    // contributes "0".
                    string mark = GenerateMark(NumberingParts, 0, item.E);

                    // CRLF line breaks become underscores in the key, matching the file name used
                    // when the image type was created.
                    if (hsh.ContainsKey(mark.Replace("\r\n", "_")))
                    {
                        var res1 = MarkParameter.ParameterProvider.SetValue(item.E, hsh[mark.Replace("\r\n", "_")]);
                        if (res1)
                        {
                            proceeded++;
                            markedElements?.Add(item);
                        }
                        else
                        {
                            notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.ParameterSetProblem));
                        }
                    }
                    else
                    {
                        // The mark is made into a valid file name, so its image type's name can
                        // later be matched against the same key.
                        string fileName = Utilities.FileUtils.FileNameUtils.FixFileNameValid(mark.Replace("\r\n", "_"));
                        string imageFilePath = Path.Combine(tempDir, fileName + ".png");

                        // Path length fallback: first the underscores are dropped, and if the path
                        // is still too long a GUID name is used, which gives up the mark-to-name
                        // match for later runs.
                        if (!Utilities.InputOutputUtilities.CheckFilePathLength(imageFilePath))
                        {
                            var newPath = imageFilePath.Replace("_", "");

                            if (!Utilities.InputOutputUtilities.CheckFilePathLength(newPath))
                            {
                                newPath = Path.Combine(tempDir, Guid.NewGuid().ToString() + ".png");

                                if (Utilities.InputOutputUtilities.CheckFilePathLength(newPath))
                                {
                                    imageFilePath = newPath;
                                }
                            }
                            else
                            {
                                imageFilePath = newPath;
                            }
                        }

                        // With throwException the check throws for a path that is still too long,
                        // and the per-element catch skips that element.
                        if (Utilities.InputOutputUtilities.CheckFilePathLength(imageFilePath, throwException:true))
                        {
                            Bitmap bit = null;

                            // For any other Type value bit stays null, and the element is added to
                            // none of the result lists.
                            switch (Type)
                            {
                                case SmConfigType.QrCode:
                                    {
                                        bit = _qrCodeGenerator.GenerateQrCode(mark);
                                        break;
                                    }
                                case SmConfigType.Barcode:
                                    {
                                        bit = _barcodeGenerator.GenerateBarcode(mark);
                                        break;
                                    }
                            }

                            if (bit != null)
                            {
                                bit.Save(imageFilePath, ImageFormat.Png);

                                // Import creates the image type from the file's content rather
                                // than linking the file; like any document change in Revit this
                                // needs an open transaction.
                                ImageType iType = ImageType.Create(_docH.Doc, new ImageTypeOptions(imageFilePath, false, ImageTypeSource.Import));

                                bool res2 = MarkParameter.ParameterProvider.SetValue(item.E, iType.Id);

                                if (res2)
                                {
                                    proceeded++;
                                    // Cached only after a successful set, so a failed element does
                                    // not stop later elements from creating the image again.
                                    hsh[mark.Replace("\r\n", "_")] = iType.Id;
                                    markedElements?.Add(item);
                                }
                                else
                                {
                                    notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.ParameterSetProblem));
                                }
                            }
                        }
                    }
                    res = true;
                }
                catch(Exception ex)
                {
                    // An exception drops this element only; the loop goes on with the next one.
                    Debug.WriteLine(ex);
                }
            }

            if (showMessage)
            {
                if (proceeded > 0)
                {
                    // Reports successful elements against the count kept by the filter, not the
                    // full input.
                    var msg = Localization.GetString("messageProceedElements", new object[] { proceeded.ToString(), totalElCount.ToString(), category.Name, MarkParameter.NameSource });
                    MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Information);
                }
                else
                {
                    var msg = Localization.GetString("messageNoProceededElements", new object[] { "0", category.Name });
                    MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Information);
                }
            }
        }
        else if (showMessage)
        {
            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageAllElementsHaveBeenFilteredOut"), MessageBoxIcon.Information);  
        }
    }
    catch (Exception ex)
    {
        Debug.WriteLine(ex);
    }

    // Runs after the outer catch too, so the temporary images never outlive the call.
    Utilities.InputOutputUtilities.DeleteDirectory(tempDir);

    ProgressUtilities.Hide();
    return res;
}

/// <summary>
/// Collects every ImageType in the document into a name-to-id map; on duplicate names the first one
/// wins, and a failure leaves whatever was collected so far.
/// </summary>
private Dictionary<string, ElementId> InitDicitionaryOfAvailableImageTypes()
{
    var hsh = new Dictionary<string, ElementId>();

    try
    {
        var itypes = CollectorUtils.GetElementTypes<ImageType>(_docH.Doc);

        if (!CollectionUtils.IsNullOrEmptyIList(itypes))
        {
            foreach (ImageType it in itypes)
            {
                if (!hsh.ContainsKey(it.Name.Replace(".png", "")))
                {
                    hsh.Add(it.Name.Replace(".png", ""), it.Id);
                }
            }
        }
    }
    catch (Exception)
    {
    }

    return hsh;
}

/// <summary>
/// Builds the mark text part by part; a part with an empty value is skipped entirely, prefix and
/// suffix included, and any exception returns the text built up to that point.
/// </summary>
private string GenerateMark(List<NumberingPart<ParamInfo>> sortMarkParts, int sortNumber, Element item)
{
    string number = "";

    try
    {
        if (!CollectionUtils.IsNullOrEmptyIList(sortMarkParts))
        {
            foreach (NumberingPart<ParamInfo> p in sortMarkParts)
            {
                string extractedValue = "";

                // The calculated sort-mark part takes the given number instead of a parameter
                // value.
                if (p.Parameter.Source == ParameterSource.Calculated && p.Parameter.Guid == AdditionalCalculatedParamInfoUtils.CalculatedSortMarkParamGuid)
                {
                    extractedValue = sortNumber.ToString();
                    number = number + (p.Prefix ?? "") + extractedValue + (p.Suffix ?? "");
                }
                else
                {
                    extractedValue = GetValueByPart(item, p);

                    if (!string.IsNullOrEmpty(extractedValue))
                    {
                        var pvalue = extractedValue;

                        // Integer parameters, except the family parameter, are renumbered; when
                        // Spaces is above zero the padded number replaces any letter result.
                        if (p.Parameter.ParamStorageType == StorageType.Integer && p.Parameter.BiP != BuiltInParameter.ELEM_FAMILY_PARAM)
                        {
                            if ((p.Parameter.ParamStorageType == StorageType.Integer) & p.Letters)
                            {
                                extractedValue = SMNumbering.NumberToLetter(Convert.ToInt32(extractedValue), p.StartNr);
                            }

                            if ((p.Parameter.ParamStorageType == StorageType.Integer) & p.Spaces > 0)
                            {
                                int iPvalue = (SMNumbering.DBValueToInteger(pvalue));
                                // Shifts the stored value by the start number: value 5 with
                                // StartNr 1 stays 5, and Spaces 3 pads it to "005".
                                iPvalue = iPvalue - 1 + p.StartNr;
                                extractedValue = Convert.ToString( iPvalue);
                                extractedValue = extractedValue.PadLeft(p.Spaces, '0');
                            }
                            else if ((p.Parameter.ParamStorageType == StorageType.Integer) & !p.Letters)
                            {
                                int iPvalue = (SMNumbering.DBValueToInteger(pvalue));
                                iPvalue = iPvalue - 1 + p.StartNr;
                                extractedValue = Convert.ToString(iPvalue);

                            }
                        }
                        else
                        {
                            // SplitBy and TakeMember pick one 1-based segment: "A-B-C" split by
                            // "-" with TakeMember 2 gives "B"; a member beyond the segment count
                            // leaves the value unchanged.
                            if (!string.IsNullOrEmpty(p.SplitBy) && p.TakeMember > 0)
                            {
                                List<string> splitted = extractedValue.Split(new List<string> { p.SplitBy }.ToArray(), StringSplitOptions.None)?.ToList();
                                
                                if (splitted.Count > p.TakeMember - 1)
                                {
                                    extractedValue = splitted[p.TakeMember - 1];
                                }
                            }

                            // TakeSymbols keeps the first n characters when positive and the last
                            // n when negative, but only when n is shorter than the value: "ABCDEF"
                            // with 3 gives "ABC", with -2 gives "EF".
                            if (!string.IsNullOrWhiteSpace(extractedValue) && p.TakeSymbols != 0 && Math.Abs(p.TakeSymbols) < extractedValue.Length)
                            {
                                if (p.TakeSymbols > 0)
                                {
                                    extractedValue = extractedValue.Substring(0, p.TakeSymbols);
                                }
                                else
                                {
                                    int start = extractedValue.Length + p.TakeSymbols;
                                    extractedValue = extractedValue.Substring(start);
                                }
                            }

                            // RemoveSymbols drops n characters from the start when positive and
                            // from the end when negative, emptying the value when n reaches its
                            // length: "ABCDEF" with 2 gives "CDEF", with -2 gives "ABCD".
                            if (!string.IsNullOrWhiteSpace(extractedValue) && p.RemoveSymbols != 0)
                            {
                                if (Math.Abs(p.RemoveSymbols) >= extractedValue.Length)
                                {
                                    extractedValue = "";
                                }
                                else if (p.RemoveSymbols > 0)
                                {
                                    extractedValue = extractedValue.Substring(p.RemoveSymbols);
                                }
                                else
                                {
                                    extractedValue = extractedValue.Remove(extractedValue.Length - Math.Abs(p.RemoveSymbols));
                                }
                            }
                        }                         

                        number = number + (p.Prefix ?? "") + extractedValue + (p.Suffix ?? "");

                        // Barcodes stay on one line; QR marks may span several.
                        if (Type == SmConfigType.QrCode && p.LineBreak)
                        {
                            number += Environment.NewLine;
                        }
                    }
                }
            }
        }
    }
    catch
    {
    }

    return number;
}

/// <summary>
/// Returns the part's parameter value as text, using Name for elements and categories and ToString
/// otherwise, and falls back to defaultName when it is blank or reading it fails.
/// </summary>
public string GetValueByPart(Element e, NumberingPart<ParamInfo> part, string defaultName = "")
{
    try
    {
        var unn = "";

        var val = part.Parameter[e, appendUnits: part.AppendUnits];

        try
        {
            // When the value is blank and the parameter's own element lies in the category with
            // this fixed id, the value is read from that element instead of e.
            if (string.IsNullOrWhiteSpace(val?.ToString()) && part.Parameter.P.Element.Category?.Id.IntegerValue == -2003101)
            {
                val = part.Parameter[part.Parameter.P.Element, appendUnits: part.AppendUnits];
            }
        }
        catch (Exception ex)
        {
            Debug.WriteLine(ex);
        }

        if (val is Element e1)
        {
            unn = e1.Name;
        }
        else if (val is Category cat)
        {
            unn = cat.Name;
        }
        else
        {
            unn = val?.ToString();
        }

        if (!string.IsNullOrWhiteSpace(unn))
        {
            return unn;
        }
    }
    catch (Exception ex)
    {
        Debug.WriteLine(ex);
    }

    return defaultName;
}

/// <summary>
/// Converts a 1-based number to spreadsheet-style letters by recursing on (number - 1) / 26: 1
/// gives "A", 26 gives "Z", 27 gives "AA", 28 gives "AB", and 0 gives "".
/// </summary>
private static string NumberToLetter(int number)
{
    if (number == 0)
    {
        return "";
    }
    else
    {
        return NumberToLetter((number - 1) / 26) + Microsoft.VisualBasic.Strings.Chr(65 + ((number - 1) % 26));
    }
}

/// <summary>
/// Counts letters from startNr: with startNr 1, number 1 gives "A", 26 gives "Z" and 27 gives "AA";
/// a number below startNr gives "".
/// </summary>
private static string NumberToLetter(int number, int startNr)
{
    if (startNr > number)
    {
        return "";
    }
    else
    {
        int newnumber = number - startNr;
        var chr = NumberToLetter((newnumber) / 26) + Microsoft.VisualBasic.Strings.Chr(65 + ((newnumber % 26)));
        return chr;
    }
}

}
}
