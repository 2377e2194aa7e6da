/*
 * Pairs a fixed original name with an editable new name and overwrite flag, raising change
 * notifications through the base class so listeners see edits.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class ConfigurationNaming : ObservableObject
    {
        /// <summary>
        /// Chains to the two-argument constructor, leaving NewName null until assigned.
        /// </summary>
        public ConfigurationNaming(string oldName): this(oldName, null)
        {
        }

        public ConfigurationNaming(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        /// <summary>
        /// Set only at construction, so it raises no change notification.
        /// </summary>
        public string OldName { get; private set; }

        private bool? _oldConfigExist;
        private bool _overwriteExisting;
        private string _newName;

        public string NewName
        {
            get => _newName; set
            {
                _newName = value;
                // Notifies on every assignment, even when the value is unchanged.
                OnPropertyChanged(nameof(NewName));
            }
        }

        public bool OverwriteExisting
        {
            get => _overwriteExisting; set
            {
                _overwriteExisting = value;
                OnPropertyChanged(nameof(OverwriteExisting));
            }
        }
    }
}
