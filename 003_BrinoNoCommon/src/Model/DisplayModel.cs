using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Common.Model
{
    /// <summary>
    /// An item shown in a list by its name and found by its id.
    /// </summary>
    public class DisplayModel : BindableBase
    {
        private string _id;
        private string _name;

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            _id = id;
            _name = name;
        }

        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A display item that carries the object it stands for; ValueChanged marks that the object
    /// was changed through the item.
    /// </summary>
    public class DisplayModel<T> : DisplayModel
    {
        private T _value;
        private bool _valueChanged;

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name, T value) : base(id, name)
        {
            _value = value;
        }

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool ValueChanged
        {
            get => _valueChanged;
            set => SetProperty(ref _valueChanged, value);
        }
    }
}
