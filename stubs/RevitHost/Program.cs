// Stand-in for Revit itself: a console program that plays one Revit session for an add-in assembly.
//
// Usage:
//   mono RevitHost.exe <add-in.dll> [--model <model.xml>] [--press <button text>]
//                      [--select <id>[,<id>...]] [--pick <id>[,<id>...]] [--pick-point <x,y,z>] [--pick-esc]
//                      [--save <out.xml> | --no-save]
//
//   <add-in.dll>         the add-in: every IExternalApplication in it is started (OnStartup) and the
//                        ribbon it built is printed (tabs, panels, buttons, pulldown items, command classes),
//                        then the dock menus of its IDocableMenuCreator classes.
//   --model <file>       opens the model (ModelXml format, see stubs/RevitAPI/DB/ModelXml.cs) as the
//                        active document.
//   --press <text>       presses the ribbon or dock menu button with that text (exact, else ignoring
//                        case): creates its command class from its assembly file, as Revit does, and runs
//                        IExternalCommand.Execute; prints the Result, the message and the elements handed back.
//                        Changes are rolled back unless the Result is Succeeded.
//   --select <ids>       the elements selected before the button is pressed.
//   --pick <ids>         queues the user's next click: one id for PickObject, several ids for
//                        PickObjects / PickElementsByRectangle.
//   --pick-point <x,y,z> queues a clicked point (feet) for PickPoint.
//   --pick-esc           queues Esc. When the queue is empty a pick is cancelled as with Esc
//                        (Autodesk.Revit.Exceptions.OperationCanceledException).
//   --save <file>        where the model is saved after the pressed command (default: <model>.saved.xml);
//   --no-save            does not save it.
//
// TaskDialog.Show prints the dialog and returns at once; a modal dialog that nobody answers (a message
// box, a form) is printed and closed. At the end OnShutdown is called.
// Exit code: 0 done, 1 the pressed command did not succeed, 2 bad arguments or load failure,
// 3 no such button, or the button cannot be pressed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private class Options
        {
            public string AddIn;
            public string Model;
            public string Press;
            public string SavePath;
            public bool NoSave;
            public List<ElementId> Selected = new List<ElementId>();
            public List<object> Picks = new List<object>();
        }

        private class Pressable
        {
            public string Where;
            public string Text;
            public string AssemblyPath;
            public string ClassName;
            public bool Enabled = true;
        }

        private static int Main(string[] args)
        {
            Options options;
            try
            {
                options = Parse(args);
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("Usage: RevitHost.exe <add-in.dll> [--model <model.xml>] [--press <button text>] [--select <ids>] "
                    + "[--pick <ids>] [--pick-point <x,y,z>] [--pick-esc] [--save <out.xml> | --no-save]");
                return 2;
            }

            string addInPath = Path.GetFullPath(options.AddIn);
            string addInFolder = Path.GetDirectoryName(addInPath);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => ResolveBeside(addInFolder, e.Name);

            Assembly addIn;
            try
            {
                addIn = Assembly.LoadFrom(addInPath);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Cannot load the add-in " + addInPath + ": " + ex.Message);
                return 2;
            }
            Console.WriteLine("Add-in: " + addIn.GetName().Name + " (" + addInPath + ")");

            var application = new Application();
            var uiControlledApplication = new UIControlledApplication(new ControlledApplication());
            List<IExternalApplication> started = UnansweredDialogs.Run(() => StartApplications(addIn, uiControlledApplication));
            PrintRibbon(uiControlledApplication);

            Document document = null;
            if (options.Model != null)
            {
                try
                {
                    document = ModelXml.Load(options.Model, application);
                }
                catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException || ex is InvalidDataException || ex is UnauthorizedAccessException)
                {
                    Console.Error.WriteLine("Cannot open the model: " + ex.Message);
                    return 2;
                }
                application.Activate(document);
                Console.WriteLine("Model: {0} ({1} elements), active view: {2}", document.Title, document.AllElements.Count(),
                    document.ActiveView != null ? document.ActiveView.Name : "none");
            }
            else
            {
                Console.WriteLine("Model: none (no document is open)");
            }

            var uiApplication = new UIApplication(application);
            List<Pressable> buttons = RibbonButtons(uiControlledApplication);
            buttons.AddRange(DockMenuButtons(addIn, uiApplication));

            int exitCode = 0;
            if (options.Press != null)
                exitCode = UnansweredDialogs.Run(() => Press(options, buttons, uiApplication, document));

            // Revit leaves the document unsaved after a command. This host writes the model to an
            // XML file after every press, whatever the Result, unless --no-save is given. After a
            // failed command the file holds the rolled-back model.
            if (document != null && options.Press != null && !options.NoSave)
            {
                string savePath = options.SavePath ?? Path.ChangeExtension(options.Model, null) + ".saved.xml";
                ModelXml.Save(document, savePath);
                Console.WriteLine("Saved the model to " + savePath);
            }

            foreach (IExternalApplication app in started)
            {
                try
                {
                    Console.WriteLine("OnShutdown {0}: {1}", app.GetType().FullName, app.OnShutdown(uiControlledApplication));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OnShutdown {0} threw {1}", app.GetType().FullName, Describe(ex));
                }
            }
            return exitCode;
        }

        private static Options Parse(string[] args)
        {
            var options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                Func<string> value = () =>
                {
                    if (i + 1 >= args.Length) throw new ArgumentException(arg + " needs a value.");
                    return args[++i];
                };
                switch (arg)
                {
                    case "--model": options.Model = value(); break;
                    case "--press": options.Press = value(); break;
                    case "--select": options.Selected.AddRange(ParseIds(value())); break;
                    case "--pick": options.Picks.Add(ParseIds(value()).ToArray()); break;
                    case "--pick-point": options.Picks.Add(ParsePoint(value())); break;
                    case "--pick-esc": options.Picks.Add(null); break;
                    case "--save": options.SavePath = value(); break;
                    case "--no-save": options.NoSave = true; break;
                    default:
                        if (arg.StartsWith("--", StringComparison.Ordinal) || options.AddIn != null)
                            throw new ArgumentException("Unknown argument: " + arg);
                        options.AddIn = arg;
                        break;
                }
            }
            if (options.AddIn == null) throw new ArgumentException("The add-in assembly is missing.");
            if (options.Press != null && options.Model == null) throw new ArgumentException("--press needs --model: commands run on an open document.");
            return options;
        }

        private static List<ElementId> ParseIds(string text)
        {
            var ids = new List<ElementId>();
            foreach (string part in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                    throw new ArgumentException("Element ids are integers separated by commas: " + text);
                ids.Add(new ElementId(id));
            }
            if (ids.Count == 0) throw new ArgumentException("No element id in: " + text);
            return ids;
        }

        private static XYZ ParsePoint(string text)
        {
            string[] parts = text.Split(',');
            var v = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
                    throw new ArgumentException("A point is x,y,z in feet: " + text);
            if (v.Length != 3) throw new ArgumentException("A point is x,y,z in feet: " + text);
            return new XYZ(v[0], v[1], v[2]);
        }

        private static Assembly ResolveBeside(string folder, string fullName)
        {
            string name = new AssemblyName(fullName).Name;
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null) return loaded;
            string path = Path.Combine(folder, name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes().Where(Loads);
            }
            catch (ReflectionTypeLoadException ex)
            {
                Console.WriteLine("Note: {0} of the add-in's types cannot be loaded ({1})", ex.Types.Count(t => t == null),
                    ex.LoaderExceptions.Select(e => e.Message).FirstOrDefault());
                return ex.Types.Where(t => t != null && Loads(t));
            }
        }

        /// <summary>
        /// False for a type whose fields name a type that cannot be loaded here (WPF's, under Mono).
        /// </summary>
        private static bool Loads(Type type)
        {
            try
            {
                return typeof(object).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static List<IExternalApplication> StartApplications(Assembly addIn, UIControlledApplication uiControlledApplication)
        {
            var started = new List<IExternalApplication>();
            // Revit starts only the application classes that an .addin manifest names; this host
            // starts every concrete class in the add-in that implements IExternalApplication, and
            // keeps for OnShutdown only those whose OnStartup returns Succeeded.
            List<Type> types = LoadableTypes(addIn)
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IExternalApplication).IsAssignableFrom(t))
                .ToList();
            if (types.Count == 0)
            {
                Console.WriteLine("No IExternalApplication in the add-in: nothing is started, the ribbon stays empty.");
                return started;
            }
            foreach (Type type in types)
            {
                try
                {
                    var app = (IExternalApplication)Activator.CreateInstance(type);
                    Result result = app.OnStartup(uiControlledApplication);
                    Console.WriteLine("OnStartup {0}: {1}", type.FullName, result);
                    if (result == Result.Succeeded) started.Add(app);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OnStartup {0} threw {1}", type.FullName, Describe(ex));
                }
            }
            return started;
        }

        private static void PrintRibbon(UIControlledApplication uiControlledApplication)
        {
            Console.WriteLine("Ribbon:");
            bool any = false;
            foreach (KeyValuePair<string, List<RibbonPanel>> tab in uiControlledApplication.RibbonTabs)
            {
                if (tab.Value.Count == 0) continue;
                any = true;
                Console.WriteLine("  Tab \"{0}\"", tab.Key);
                foreach (RibbonPanel panel in tab.Value)
                {
                    Console.WriteLine("    Panel \"{0}\"{1}", panel.Name, panel.Title != panel.Name ? " title \"" + panel.Title + "\"" : "");
                    foreach (RibbonItem item in panel.Layout)
                    {
                        if (item == null)
                        {
                            Console.WriteLine("      ----");
                            continue;
                        }
                        Console.WriteLine("      " + DescribeItem(item));
                        if (item is PulldownButton pulldown)
                            foreach (PushButton child in pulldown.Layout)
                                Console.WriteLine("        " + (child == null ? "----" : DescribeItem(child)));
                    }
                }
            }
            if (!any) Console.WriteLine("  (empty)");
        }

        private static string DescribeItem(RibbonItem item)
        {
            string text = string.Format("{0} \"{1}\" name={2}", item.ItemType, item.ItemText, item.Name);
            if (item is PushButton push) text += " class=" + push.ClassName;
            if (item is RibbonButton button)
            {
                if (button.HasImage) text += " [image]";
                if (button.HasLargeImage) text += " [large image]";
            }
            if (item.StackGroup != 0) text += " (stack " + item.StackGroup + ")";
            if (!item.Enabled) text += " (disabled)";
            if (!item.Visible) text += " (hidden)";
            if (!string.IsNullOrEmpty(item.ToolTip)) text += " tooltip=\"" + item.ToolTip + "\"";
            ContextualHelp help = item.GetContextualHelp();
            if (help != null) text += " help=" + help.HelpType + ":" + help.HelpPath;
            return text;
        }

        private static List<Pressable> RibbonButtons(UIControlledApplication uiControlledApplication)
        {
            var buttons = new List<Pressable>();
            foreach (KeyValuePair<string, List<RibbonPanel>> tab in uiControlledApplication.RibbonTabs)
                foreach (RibbonPanel panel in tab.Value)
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        string where = tab.Key + " > " + panel.Name;
                        if (item is PushButton push)
                            buttons.Add(new Pressable { Where = where, Text = push.ItemText, AssemblyPath = push.AssemblyName, ClassName = push.ClassName, Enabled = push.Enabled && panel.Enabled });
                        if (item is PulldownButton pulldown)
                            foreach (PushButton child in pulldown.GetItems())
                                buttons.Add(new Pressable { Where = where + " > " + pulldown.ItemText, Text = child.ItemText, AssemblyPath = child.AssemblyName, ClassName = child.ClassName, Enabled = child.Enabled && pulldown.Enabled && panel.Enabled });
                    }
            return buttons;
        }

        private static List<Pressable> DockMenuButtons(Assembly addIn, UIApplication uiApplication)
        {
            var buttons = new List<Pressable>();
            foreach (Type type in LoadableTypes(addIn).Where(t => t.IsClass && !t.IsAbstract && typeof(IDocableMenuCreator).IsAssignableFrom(t)))
            {
                DocableMenu menu;
                try
                {
                    menu = ((IDocableMenuCreator)Activator.CreateInstance(type)).CreateDocableAplicationMenus(uiApplication);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Dock menu {0} threw {1}", type.FullName, Describe(ex));
                    continue;
                }
                Console.WriteLine("Dock menu ({0}):", type.FullName);
                foreach (DocableMenuGroup group in menu.MenuGroups)
                {
                    Console.WriteLine("  Group \"{0}\"", group.Definition.Text);
                    foreach (DockableMenuItem item in group.MenuItems)
                    {
                        Console.WriteLine("    Item \"{0}\" name={1} class={2}{3}", item.Text, item.Id, item.ClassName, item.Image != null ? " [image]" : "");
                        buttons.Add(new Pressable { Where = "dock menu > " + group.Definition.Text, Text = item.Text, AssemblyPath = item.AssemblyPath, ClassName = item.ClassName });
                    }
                }
            }
            return buttons;
        }

        private static int Press(Options options, List<Pressable> buttons, UIApplication uiApplication, Document document)
        {
            List<Pressable> found = buttons.Where(b => b.Text == options.Press).ToList();
            if (found.Count == 0) found = buttons.Where(b => string.Equals(b.Text, options.Press, StringComparison.OrdinalIgnoreCase)).ToList();
            found = found.GroupBy(b => b.AssemblyPath + "|" + b.ClassName).Select(g => g.First()).ToList();
            if (found.Count != 1)
            {
                Console.WriteLine(found.Count == 0 ? "No button \"{0}\". Buttons:" : "Several buttons \"{0}\" run different commands:", options.Press);
                foreach (Pressable b in found.Count == 0 ? buttons : found)
                    Console.WriteLine("  \"{0}\" ({1})", b.Text, b.Where);
                return 3;
            }
            Pressable button = found[0];
            Console.WriteLine("Press \"{0}\" ({1}) -> {2}", button.Text, button.Where, button.ClassName);
            if (!button.Enabled)
            {
                Console.WriteLine("The button is disabled.");
                return 3;
            }

            Type type;
            try
            {
                type = Assembly.LoadFrom(button.AssemblyPath).GetType(button.ClassName, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine("External Tool Failure: cannot load {0}: {1}", button.AssemblyPath, ex.Message);
                return 3;
            }
            if (type == null || !typeof(IExternalCommand).IsAssignableFrom(type) || type.IsAbstract)
            {
                Console.WriteLine("External Tool Failure: {0} is not an IExternalCommand class of {1}.", button.ClassName, button.AssemblyPath);
                return 3;
            }
            var transaction = type.GetCustomAttribute<TransactionAttribute>();
            if (transaction == null)
            {
                Console.WriteLine("External Tool Failure: {0} has no Autodesk.Revit.Attributes.TransactionAttribute.", button.ClassName);
                return 3;
            }

            var uiDocument = uiApplication.ActiveUIDocument;
            if (options.Selected.Count > 0) uiDocument.Selection.SetElementIds(options.Selected);
            Autodesk.Revit.UI.Selection.Selection.Picks.Clear();
            foreach (object pick in options.Picks) Autodesk.Revit.UI.Selection.Selection.Picks.Enqueue(pick);

            string message = string.Empty;
            var elements = new ElementSet();
            Result result = Run(type, transaction.Mode, uiApplication, document, ref message, elements);

            Console.WriteLine("Result: " + result);
            if (!string.IsNullOrEmpty(message)) Console.WriteLine("Message: " + message);
            // Revit highlights the returned elements only when the command fails or is cancelled;
            // here they are printed whatever the Result.
            if (!elements.IsEmpty)
                Console.WriteLine("Elements: " + string.Join(", ", elements.Cast<Element>().Select(e => e.Id.ToString())));
            if (Autodesk.Revit.UI.Selection.Selection.Picks.Count > 0)
                Console.WriteLine("Unused picks: " + Autodesk.Revit.UI.Selection.Selection.Picks.Count);
            // Revit raises Idling again and again while it waits for the user. Here it is raised
            // just once, after the command and its transactions have ended.
            uiApplication.RaiseIdling();
            return result == Result.Succeeded ? 0 : 1;
        }

        private static Result Run(Type type, TransactionMode mode, UIApplication uiApplication, Document document, ref string message, ElementSet elements)
        {
            var group = new TransactionGroup(document, type.Name);
            Transaction automatic = null;
            group.Start();
            if (mode == TransactionMode.Automatic)
            {
                automatic = new Transaction(document, type.Name);
                automatic.Start();
            }
            if (mode == TransactionMode.ReadOnly) document.IsReadOnly = true;

            Result result;
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(type);
                result = command.Execute(new ExternalCommandData(uiApplication), ref message, elements);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                result = Result.Cancelled;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.WriteLine("External Command Failure: {0}", Describe(inner));
                result = Result.Failed;
            }
            finally
            {
                document.IsReadOnly = false;
            }

            Transaction open = document.ActiveTransaction;
            if (open != null && !ReferenceEquals(open, automatic))
            {
                Console.WriteLine("The command left the transaction \"{0}\" open: it is rolled back.", open.GetName());
                open.RollBack();
            }
            if (automatic != null && automatic.GetStatus() == TransactionStatus.Started)
            {
                if (result == Result.Succeeded) automatic.Commit();
                else automatic.RollBack();
            }
            if (result == Result.Succeeded)
            {
                group.Assimilate();
            }
            else
            {
                group.RollBack();
                Console.WriteLine("Any changes of the command are rolled back.");
            }
            return result;
        }

        private static string Describe(Exception ex)
        {
            string frame = (ex.StackTrace ?? string.Empty).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            return ex.GetType().FullName + ": " + ex.Message + (frame != null ? " (" + frame + ")" : "");
        }
    }
}
