/*
 * One link in a chain of column factories for ParamInfo parameters. Construct tests CanConstruct
 * and either builds a column or passes the ParamInfo to Next; at the chain's end it returns null.
 * The built template column shows a ComboBox whose items are the values of the given enum type,
 * cached after the first lookup. Selection is bound to the row itself through an enum-mode
 * ParamInfoConverter, whose selection-changed handler writes changes back and fills the cache used
 * by the column's sort path.
 */
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimTreeCore.Converters;
using BrinoNo.BimTreeCore.Manager;
using BrinoNo.Common;
using BrinoNo.Common.ChainedRules.Interfaces;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.Common.ValueConverter;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Data.Factory.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
namespace BrinoNo.BimTreeCore.Factories.ModelPropertiesColumns.ChainedRules
{
    public class ComboBoxChainedRule : IChainedFactory<DataGridColumn, ParamInfo>
    {
        private Type _enumType;
        private Array _enumValues;
        private IValueProvider<ParamInfo, BindingMode> _bindingModeProvider;
        private DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        public Predicate<ParamInfo> CanConstruct
        { get; set; }
        public IChainedFactory<DataGridColumn, ParamInfo> Next { get; set; }
        public ComboBoxChainedRule(DocumentContainer docH, Type enumType,
            IValueProvider<ParamInfo, BindingMode> bindingModeProvider,
            IExecutor<Action> taskExecutor)
        {
            _docH = docH;
            _enumType = enumType;
            _bindingModeProvider = bindingModeProvider;
            _taskExecutor=taskExecutor;
        }

        public DataGridColumn Construct(ParamInfo pI)
        {
            // CanConstruct must be assigned before Construct; a null predicate throws here.
            if (CanConstruct(pI))
                return CreateColumn(pI);
            else return Next?.Construct(pI) ?? null;
        }
        private DataGridColumn CreateColumn(ParamInfo pI)
        {
            // 1. Column and template to perfom bindings
            var c = new DataGridTemplateColumn();
            var dataTemplate = new DataTemplate();
            // 2. ComboBox (source)
            var comboboxFactory = new FrameworkElementFactory(typeof(ComboBox));
            var comboboxItemSourceBinding = new Binding();
            // The same cached array is the item source for every column this rule builds.
            comboboxItemSourceBinding.Source = GetVales();
            comboboxFactory.SetBinding(ItemsControl.ItemsSourceProperty, comboboxItemSourceBinding);
            // One converter serves every row of the column, and IsEnumConverter stops its
            // ConvertBack from writing, since the selection handler does that.
            var converter = new ParamInfoConverter(_docH, _taskExecutor) { Param = pI, IsEnumConverter = true };
            // Registered on the factory, so each ComboBox generated from the template gets the
            // handler.
            comboboxFactory.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(converter.ComboboxSelectionChanged));
            // 3. Converter binding
            var comboboxItemSelectedBinding = new Binding
            {
                ConverterParameter = pI,
                Converter = converter,
                Path = new PropertyPath("."),
                Mode = _bindingModeProvider.Provide(pI),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
            };
            comboboxFactory.SetBinding(Selector.SelectedItemProperty, comboboxItemSelectedBinding);
            // 4. Descendants setup
            dataTemplate.VisualTree = comboboxFactory;
            c.CellTemplate = dataTemplate;
            c.Header = pI;
            // Sorting uses the display value ParamInfoConverter caches under this Guid, so rows
            // are sortable only after their cells have been converted.
            c.SortMemberPath = $@"ParameterValues[{pI.Guid}]";
            return c;
        }
        /// <summary>
        /// The first call fills the cache; Enum.GetValues throws if _enumType is not an enum type.
        /// </summary>
        private Array GetVales()
        {
            if (_enumValues!=null)
                return _enumValues;
            _enumValues = Enum.GetValues(_enumType);
            return _enumValues;
        }
    }
}
