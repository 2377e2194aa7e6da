// Stand-in for Revit's Autodesk.Revit.UI.RibbonPanel: a panel on a ribbon tab holding buttons, stacks and separators.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _layout = new List<RibbonItem>();
        private readonly HashSet<string> _names = new HashSet<string>(StringComparer.Ordinal);
        private int _stacks;

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
            Title = name;
        }

        public string Name { get; }

        public string Title { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = Create(itemData);
            _layout.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStack(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStack(item1, item2, item3);

        public void AddSeparator() { _layout.Add(null); }

        public IList<RibbonItem> GetItems() => _layout.Where(i => i != null).ToList();

        internal string TabName { get; }

        internal IList<RibbonItem> Layout => _layout.AsReadOnly();

        internal void ClaimName(string name)
        {
            if (!_names.Add(name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name '" + name + "' is already used by another item of the panel '" + Name + "'.", nameof(name));
        }

        private IList<RibbonItem> AddStack(params RibbonItemData[] items)
        {
            if (items.Any(i => i == null)) throw new ArgumentNullException(nameof(items));
            int stack = ++_stacks;
            var created = new List<RibbonItem>();
            foreach (RibbonItemData data in items)
            {
                RibbonItem item = Create(data);
                item.StackGroup = stack;
                created.Add(item);
            }
            _layout.AddRange(created);
            return created;
        }

        private RibbonItem Create(RibbonItemData itemData)
        {
            if (itemData == null) throw new ArgumentNullException(nameof(itemData));
            RibbonItem item;
            // Only split, pulldown and push button data are accepted here, while Revit's AddItem
            // also takes radio button groups, combo boxes and text boxes.
            if (itemData is SplitButtonData split) item = new SplitButton(split, this);
            else if (itemData is PulldownButtonData pulldown) item = new PulldownButton(pulldown, this);
            else if (itemData is PushButtonData push) item = new PushButton(push, this);
            else throw new Autodesk.Revit.Exceptions.ArgumentException("This kind of item cannot be added to a panel.", nameof(itemData));
            ClaimName(itemData.Name);
            return item;
        }
    }
}
