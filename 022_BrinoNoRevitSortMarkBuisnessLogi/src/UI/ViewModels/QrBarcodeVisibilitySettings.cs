/*
 * Bindable set of ten Visibility flags that implements IVisibilitySettings, one flag per option
 * such as split-by, letters, units, prefix, suffix and line break. Every flag starts as Visible,
 * so a bound view shows all options until some are changed. Each setter passes its backing field
 * by reference to SetProperty from BindableBase.
 */
using System.Windows;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Revit.WPFStyles.Interfaces;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.ViewModels
{
    public class QrBarcodeVisibilitySettings : BindableBase, IVisibilitySettings
	{
        /// <summary>
        /// Visibility.Hidden keeps the control's layout space, while Collapsed removes it, so the
        /// chosen value affects how the remaining options are laid out.
        /// </summary>
        private Visibility _splitByVisible = Visibility.Visible;
        public Visibility SplitByVisible
        {
            get => _splitByVisible;
            set => SetProperty(ref _splitByVisible, value);
        }

        private Visibility _takeMemberVisible = Visibility.Visible;
        public Visibility TakeMemberVisible
        {
            get => _takeMemberVisible;
            set => SetProperty(ref _takeMemberVisible, value);
        }

        private Visibility _takeSymbolsVisible = Visibility.Visible;
        public Visibility TakeSymbolsVisible
        {
            get => _takeSymbolsVisible;
            set => SetProperty(ref _takeSymbolsVisible, value);
        }

        /// <summary>
        /// The remove-symbols and take-symbols flags are independent, so setting one leaves the
        /// other unchanged.
        /// </summary>
        private Visibility _removeSymbolsVisible = Visibility.Visible;
        public Visibility RemoveSymbolsVisible
        {
            get => _removeSymbolsVisible;
            set => SetProperty(ref _removeSymbolsVisible, value);
        }

        private Visibility _lettersVisible = Visibility.Visible;
        public Visibility LettersVisible
        {
            get => _lettersVisible;
            set => SetProperty(ref _lettersVisible, value);
        }

        private Visibility _startNrVisible = Visibility.Visible;
        public Visibility StartNrVisible
        {
            get => _startNrVisible;
            set => SetProperty(ref _startNrVisible, value);
        }

        /// <summary>
        /// Assign through the property, not the field, because a direct field write skips the
        /// SetProperty call.
        /// </summary>
        private Visibility _unitsVisible = Visibility.Visible;
        public Visibility UnitsVisible
        {
            get => _unitsVisible;
            set => SetProperty(ref _unitsVisible, value);
        }

        private Visibility _prefixVisible = Visibility.Visible;
        public Visibility PrefixVisible
        {
            get => _prefixVisible;
            set => SetProperty(ref _prefixVisible, value);
        }

        private Visibility _suffixVisible = Visibility.Visible;
        public Visibility SuffixVisible
        {
            get => _suffixVisible;
            set => SetProperty(ref _suffixVisible, value);
        }

        /// <summary>
        /// This is the last of the ten flags. A new option needs its own field with a Visible
        /// default and a property using the same SetProperty pattern.
        /// </summary>
        private Visibility _lineBreakVisible = Visibility.Visible;
        public Visibility LineBreakVisible
        {
            get => _lineBreakVisible;
            set => SetProperty(ref _lineBreakVisible, value);
        }
	}
}
