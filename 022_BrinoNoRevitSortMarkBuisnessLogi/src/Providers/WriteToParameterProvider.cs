/*
 * Shows a list dialog of candidate parameters and returns the one the user picks as the place to
 * write a calculated value. If the pick is the create-shared-parameter entry, it creates a shared
 * parameter on the category, reads the elements' parameters again to find the new one by name, and
 * adds it to the offered items, re-sorted. Any exception goes to debug output, and whatever
 * paramInfo holds at that moment is returned.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
using BrinoNo.Common.Model;
using BrinoNo.CommonControls.UI.GetValueViews;
using BrinoNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimCore.Services.Parameters;
using System;
using System.Diagnostics;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.Providers
{
    public class WriteToParameterProvider : ISimpleListSelectionProvider<ParamInfo>
    {
        private DocumentContainer _docH;
        private Category _cat;
        private IEnumerable<IBimElement> _elements;

        /// <summary>
        /// Provide adds to this list and then replaces the property with a new sorted list, so a
        /// caller holding the original list sees the added entry but not the new order.
        /// </summary>
        public List<DisplayModel<ParamInfo>> AvailableItems { get; set; }
        private ForgeTypeId _parameterType = new ForgeTypeId();

        public WriteToParameterProvider
        (
            DocumentContainer docH,
            Category cat,
            IEnumerable<IBimElement> elements,
            List<DisplayModel<ParamInfo>> availableParameters,
            ForgeTypeId parameterType
        )
        {
            this._docH = docH;
            this._cat = cat;
            this._elements = elements;
            this.AvailableItems = availableParameters;
            this._parameterType = parameterType;
        }

        public ParamInfo Provide()
        {
            ParamInfo paramInfo = null;
            try
            {
                SelectItemViewModel<ParamInfo> vm = new SelectItemViewModel<ParamInfo>(AvailableItems);
                SelectItemWithListViewShower<ParamInfo> window = new SelectItemWithListViewShower<ParamInfo>
                (
                    vm: vm,
                    message: TranslationUtilities.GetText("messageSelectParameterToEnterCalculatedValueIn", "Select parameter to enter calculated value"),
                    isAutoWindowSize: true
                );
                window.Window.Width += 100;
                paramInfo = window.Show();

                // This Guid marks a placeholder entry, not a real parameter. A null pick makes
                // this access throw, and the catch then returns null.
                if (paramInfo.Guid == AdditionalCalculatedParamInfoUtils.CreateSharedParamGuid)
                {
                    string name = InstaceTextParametersGetter.CreateSharedParameter(this._docH.Doc, this._cat, this._parameterType, "SortMark");

                    // Parameters are read again after creation so that the new shared parameter
                    // can be matched by IsShared and the returned name. If Find yields null, the
                    // Add below throws and null is returned.
                    List<ParamInfo> tempList = new ParamInfosByElementsProvider(this._docH).Provide(this._elements)?.ToList();
                    paramInfo = tempList.Find(p => p.IsShared && p.Name == name);

                    this.AvailableItems.Add(new DisplayModel<ParamInfo>(paramInfo.Guid, paramInfo.NameSource, paramInfo));
                    // Items are ordered first by the integer value of Source, then by Name using
                    // the alphanumeric comparer.
                    this.AvailableItems = this.AvailableItems
                        .OrderBy(x => (int)x.Value.Source)
                        .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                        .ToList();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLine(exc);
            }

            return paramInfo;
        }
    }
}
