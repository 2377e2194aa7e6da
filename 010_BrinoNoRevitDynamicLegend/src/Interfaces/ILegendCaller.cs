using System.Collections.Generic;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.DynamicLegend.Interfaces
{
	/// <summary>
	/// Callback contract for refreshing column elements from selected parameters and for setting
	/// the row count.
	/// </summary>
	interface ILegendCaller
	{
		void RefreshColumnsElements(List<ParameterInfo> _selectedParametersInfoList);
		void SetNumberOfRows();
	}
}
