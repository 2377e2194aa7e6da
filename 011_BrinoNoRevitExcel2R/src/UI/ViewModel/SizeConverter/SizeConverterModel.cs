/*
 * Converts a text size typed by the user between points, millimetres and inches for placing Excel
 * text in Revit. Three flags pick the source unit, and the first true one, in the order points,
 * mm, inches, is used by both validation and conversion. Validation runs when WPF queries the
 * IDataErrorInfo indexer for Input: it parses the text with the matching Check method, stores any
 * error and refreshes ConvertCommand, which is enabled only while no error is stored. Executing
 * the command recomputes the two outputs through FontSizeConvertor and TextSizeUtils, sets labels
 * naming the unit of each output, and fills ConversionResult when the size Revit applies differs
 * from the input.
 */
using System;
using System.Linq;
using System.Text;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.WPFStyles.Base;
using System.ComponentModel;
using Autodesk.Revit.DB;
using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;
using Ac.Mui;
using System.Windows.Controls;
namespace BrinoNo.Revit.Excel2R.UI.ViewModel.SizeConverter
{
    public class SizeConverterModel:ViewModelBaseWithUIValidation,IDataErrorInfo
    {
        #region main fields

        public DocumentContainer DocH { get;set; }
        /// <summary>
        /// The default source unit. It matches the default labels below.
        /// </summary>
        private bool _fromPointsInMs = true;
        public bool FromPointsInMs { 
            get => _fromPointsInMs;
            set => SetProperty(ref _fromPointsInMs, value);
        }
        private bool _fromMMinRevit = false;
        public bool FromMMinRevit
        {
            get => _fromMMinRevit;
            set => SetProperty(ref _fromMMinRevit, value);
        }
        private bool _fromInchesInRevit = false;
        public bool FromInchesInRevit
        {
            get => _fromInchesInRevit;
            set => SetProperty(ref _fromInchesInRevit, value);
        }
        private string _input="";
        public string Input
        {
            get => _input;
            set => SetProperty(ref _input, value);
        }
        private string _outputMM = "";
        public string OutputMM
        {
            get => _outputMM;
            set => SetProperty(ref _outputMM, value);
        }
        private string _outputInch = "";
        public string OutputInch
        {
            get => _outputInch;
            set => SetProperty(ref _outputInch, value);
        }
        private string _labelMM = Localization.GetString("label_mmInRevit");
        public string LabelMM
        {
            get => _labelMM;
            set => SetProperty(ref _labelMM, value);
        }
        private string _labelInch = Localization.GetString("label_InInRevit");
        public string LabelInch
        {
            get => _labelInch;
            set => SetProperty(ref _labelInch, value);
        }
        private string _conversionResult = "";
        public string ConversionResult
        {
            get => _conversionResult;
            set => SetProperty(ref _conversionResult, value);
        }
        #endregion
        #region constructor
        public SizeConverterModel(DocumentContainer docH)
        {
            // A null container is rejected with NullReferenceException rather than
            // ArgumentNullException.
            if (docH == null)
                throw new NullReferenceException();
            DocH = docH;
            Initialize();
        }
        #endregion
        #region commands
        public RelayCommand ConvertCommand { get; private set; }

        #endregion
        #region methods
        private void Initialize()
        {
            ConvertCommand = new RelayCommand(ExecuteConvertCommand,CanExecuteConvertCommand);
        }
        /// <summary>
        /// Blank input stores no error, so the command is enabled then, but executing it changes
        /// nothing except clearing ConversionResult.
        /// </summary>
        private bool CanExecuteConvertCommand(object obj)
        {
            return !_uiErrors.Any();
        }
        private void ExecuteConvertCommand(object obj)
        {
            // Cleared on every run, so the note only reflects the latest conversion.
            ConversionResult = "";
            if (!string.IsNullOrWhiteSpace(_input))
            {
                if (_fromPointsInMs)
                {
                    ConvertFromPointsInMS();
                }
                else if (_fromMMinRevit)
                {
                    ConvertFromMM();
                }
                else if (_fromInchesInRevit)
                {
                    ConvertFromInch();
                }
            }
        }
        private void ConvertFromPointsInMS()
        {
            LabelMM = Localization.GetString("label_mmInRevit");
            LabelInch = Localization.GetString("label_InInRevit");
            var pt = 0.0;
            // The error string is ignored here. When parsing fails the out value stays 0, and
            // outputs are computed for 0.
            var err = CheckInputPoints(_input, ref pt);
            var mmValue = FontSizeConvertor.PointsToMM(pt);
            var inchValue = TextSizeUtils.MakeSizeImperial(mmValue);
            // The millimetre output is rounded to one decimal. The inch output is shown as
            // MakeSizeImperial returns it.
            OutputMM = string.Format(Localization.GetString("stringMM"), Math.Round(mmValue, 1));
            OutputInch = string.Format(Localization.GetString("stringInches"), inchValue);
        }
        private void ConvertFromMM()
        {
            LabelMM = Localization.GetString("label_PtInExcel");
            LabelInch = Localization.GetString("label_InInRevit");
            var mm = 0.0;
            var err = CheckInputMM(_input, ref mm);
            var pointSizeValue = FontSizeConvertor.MMToPoints(mm);
            // The millimetre value goes to points and back. If the result differs by any amount
            // from the input under exact double comparison, ConversionResult reports the size
            // Revit will actually apply.
            double revitAppliedSize = FontSizeConvertor.PointsToMM(pointSizeValue);
            if (revitAppliedSize != mm)
            {
                ConversionResult = string.Format(Localization.GetString("labelInfoConverterMM"), revitAppliedSize);
            }
            // Inches are derived from the round-tripped millimetres, not from the raw input.
            var inchSizeValue = TextSizeUtils.MakeSizeImperial(revitAppliedSize);
            OutputMM = string.Format(Localization.GetString("stringPt"), Math.Round(pointSizeValue, 1));
            OutputInch = string.Format(Localization.GetString("stringInches"), inchSizeValue);
        }
       
       

        private void ConvertFromInch()
        {
            LabelMM = Localization.GetString("label_PtInExcel");
            LabelInch = Localization.GetString("label_mmInRevit");
            var inch = 0.0;
            var err = CheckInputInches(_input, ref inch);
            // The value from InchToPoints is passed to PointsToMM, and the result divided by 25.4
            // gives inches again. The two are compared after rounding to three decimals, so a
            // round trip off by less than 0.0005 inch adds no note.
            var mmValue = FontSizeConvertor.InchToPoints(inch);
            var pointSizeValueRevit = FontSizeConvertor.PointsToMM(mmValue);
            var pointSizeRevit = pointSizeValueRevit / 25.4;
            if (Math.Round(pointSizeRevit,3) != Math.Round(inch, 3))
            {
                ConversionResult = string.Format(Localization.GetString("labelInfoConverterInches"), TextSizeUtils.MakeSizeImperial(pointSizeValueRevit));
            }
            // In this mode OutputMM holds points and OutputInch holds millimetres, matching the
            // labels set above.
            OutputMM = string.Format(Localization.GetString("stringPt"), Math.Round(mmValue, 1));
            OutputInch = string.Format(Localization.GetString("stringMM"), pointSizeValueRevit);
        }

        #endregion
        #region indata validation
        public string Error => string.Empty;
        public string this[string columnName]
        {
            get
            {
                // Only Input triggers validation. Any other column returns its stored message or
                // an empty string.
                switch (columnName)
                {
                    
                    case "Input":
                        {
                            CollectErrors();
                            break;
                        }
                   
                }
                return _uiErrors.ContainsKey(columnName) ? _uiErrors[columnName] : string.Empty;
            }
        }
        void CollectErrors()
        {
            // Clearing first means corrected input drops its old error. Blank input ends with no
            // error.
            RemoveUIValidationError("Input");
            string err = "";
            if (!string.IsNullOrWhiteSpace(_input))
            {
                if (_fromPointsInMs)
                {
                    var pt = 0.0;
                    err = CheckInputPoints(_input, ref pt);
                }

                else if(_fromMMinRevit)
                {
                    var mm = 0.0;
                    err = CheckInputMM(_input, ref mm);
                }
                else if (_fromInchesInRevit)
                {
                    var inch = 0.0;
                    err = CheckInputInches(_input, ref inch);
                }
            }
            if (!string.IsNullOrWhiteSpace(err))
            {
                AddUIValidationError("Input", err);
            }
            // The stored error set may have changed, so ConvertCommand re-checks whether it can
            // run.
            ConvertCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Accepts a plain number or one followed by a lowercase "pt" suffix, parsed with
        /// double.TryParse in the current culture. Example: "12.5pt" loses two characters and
        /// parses as 12.5. If that fails, three characters are dropped and parsing is retried. It
        /// returns an empty string on success and the localized error otherwise, and pt is 0 when
        /// nothing parses.
        /// </summary>
        public string CheckInputPoints(string input, ref double pt)
        {
            var err = Localization.GetString("messageConverterError");
            pt = 0;
            if (double.TryParse(input, out pt))
            {
                err = "";
            }
            else
            {
                if (input.EndsWith("pt"))
                {
                    if (double.TryParse(input.Substring(0, input.Length - 2), out pt))
                    {
                        err = "";
                    }
                    else if(input.Length > 2 && double.TryParse(input.Substring(0, input.Length - 3), out pt))
                    {
                        err = "";
                    }
                }
            }
            return err;
        }
        /// <summary>
        /// The same rules as for points, with a suffix of "mm" or "MM".
        /// </summary>
        public string CheckInputMM(string input, ref double mm)
        {
            var err = Localization.GetString("messageConverterErrorMM");
            mm = 0;
            if (double.TryParse(input, out mm))
            {
                err = "";
            }
            else
            {
                if (input.EndsWith("mm") || input.EndsWith("MM"))
                {
                   if (double.TryParse(input.Substring(0, input.Length - 2), out mm))
                    {
                        err = "";
                    }
                    else if (input.Length > 2 && double.TryParse(input.Substring(0, input.Length - 3), out mm))
                    {
                        err = "";
                    }
                }
            }
            return err;
        }
        public string CheckInputInches(string input, ref double inch)
        {
           
                var err = Localization.GetString("messageConverterErrorInches");
            inch = 0;

            // Fraction form: "1/8" or "1/8\"" gives 0.125. Only the first two parts of the split
            // are read. A zero divisor gives an infinite or NaN result with no error.
            if (input.Contains("/"))
            {
                if (input.EndsWith("\""))
                {
                    var inputNew = input.Substring(0, input.Length - 1);
                    var arr = inputNew.Split('/');
                    var height = 0.0;
                    var divider = 0.0;
                    if (double.TryParse(arr[0], out height) && double.TryParse(arr[1], out divider))
                    {
                        inch = height / divider;
                        err = "";
                    }
                }
                else
                {
                    var arr = input.Split('/');
                    var height = 0.0;
                    var divider = 0.0;
                    if (double.TryParse(arr[0], out height) && double.TryParse(arr[1], out divider))
                    {
                        inch = height / divider;
                        err = "";
                    }
                }
              
                return err;
            }
            else
            {
                // Without a slash, a plain number or a number followed by an inch mark is
                // accepted. If dropping the mark does not parse, one more character is dropped and
                // parsing is retried.
                if (double.TryParse(input, out inch))
                {
                    err = "";
                }
                else
                {
                    if (input.EndsWith("\""))
                    {
                        if (double.TryParse(input.Substring(0, input.Length - 1), out inch))
                        {
                            err = "";
                        }
                        else if (input.Length > 1 && double.TryParse(input.Substring(0, input.Length - 2), out inch))
                        {
                            err = "";
                        }
                    }
                }
                return err;
            }
        }
        #endregion
    }
}
