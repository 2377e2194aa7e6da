/*
 * Holds framing type-and-level settings for WPF binding: a collection of items, each pairing a
 * type number with a gauge number, plus a set of available types. A new FmTypeAndLevels starts out
 * holding one default item. Of the item values, only FM_Type announces its changes through
 * PropertyChanged.
 */
using BrinoNo.Revit.WPFStyles.ObservableCollections;

using System.ComponentModel;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class FmTypeAndLevels : INotifyPropertyChanged
    {
        public ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> Items 
        {
            get { return items; }
            // Replacing the whole collection raises no PropertyChanged event.
            set { items = value; }
        }

        public AvailableFmTypes AvailableTypes
        {
            get { return availableTypes; }
            set { availableTypes = value; }
        }

        #region Private fields

        private AvailableFmTypes availableTypes = new AvailableFmTypes();

        private ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> items 
            = new ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem>();

        #endregion


        public FmTypeAndLevels()
        {
            // Seeds the list with a default item of gauge 30 and type 33.
            FmTypeAndLevelItem firstFmTypeAndLevelItem = new FmTypeAndLevelItem() { FM_Gauge = 30d, FM_Type = 33d };

            Items.Add(firstFmTypeAndLevelItem);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional invoke skips raising the event when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string name) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }


    public class FmTypeAndLevelItem : INotifyPropertyChanged
    {
        public double FM_Type
        {
            get { return fM_Type; }
            set { fM_Type = value; OnPropertyChanged(nameof(FM_Type)); }
        }

        public double FM_Gauge
        {
            get { return fM_Gauge; }
            // Unlike FM_Type, setting the gauge raises no PropertyChanged, so listeners see gauge
            // edits only when they read the value again.
            set { fM_Gauge = value; }
        }

        #region Private fields

        /// <summary>
        /// Both values stay 0 until set.
        /// </summary>
        private double fM_Type = 0;
        private double fM_Gauge = 0;

        #endregion


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
