/*
 * Marks a single element under one sort-mark configuration and records the number it received.
 * Init builds a DataTable with columns for the element, every parameter the configuration groups
 * by or uses in the mark, and a computed group key. MarkElement reads the element's values into a
 * new row and lets the numbering provider assign the next number for that row's group. It then
 * builds the mark text and writes it to the element, and stores the number with the configuration
 * GUIDs in the element's schema. Rows accumulate in the table for the marker's lifetime.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.ElementUtils.PersistanceUtils;
    using Autodesk.Revit.UI;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers;
    using System.Data;
    using BrinoNo.Common.Filtering.Interfaces;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
    using System.Linq;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
    using System;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
    using BrinoNo.CommonControls.UI.DialogService;
    using BrinoNo.Utilities;
    using Ac.Mui;

    public class OneByOneMarker
    {
        DocumentContainer _docH;
        IMessageDialogService _messageDialogService;
        IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        SMConfigRepository _smConfigRepository;
        SMConfig _config;
        SMOneByOneLastConfigNumber _lastConfigNumber;
        DataTable _table;
        SMParameters _sortMarkParams;
        ISMNumberProvider _elementNumberFiller;
        IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        /// <summary>
        /// Set once the user answers YesToAll, after which elements marked under another
        /// configuration are remarked without asking.
        /// </summary>
        bool _remark = false;

        public OneByOneMarker(DocumentContainer docH, IMessageDialogService messageDialogService,
            IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider, SMConfig config,
            SMOneByOneLastConfigNumber lastConfigNumber, ISMNumberProvider elementNumberFiller,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _messageDialogService = messageDialogService;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _config = config;
            _lastConfigNumber = lastConfigNumber;
            _elementNumberFiller = elementNumberFiller;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            Init();
        }

        private void Init()
        {
            // Parameters are added without duplicates, so a parameter used both for grouping and
            // in the mark gets a single column.
            _sortMarkParams = new SMParameters();
            _sortMarkParams.AddRangeIfNotContains(_config.ParamsGroupBy);
            foreach (var p in _config.Mark)
            {
                _sortMarkParams.AddIfNotContains(p.Parameter);
            }
            _sortMarkParams.AddIfNotContains(_config.PredefinedParameters.ParameterSortMarkNumber);
            _sortMarkParams.AddIfNotContains(_config.PredefinedParameters.ParameterSortMark);
            _table = new DataTable();
            _table.Columns.Add("Element", typeof(Element));
            foreach (var p in _sortMarkParams)
            {
                _table.Columns.Add(p.ID().Value, p.DisplaySystemType());
            }
            var expr = "";
            foreach (var p in _config.ParamsGroupBy)
            {
                if (!string.IsNullOrEmpty(expr))
                {
                    expr += " + '---' + ";
                }
                // For group-by parameters with IDs A and B the expression becomes
                // ISNULL([A],'NULL') + '---' + ISNULL([B],'NULL'), so a row with A = W1 and B null
                // gets the key W1---NULL.
                expr = expr + "ISNULL([" + p.ID().Value + "],'NULL')";
            }
            // With no group-by parameters the expression is empty, and the column is an ordinary
            // column that nothing fills.
            _table.Columns.Add("SortMarkGroupID", typeof(string), expr);
            _table.Columns.Add("SortMarkNumberID", typeof(string));
        }

        public MessageDialogResult MarkElement(Element e)
        {
            try
            {
                var info = _elementNumberSchemaProvider.Provide().GetInfo(e);
                // Asks only when the element already carries a number record from a different
                // configuration and YesToAll has not been given.
                if (!_remark && info != null && info.ConfigurationGUID != _config.ConfigurationGUID)
                {
                    var distinctConfig = _smConfigsRepositoryProvider.Provide(e.Category)?.Configurations
                        ?.FirstOrDefault(x => x.Item.ConfigurationGUID == info.ConfigurationGUID);
                    // If that other configuration is not in the category's repository, the element
                    // is remarked without a prompt.
                    if (distinctConfig != null)
                    {
                        var msgRes = _messageDialogService.ShowYesAppyToAllNoDialog(BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetActiveFunction(),
                            string.Format(Localization.GetString("messageWasMarkedUsingAnotherConfigurationDoYouWantToRemark"),
                            distinctConfig.Item.ConfigurationName, _config.ConfigurationName));
                        // Any answer other than No goes on to remark; No becomes Ignore, so the
                        // caller skips this element and keeps picking.
                        if (msgRes == MessageDialogResult.No)
                        {
                            return MessageDialogResult.Ignore;
                        }
                        else if (msgRes == MessageDialogResult.YesToAll)
                        {
                            _remark = true;
                        }
                    }
                }
                var reader = new SMParameterReader(new List<Element>() { e });
                var r = _table.NewRow();
                r["Element"] = e;
                foreach (var p in _sortMarkParams)
                {
                    var value2 = reader.GetParameterValueAsDBValue(e, p, _config, _docH.LinkedDocuments, false);
                    r[p.ID().Value] = value2;
                }
                _table.Rows.Add(r);
                // The row is read back from the table after it is added, so the filler works on
                // the attached row with its computed SortMarkGroupID.
                r = _table.Rows[_table.Rows.Count - 1];
                // Increments the counter for this row's group and writes the number into the
                // sort-mark number column.
                r = _elementNumberFiller.Provide(r);
                var m = SMNumbering.BuildMark(_config.Mark, r);
                r[_config.PredefinedParameters.ParameterSortMark.ID().Value] = m;
                var ee = (Element)r["Element"];
                // Only the sort-mark parameter is written to the element; the number stays in the
                // row and in the schema record saved below.
                SMParameterWriter.SetParameterValueFromDBValue(ee, _config.PredefinedParameters.ParameterSortMark, r[_config.PredefinedParameters.ParameterSortMark.ID().Value]);
                _docH.RegenerateDocument();
                // The result column is the sort-mark number parameter's column, which the filler
                // fills with an int.
                var number = (int)r[_elementNumberFiller.ResultColumn];
                // The view-model provider later filters marked elements by this record's
                // configuration GUID and sorts them by its AssignedNumber.
                _elementNumberSchemaProvider.Provide().SaveInfo(ee, new SMOneByOneElementNumber()
                {
                    AssignedNumber = number,
                    ConfigurationGUID = _config.ConfigurationGUID,
                    LastConfigNumberGUID = _lastConfigNumber.LastConfigNumberGUID
                });
                return MessageDialogResult.Yes;
            }
            catch (Exception)
            {
            }
            // Cancel on any exception, which ends the picking loop in OneByOneElementMarker.
            return MessageDialogResult.Cancel;
        }
    }
}
