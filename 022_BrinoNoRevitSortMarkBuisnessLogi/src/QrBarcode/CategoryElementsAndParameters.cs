/*
 * Groups, for one Revit category, its BuiltInCategory value and Category object with the elements
 * found in it, their parameter descriptions and the type filters offered for them.
 */
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Revit.SortMark.Dto;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode
{
public class CategoryElementsAndParameters
{
public BuiltInCategory Bic { get; set; }
public Category Cat { get; set; }
public IEnumerable<IBimElement> Elements { get; set; }
public List<ParamInfo> Parameters { get; set; }
public List<IFilterBy<Element, Parameter, object>> AvailableTypeFilters { get; set; }
}
}
