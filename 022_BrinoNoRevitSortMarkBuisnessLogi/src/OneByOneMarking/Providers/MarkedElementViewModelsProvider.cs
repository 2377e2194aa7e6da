/*
 * Turns the elements already marked under one sort-mark configuration into view models, ordered by
 * the number each was given. Elements come from the marked-elements provider and are kept only
 * when their stored number record names the same configuration GUID. They are sorted by that
 * record's AssignedNumber, then wrapped with the configuration's mark parameter and the mark text
 * currently on the element.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
    using BrinoNo.ElementUtils.PersistanceUtils;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Models;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
    using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
    using System.Linq;
    using BrinoNo.BimCore.Models.Parameters;

    public class MarkedElementViewModelsProvider : IValueProvider<SMConfig, IEnumerable<MarkedElementViewModel>>
    {
        DocumentContainer _docH;
        IProvider<IEnumerable<Element>> _markedElementsProvider;
        IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;

        public MarkedElementViewModelsProvider(DocumentContainer docH, IProvider<IEnumerable<Element>> markedElementsProvider,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _markedElementsProvider = markedElementsProvider;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
        }

        /// <summary>
        /// Runs lazily through yield, so nothing is read until the result is enumerated; a null
        /// configuration yields an empty sequence.
        /// </summary>
        public IEnumerable<MarkedElementViewModel> Provide(SMConfig smConfig)
        {
            if (smConfig != null)
            {
                var elements = _markedElementsProvider.Provide().Where(e => _elementNumberSchemaProvider.Provide().GetInfo(e)?.ConfigurationGUID == smConfig.ConfigurationGUID)
                    .OrderBy(x => _elementNumberSchemaProvider.Provide().GetInfo(x).AssignedNumber).AsEnumerable();
                // The same parameter info is shared by every view model built in one call.
                var pi = smConfig.ConfigurationParameter.ToParamInfo(_docH.Doc);
                foreach (var e in elements)
                {
                    var mark = pi[e, true, true]?.ToString();
                    // Elements whose mark reads as null, empty or whitespace are left out, so an
                    // element with a number record but no written mark does not appear.
                    if (!string.IsNullOrWhiteSpace(mark))
                    {
                        yield return new MarkedElementViewModel(new MarkedElementModel()
                        { E = e, PI = pi, Mark = mark });
                    }
                }
            }
        }
    }
}
