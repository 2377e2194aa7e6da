/*
 * Backs a dialog that asks for a new text value, and decides when its OK command may run. OK is
 * allowed only when the value differs from the initial one, is not in the reserved list, and
 * passes the file-name check. The constructor wires a PropertyChanged handler, so every change to
 * Value makes the command re-check. Running OK closes the view with true.
 */
#region Namespaces
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Revit.WPFStyles.Base;
using System;
using System.Linq;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels
{
  public class GetValueViewModel : ViewModelBaseForDetails
  {

    private string _initialValue;
    private string _value;    


    public GetValueViewModel() : this("")
    {

    }

    /// <summary>
    /// Can be set after construction; the new list takes effect at the next change to Value.
    /// </summary>
    public void SetReservedValues(string[] reservedValues)
    { _reservedValues = reservedValues; }

    private string[] _reservedValues = null;

    public GetValueViewModel(string initialValue)
    {
      _initialValue = initialValue;
      Value = _initialValue;

      InitializeCommands();
      InitializeHandlers();
    }


    public string Value
    {
      get { return _value; }
      set
      {
        _value = value;
        OnPropertyChanged("Value");
      }
    }

    public RelayCommand OkCommand { get; private set; }
    private void ExecuteOkCommand(object parameter)
    {
      CloseView(true);
    }
    private bool CanExecuteOkCommand(object parameter)
    {
      // The reserved values are checked first. If no list is set, only the change rule and the
      // file-name rule apply.
      if (_reservedValues != null && _reservedValues.Contains(_value))
      {
        return false;
      }

      // For example, if the initial value is "A" and the user types "A" again, OK stays disabled
      // even though the name is valid.
      return (_initialValue != Value) &&
              FileNameUtils.IsFileNameValid(_value, false);
    }

    private void InitializeCommands()
    {
      OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
    }

    private void InitializeHandlers()
    {
      PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "Value")
        {
          OkCommand.OnCanExecuteChanged();
        }
      };
    }
  }
}
