/*
 * Holds the sheet layout settings: first sheet number, sheet name, titleblock, viewport type,
 * margins, layout directions and spacings. These settings are XML-serialized, except for the live
 * Revit document and the cached titleblock elements. The constructor takes the document from
 * global settings. The Init methods then read a Revit document to fill each selector's list of
 * options, and keep a persisted selection where one is present. Otherwise they fall back to the
 * first option found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BrinoNo.Revit.FramingDimensioning.Plugin.Tools.XmlExtentions;


using BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews;

using BrinoNo.Revit.FramingDimensioning.Plugin;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;
using static BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig.SmartViewSheetViewEnums;
using Document = Autodesk.Revit.DB.Document;

using BrinoNo.CollectionExtensions;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels
{
  public class LayoutRules
  {
    public string FirstSheetNumber { get; set; }
    public string SheetName { get; set; }

 
    public GuidAndNameElementSelector Titleblock { get; set; }


    /// <summary>
    /// Not serialized, so the document is attached after construction; XmlSerializer also runs the
    /// parameterless constructor on deserialization.
    /// </summary>
    [XmlIgnore]
    public Document CurrentProjectDocument { get; set; } = null; // holds in the class the current Document on start of Form

    public double OffsetLeft { get; set; }
    public double OffsetRight { get; set; }
    public double OffsetTop { get; set; }
    public double OffsetBottom { get; set; }

  
    public GuidAndNameElementSelector ViewportType { get; set; }


    public LayoutDirectionHorizontalHolder LayoutDirectionHorizontalHolder { get; set; }
    public LayoutDirectionVerticalHolder LayoutDirectionVerticalHolder { get; set; }

    public double DistanceHorizontal { get; set; }
    public double DistanceVertical { get; set; }

    /// <summary>
    /// Cache of titleblock types, filled by InitTitleblockValues.
    /// </summary>
    [XmlIgnore] private IList<Element> _alltitleblocks  = new List<Element>(); // for FamilyTemplate Searching by ID and Name


    #region Constructors - Inits

    public LayoutRules()
    {

      if (this.CurrentProjectDocument == null)
      {
        // Every new or deserialized instance takes the document held in the static global
        // settings.
        this.CurrentProjectDocument = FramingExtensions4D.GLOBAL_SETTINGS.DocumentStatic;
      }
    }



    public void InitNewDefaultValues(Document doc)
    {
      // Placeholder sheets are excluded, so their numbers are neither used as the starting point
      // nor counted as taken.
      var AllSheets = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>().Where(i => !i.IsPlaceholder);
      // Sorting is by text, so with sheets "A1" and "A2" the start is "A1", which
      // FindNewNonExistingSheetNumber advances to "A3".
      var tempViewSheet = AllSheets.OrderBy(x => x.SheetNumber).FirstOrDefault(); // sort by SheetNumber and get first

      if (tempViewSheet != null)
      {
        string tempSheetNumber = tempViewSheet.SheetNumber;
        // find a sheet number that don't exist in the document, so start on it
        tempSheetNumber = FindNewNonExistingSheetNumber(AllSheets, tempSheetNumber);
        this.FirstSheetNumber = tempSheetNumber;
      }
      else
      {
        // An empty project starts numbering at "A0".
        this.FirstSheetNumber = "A0";
      }

      // Localized name, with "Unnamed." used when no translation is found.
      this.SheetName = Ac.Mui.Localization.GetString("SheetNameUnnamed", "Unnamed.");
    }


    /// <summary>
    /// Replaces only the last character of the number and recurses until the result matches no
    /// sheet. The number must be non-empty, because Last throws on an empty string.
    /// </summary>
    public static string FindNewNonExistingSheetNumber(IEnumerable<ViewSheet> AllSheets, string tempSheetNumber)
    {
      char lastChar;
      string nextChar = "";

      lastChar = tempSheetNumber.Last<char>();

      if (char.IsDigit(lastChar))
      {
        // One digit is incremented as a whole number, so "A9" becomes "A10" rather than carrying
        // into the previous character.
        int last = int.Parse(lastChar.ToString());
        last++;
        nextChar = last.ToString();
      }
      else if (char.IsLetter(lastChar))
      {
        var next = lastChar;
        next++;
        if (char.IsLetter(next))
        {
          nextChar = next.ToString();
        }
        else
        {
          // Past 'Z' or 'z' the next char is not a letter, so the last letter is replaced by two,
          // keeping case: "AZ" becomes "AAA".
          nextChar = char.IsUpper(lastChar) ? "AA" : "aa";
        }
      }

      // If the last character is neither digit nor letter, nextChar stays empty and the character
      // is just dropped: "A-" becomes "A".
      tempSheetNumber = tempSheetNumber.Remove(tempSheetNumber.Length - 1, 1) + nextChar;
      // if sheet number don't exist already in the document, then it's OK, we can use that sheet number for starting
      if (AllSheets.Any(x => x.SheetNumber == tempSheetNumber))
      {
        return FindNewNonExistingSheetNumber(AllSheets, tempSheetNumber);
      }

      return tempSheetNumber;
    }




    public void InitTitleblockValues(Document doc)
    {
      var collector = GetAllTitleblocks(doc);

      // Loads the cache before building the option list, so names and ids come from the same
      // elements.
      _alltitleblocks = collector.ToElements(); // get all titleblocks as element, for ComboBox with Family Loader and Searching by ID and Name

      if (Titleblock == null || Titleblock.SelectedGUID == null)
      {
        this.Titleblock = new GuidAndNameElementSelector();
      }

      List<GuidAndName> tempAllTitleblocks = new List<GuidAndName>();
      tempAllTitleblocks.AddRange(_alltitleblocks.Select(x => new GuidAndName() { Name = x.Name, GUID = x.UniqueId }));
      // The option list is rebuilt on every call, while a persisted selection is kept.
      this.Titleblock.AllTemplates = tempAllTitleblocks;




      //GET TITLEBLOCK ELEMENT IN ComboBox
      //only set first, if nothing is selected, else SET PERSISTED LOADED ITEM
      if ((this.Titleblock.SelectedGUID.GUID == "-1"))
      {
        // A GUID of "-1" marks no selection. The first titleblock is then chosen, or null if the
        // document has none.
        this.Titleblock.SelectedGUID = tempAllTitleblocks.FirstOrDefault();
      }

      // Find loaded but type is not found ...
      this.Titleblock.SetAndCheckIfTagFamilyIdMismatchOnDocument();
    }

    /// <summary>
    /// Collects titleblock types (FamilySymbol), not titleblocks placed on sheets.
    /// </summary>
    public static FilteredElementCollector GetAllTitleblocks(Document doc)
    {
      var collector = new FilteredElementCollector(doc);
      collector = collector
        .OfCategory(BuiltInCategory.OST_TitleBlocks)
        .OfClass(typeof(FamilySymbol));
      return collector;
    }

    public void InitViewportTypeValues(Document doc)
    {
      IEnumerable<Element> viewportTypes = ViewUtils.GetViewPortTypes(doc);
      if (viewportTypes.Count() == 0)
      {
        // When the standard lookup finds nothing, viewport types are looked up by localized
        // category name instead.
        viewportTypes = ViewUtils.GetAllViewportsByElementTypeCategoryName(doc,
          "Finestra", // IT
          "Rzutnia", // PL
          "Výřez", // CZ
          "Видовой экран" // RU
        );
      }

      // A persisted viewport type survives only if its GUID still exists in this document.
      // Otherwise the selector is replaced and the first found type is selected.
      if (ViewportType == null ||
          !viewportTypes.Any(x => x.UniqueId == ViewportType.SelectedGUID.GUID))
      {
        this.ViewportType = new GuidAndNameElementSelector();
        this.ViewportType.SelectedGUID = viewportTypes.Select(x =>
          new GuidAndName()
          {
            GUID = x.UniqueId,
            Name = x.Name
          }
        ).FirstOrDefault();
      }

      this.ViewportType.AllTemplates = viewportTypes.Select(x =>
        new GuidAndName()
        {
          GUID = x.UniqueId,
          Name = x.Name
        }
      ).ToList();

      // Find loaded but type is not found ...
      this.ViewportType.SetAndCheckIfTagFamilyIdMismatchOnDocument();
    }

    public void InitLayoutDirectionValues()
    {
      // Layout Rules init
      if (LayoutDirectionHorizontalHolder == null)
      {
        LayoutDirectionHorizontalHolder = new LayoutDirectionHorizontalHolder();
      }

      // The options are regenerated from every member of the enum, in declaration order, on each
      // call.
      LayoutDirectionHorizontalHolder.AllValues = new List<LayoutDirectionHorizontal>();
      var tempOptions = ((SheetViewLayoutRuleDirectionHorizontal[])Enum.GetValues(
        typeof(SheetViewLayoutRuleDirectionHorizontal))).Cast<SheetViewLayoutRuleDirectionHorizontal>();
      tempOptions.ForEachExt(x => LayoutDirectionHorizontalHolder.AllValues.Add(new LayoutDirectionHorizontal()
      { ValueEnum = x }));

      if (LayoutDirectionHorizontalHolder.SelectedValue == null)
      {
        // A deserialized selection is kept; otherwise the first enum member becomes the default.
        LayoutDirectionHorizontalHolder.SelectedValue =
          LayoutDirectionHorizontalHolder.AllValues.FirstOrDefault();
      }


      // Layout Rules init
      if (LayoutDirectionVerticalHolder == null)
      {
        LayoutDirectionVerticalHolder = new LayoutDirectionVerticalHolder();
      }

      // The vertical holder follows the same pattern as the horizontal one: options rebuilt each
      // call, and the first enum member used only when nothing is selected.
      LayoutDirectionVerticalHolder.AllValues = new List<LayoutDirectionVertical>();
      var tempOptionsVer = ((SheetViewLayoutRuleDirectionVertical[])Enum.GetValues(
        typeof(SheetViewLayoutRuleDirectionVertical))).Cast<SheetViewLayoutRuleDirectionVertical>();
      tempOptionsVer.ForEachExt(x => LayoutDirectionVerticalHolder.AllValues.Add(new LayoutDirectionVertical()
      { ValueEnum = x }));

      if (LayoutDirectionVerticalHolder.SelectedValue == null)
      {
        LayoutDirectionVerticalHolder.SelectedValue =
          LayoutDirectionVerticalHolder.AllValues.FirstOrDefault();
      }
    }



    #endregion



  }



}
