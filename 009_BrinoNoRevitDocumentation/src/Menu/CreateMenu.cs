/*
 * Builds the plugin's Revit ribbon at application startup. Create sets the number format and the
 * localization mode, then makes one static MenuBuilder that takes the assembly path and three
 * callbacks: one for localized strings, one for bitmaps from the resource file and one for the
 * help link. CreateNewStyleMenu uses a CreateRibbon, which shares that builder, to produce one
 * item per feature command with separators between them. It ends with a stack of delete,
 * configuration and settings pulldowns, then calls BuildMenu once with the fixed tab and panel
 * names. The builder must be assigned before CreateNewStyleMenu runs, because that method reads
 * the static field.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using BrinoNo.Revit.Documentation.Commands;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.UI;
using DB = Autodesk.Revit.DB;
using Ac.Mui;

namespace BrinoNo.Revit.Documentation.Menu
{
  public class CreateMenu
  {
    /// <summary>
    /// Set by Create and read by CreateNewStyleMenu; it stays null until Create runs.
    /// </summary>
    private static MenuBuilder.Ribbon.MenuBuilder _menuBuilder = null;

    public static void Create(UIControlledApplication application)
    {
      // The number format and the localization mode are set first, before the builder is created
      // or any localized text or bitmap is requested through it.
      Utils.Culture.SetEnglishDecimalNumberFormat();
      Localization.DebugMode = false;
      // The builder receives the assembly location and three lookups: a key to localized text, a
      // key to a Bitmap from Resources, and the help URL from cEHelp.
      _menuBuilder = new MenuBuilder.Ribbon.MenuBuilder(application, Assembly.GetExecutingAssembly().Location, new Func<string, string>(GetLocalizedString),new Func<string, Bitmap>(GetLocalizedBitmap), new Func<string>(GetEHelpLink));
      CreateNewStyleMenu(GetTabName(), GetPanelName());
    }

    /// <summary>
    /// NoInlining keeps this lookup as a separate method frame; the JIT never inlines it into its
    /// callers.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetLocalizedString(string key)
    {
      return Localization.GetString(key);
    }

    public static Bitmap GetLocalizedBitmap(string key)
    {
      return GetImageFromResource(key);
    }

    public static string GetEHelpLink()
    {
      return cEHelp.GetHelpUrl();
    }

    private static Bitmap GetImageFromResource(string name)
    {
      // A missing key and a resource that is not a Bitmap both yield null:
      // ResourceManager.GetObject returns null for an unknown name, and the as cast returns null
      // for other types.
      object obj = Resources.ResourceManager.GetObject(name);
      if (obj != null)
      {
        return obj as Bitmap;
      }
      return null;
    }

    /// <summary>
    /// The tab and panel names are fixed English strings and are not passed through Localization.
    /// </summary>
    public static string GetTabName()
    {
      string name = "T4R Document";
      return name;
    }

    public static string GetPanelName()
    {
      return "Smart Documentation";
    }

    /// <summary>
    /// Items are added in this sequence, with a separator after each feature item and the
    /// configuration stack last with none after it. BuildMenu runs once, after all items are
    /// queued.
    /// </summary>
    private static void CreateNewStyleMenu(string tabName, string panelName)
    {
      CreateRibbon createRibbon = new CreateRibbon(_menuBuilder);
      var menu = new MenuBuilder.Ribbon.Menu(_menuBuilder);

      _menuBuilder.AddMenuItem(createRibbon.CreateViewsMenuItem());
      // Separators come from createRibbon.Menu, the same Menu instance that made the items, not
      // from the local menu created above.
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateAssemblyViewsMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreatePredefinedDimensionsMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateQuickDimensionsMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateNumberingAndTagsMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateImagesMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateLegendsAndDataMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateSheetsMenuItem());
      _menuBuilder.AddMenuItem(createRibbon.Menu.CreateSeparator(null));

      _menuBuilder.AddMenuItem(createRibbon.CreateConfigurationsStackMenuItem());
      _menuBuilder.BuildMenu(tabName, panelName);
    }
  }

  /// <summary>
  /// Turns feature command types into IMenuItem descriptions for a MenuBuilder. Each single-feature
  /// method wraps one push item, typed by its command class, in a stack item that shows the large
  /// image and hides the title.
  /// </summary>
  public class CreateRibbon
  {
    private MenuBuilder.Ribbon.MenuBuilder _menuBuilder;
    /// <summary>
    /// Exposes the Menu that creates items, so callers can build separators with the same instance.
    /// </summary>
    public MenuBuilder.Ribbon.Menu Menu { get => menu; }

    MenuBuilder.Ribbon.Menu menu;
    /// <summary>
    /// One Menu is created per CreateRibbon and is used by every method below.
    /// </summary>
    public CreateRibbon(MenuBuilder.Ribbon.MenuBuilder menuBuilder)
    {
      _menuBuilder = menuBuilder;
      menu = new MenuBuilder.Ribbon.Menu(_menuBuilder);
    }

    /// <summary>
    /// Some stack names here are literals and others use nameof, so each name follows either the
    /// literal text or the method's own name.
    /// </summary>
    internal IMenuItem CreateViewsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = "CreateViews",
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cViewsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateAssemblyViewsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = "CreateAssemblyViews",
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cAssemblyViewsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreatePredefinedDimensionsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = nameof(CreatePredefinedDimensionsMenuItem),
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cPredefinedDimensionsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateQuickDimensionsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = nameof(CreateQuickDimensionsMenuItem),
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cQuickDimensionsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateNumberingAndTagsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = "CreateNumberingAndTagsDimensionsMenuItem",
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cNumberingAndTagsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateImagesMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = nameof(CreateImagesMenuItem),
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cImagesMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateLegendsAndDataMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = nameof(CreateLegendsAndDataMenuItem),
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cLegendsAndDataMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    internal IMenuItem CreateSheetsMenuItem()
    {
      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = nameof(CreateSheetsMenuItem),
        Items = new List<IMenuItem>()
                {
                    menu.CreatePushItem<cSheetsMainView>(),
                },

        UseMenuItemLargeImage = true,
        ShowMenuItemTitle = false,
      });
    }

    /// <summary>
    /// Builds the final stack: three pulldowns with small child images, holding five delete
    /// commands, six configuration commands and two settings commands.
    /// </summary>
    public IMenuItem CreateConfigurationsStackMenuItem()
    {
      var deleteSec = new List<IMenuItem>();

      // The delete and configuration push items pass an explicit key string and null as the second
      // argument, while the settings items use the parameterless overload.
      deleteSec.Add(menu.CreatePushItem<cDeleteViews>("DeleteSingleElementViews", null));
      deleteSec.Add(menu.CreatePushItem<cDisassemble>("Disassemble", null));
      deleteSec.Add(menu.CreatePushItem<cDeleteDimensionsInView>("DeleteDimensionsInView", null));
      deleteSec.Add(menu.CreatePushItem<cDeleteDimensions>("DeleteDimensions", null));
      deleteSec.Add(menu.CreatePushItem<cDeleteTagsInView>("DeleteTagsInView", null));

      var configSec = new List<IMenuItem>();

      configSec.Add(menu.CreatePushItem<cViewsConfiguration>("ViewsConfiguration", null));
      configSec.Add(menu.CreatePushItem<cAssembliesConfiguration>("AssembliesConfiguration", null));
      configSec.Add(menu.CreatePushItem<cDimensionElementsConfiguration>("DimensionElementsConfiguration", null));
      configSec.Add(menu.CreatePushItem<cTagsConfiguration>("TagConfiguration", null));
      configSec.Add(menu.CreatePushItem<cRebarImageConfiguration>("RebarImageConfiguration", null));
      configSec.Add(menu.CreatePushItem<cDistributeViewsOnSheetConfiguration>("DistributeViewsOnSheetConfiguration", null));

      var settingsSec = new List<IMenuItem>();

      settingsSec.Add(menu.CreatePushItem<cConfigurationFilesLocation>());
      settingsSec.Add(menu.CreatePushItem<cEHelp>());

      return menu.CreateStackMenuItem(new StackMenuItem()
      {
        Name = "configurationStack",

        Items = new List<IMenuItem>()
                {
                    new PulldownMenuItem()
                    {
                        // All three pulldowns have empty titles, so they are told apart only by
                        // Name.
                        Name = "Delete",
                        Title = string.Empty,
                        Items = deleteSec,
                        UseSmallImagesForChildItems = true
                    },
                    new PulldownMenuItem()
                    {
                        Name = "Configs",
                        Title = string.Empty,
                        Items = configSec,
                        UseSmallImagesForChildItems = true
                    },
                    new PulldownMenuItem()
                    {
                        Name = "Settings",
                        Title = string.Empty,
                        Items = settingsSec,
                        UseSmallImagesForChildItems = true
                    },
                }
      });
    }
  }
}
