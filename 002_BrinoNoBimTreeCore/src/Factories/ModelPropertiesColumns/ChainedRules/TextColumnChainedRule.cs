/*
 * Chain link that builds a text column for a ParamInfo when CanConstruct accepts it, or otherwise
 * passes the ParamInfo to Next and returns null at the chain's end. The column binds each row
 * object itself through its own ParamInfoConverter, which reads and converts the parameter value.
 * Edits flow back to the element through ConvertBack. The binding mode comes from the injected
 * provider per parameter, so read-only parameters can be made one-way there.
 */
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimTreeCore.Converters;
using BrinoNo.Common.ChainedRules.Interfaces;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Data.Factory.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace BrinoNo.BimTreeCore.Factories.ModelPropertiesColumns.ChainedRules
{
    public class TextColumnChainedRule : IChainedFactory<DataGridColumn, ParamInfo>
    {
        private IValueProvider<ParamInfo, BindingMode> _bindingModeProvider;
        private DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;

        public Predicate<ParamInfo> CanConstruct
        { get; set; }
        public IChainedFactory<DataGridColumn, ParamInfo> Next { get; set; }
        public TextColumnChainedRule(DocumentContainer docH,
            IValueProvider<ParamInfo, BindingMode> bindingModeProvider,
            IExecutor<Action> taskExecutor)
        {
            _docH = docH;
            _bindingModeProvider = bindingModeProvider;
            _taskExecutor = taskExecutor;
        }
        public DataGridColumn Construct(ParamInfo pI)
        {
            // Unlike the combo box rule, a missing predicate is treated as not accepting, so the
            // ParamInfo goes to Next.
            if (CanConstruct != null && CanConstruct(pI))
                return CreateColumn(pI);
            else return Next?.Construct(pI) ?? null;
        }
        private DataGridColumn CreateColumn(ParamInfo pI)
        {
            var c = new DataGridTextColumn();

            var bindingMode = _bindingModeProvider.Provide(pI);

            // Path "." makes the row object the source, so the converter gets the whole display
            // model rather than one property of it.
            var tempBinding = new Binding
            {
                ConverterParameter = pI,
                Converter = new ParamInfoConverter(_docH, _taskExecutor) { Param = pI },
                Path = new PropertyPath("."),
                Mode = bindingMode,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnTargetUpdated = true,
                NotifyOnSourceUpdated = true
                
            };
            c.Binding = tempBinding;

            c.Header = pI;
            // The sort path points at the value the converter caches under the parameter's Guid.
            c.SortMemberPath = $@"ParameterValues[{pI.Guid}]";
            return c;
        }
    }
}
