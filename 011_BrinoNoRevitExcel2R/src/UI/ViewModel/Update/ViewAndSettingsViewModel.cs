/*
 * Wraps one view and its stored import settings as a row in the update list, exposing its
 * selection, state, type label, source file link, file modification time and insertion time.
 * Setting Selected publishes a selection event on the aggregator supplied by the owning window, so
 * the owner can recompute its select-all flag.
 */
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Providers.Conversions;
using Prism.Events;
using System;
using Autodesk.Revit.DB;
using Ac.Mui;
using BrinoNo.Utilities;
using BrinoNo.Utilities.FileUtils;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.Update;

public class ViewAndSettingsViewModel : BindableBase
{
    private IEventAggregator? _eventAggregator;
    private Models.ViewAndSettings _viewAndSettings;
    private bool _selected = false;
    private ViewState _viewState = ViewState.Ok;

    public IEventAggregator? EventAggregator
    {
        get => _eventAggregator;
        // A plain assignment with no change notice; the owner sets it after it creates the item.
        set
        {
            _eventAggregator = value;
        }
    }

    public bool Selected
    {
        get => _selected;
        set
        {
            // Publishes on every set, even when the value does not change, and publishes nothing
            // while no aggregator is attached.
            SetProperty(ref _selected, value);
            _eventAggregator?.GetEvent<Events.ViewForUpdateSelectionChanged>()?.Publish();
        }
    }

    public ViewState ViewState
    {
        get => _viewState;
        set => SetProperty(ref _viewState, value);
    }

    public ViewAndSettings ViewAndSettings
    {
        get => _viewAndSettings;
        set => SetProperty(ref _viewAndSettings, value);
    }

    public string ViewTypeName
    {
        // Any view type other than Legend is labelled Drafting.
        get => ViewAndSettings.V.ViewType switch
        {
            ViewType.Legend => "Legend",
            _ => "Drafting"
        };
    }

    /// <summary>
    /// Builds the URI by putting file: in front of the stored workbook path.
    /// </summary>
    public Uri SourceUrl => new("file:" + _viewAndSettings.Settings.ExcelFileName);

    public string DateModified
    {
        get
        {
            // The file is checked on every read, so the column follows the file's current state; a
            // missing file shows localized missing text instead of a time.
            if (InputOutputUtilities.FileExists(_viewAndSettings.Settings.ExcelFileName))
            {
                return FileInfoUtils.GetFileLastWriteTime(_viewAndSettings.Settings.ExcelFileName,
                    "yyyy/MM/dd HH:mm:ss");
            }
            else
            {
                return Localization.GetString("columnInfo_FileMissing");
            }
        }
    }

    public string DateInserted =>
        _viewAndSettings.Settings.DateInserted.ToString("yyyy/MM/dd HH:mm:ss");
}
