/*
 * Decides whether element records match filter records, builds filters from element values,
 * combines filter sets, and groups elements into a WinForms TreeNode hierarchy whose nodes carry
 * filters. A null or empty filter field places no restriction, while the placeholder "<Empty>"
 * stands for a blank element value, so the builders and the matchers treat blanks the same way.
 * FormFilterList turns an ordered list of field names into a chain of grouping levels.
 * FormFilterTree walks each catalog element down that chain, creating or reusing one child node
 * per distinct value and tagging new nodes with the accumulated filter, merged with base filters
 * through ExtendFilters. MatchElement then tests elements against such filters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoNo.ElementExtentions;
using Microsoft.VisualBasic.CompilerServices;

namespace BrinoNo.Revit.Extentions.VB
{
	internal class ElementFilter
	{
		/// <summary>
		/// Marks a blank value inside a filter, so a filter can require "value is empty", which a
		/// null or empty filter field cannot express because those mean "no restriction".
		/// </summary>
		public const string emptyDataString = "<Empty>";

		/// <summary>
		/// Every criterion that is set must hold (logical AND). The first failing criterion returns
		/// false at once, so the order of the checks does not change the result.
		/// </summary>
		public static bool MatchElement(ElementInfo elementInfo, ElementFilterInfo filter)
		{
			bool result = true;

			try
			{
				// A non-empty Id overrides all other criteria: the element matches only when its
				// Id's string form equals filter.Id, and the remaining fields are never examined.
				if (!string.IsNullOrEmpty(filter.Id))
				{
					if(elementInfo.Id.ToString() != filter.Id)
					return false;

					return true;
				}


				// If catID is not set do not filter at all
				if (filter.CategoryId != int.MinValue && elementInfo.CategoryID != filter.CategoryId)
					return false;

				// HostCategoryId uses the same int.MinValue sentinel as CategoryId to mean "not
				// set".
				if (filter.HostCategoryId != int.MinValue && elementInfo.HostCategoryId != filter.HostCategoryId)
					return false;

				// Each string field below is checked with CompareValueWithFilter, so a blank
				// element value matches only a filter value of "<Empty>" or an unset filter field.
				if (!CompareValueWithFilter(elementInfo.Document, filter.Document))
					return false;

				if (!CompareValueWithFilter(elementInfo.Category, filter.Category))
					return false;

				if (!CompareValueWithFilter(elementInfo.Department, filter.Department))
					return false;

				if (!CompareValueWithFilter(elementInfo.Family, filter.Family))
					return false;

				if (!CompareValueWithFilter(elementInfo.SpaceName, filter.SpaceName))
					return false;

				if (!CompareValueWithFilter(elementInfo.SpaceNumber, filter.SpaceNumber))
					return false;

				if (!CompareValueWithFilter(elementInfo.Type, filter.Type))
					return false;

				if (!CompareValueWithFilter(elementInfo.Level, filter.Level))
					return false;

				if (!CompareValueWithFilter(elementInfo.Phase, filter.Phase))
					return false;

				if (!CompareValueWithFilter(elementInfo.RoomName, filter.RoomName))
					return false;

				if (!CompareValueWithFilter(elementInfo.RoomNumber, filter.RoomNumber))
					return false;

				if (!CompareValueWithFilter(elementInfo.ZoneName, filter.ZoneName))
					return false;

				if (!CompareValueWithFilter(elementInfo.Functionality, filter.Functionality))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostFamily, filter.HostFamily))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostType, filter.HostType))
					return false;

				if (!CompareValueWithFilter(elementInfo.Mark, filter.Mark))
					return false;

				if (!CompareValueWithFilter(elementInfo.SystemType, filter.SystemType))
					return false;

				if (!CompareValueWithFilter(elementInfo.SystemName, filter.SystemName))
					return false;

				if (!CompareValueWithFilter(elementInfo.LevelSection, filter.LevelSection))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostID, filter.HostID))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostMark, filter.HostMark))
					return false;
			}
			catch
			{
				// Any exception yields false instead of propagating; a null filter, for example,
				// throws on filter.Id and ends up here.
				return false;
			}

			return result;
		}

		/// <summary>
		/// Checks if an element represented as ElementInfo matches any of the filters provided
		/// If filters are null - returns True
		/// </summary>
		/// <param name="elementInfo"></param>
		/// <param name="filters">Filters to match the element against</param>
		/// <returns></returns>
		public static bool MatchElement(ElementInfo elementInfo, IEnumerable<ElementFilterInfo> filters)
		{
			// Starting from false means an empty, non-null collection matches nothing, while a
			// null collection matches everything.
			bool result = false;
			if (filters != null)
			{
				foreach (ElementFilterInfo filter in filters)
				{
					// Filters are OR-ed: the loop stops at the first filter the element satisfies.
					if (MatchElement(elementInfo, filter))
					{
						result = true;
						break;
					}
				}
			}
			else
				result = true;

			return result;
		}

		/// <summary>
		/// Returns all values of the <see cref="ElementInfo"/> element for the specified fields extracted from ElementFilterInfo
		/// </summary>
		/// <param name="element"><see cref="ElementInfo"/> to take the field values from</param>
		/// <param name="filterFields">Enumeration of fields from ElementFilterInfo class to be taken into account</param>
		/// <returns>Returns ElementFilterInfo class which field values have been changed to ones of the specified element</returns>
		public static ElementFilterInfo GetElementFilterFromElementInfo(ElementInfo element, IEnumerable<string> filterFields)
		{
			// Only the fields named in filterFields are set on the new filter; every other field
			// keeps the value a fresh ElementFilterInfo has.
			ElementFilterInfo result = new ElementFilterInfo();
			// The switch compares names case-sensitively. Unknown names, and names such as
			// BID_Keynote or BID_Phase that have no case here, are ignored.
			foreach (var field in filterFields)
			{
				switch (field)
				{
					case "Document":
						// A blank value becomes "<Empty>" rather than staying blank, so the field
						// still restricts: the filter then matches only elements whose value is
						// also blank, instead of matching every element.
						result.Document = !string.IsNullOrEmpty(element.Document) ? element.Document : emptyDataString;
						break;
					case "Phase":
						result.Phase = !string.IsNullOrEmpty(element.Phase) ? element.Phase : emptyDataString;
						break;
					case "Level":
						result.Level = !string.IsNullOrEmpty(element.Level) ? element.Level : emptyDataString;
						break;
					case "Department":
						result.Department = !string.IsNullOrEmpty(element.Department) ? element.Department : emptyDataString;
						break;
					case "RoomName":
						result.RoomName = !string.IsNullOrEmpty(element.RoomName) ? element.RoomName : emptyDataString;
						break;
					case "Category":
						result.Category = !string.IsNullOrEmpty(element.Category) ? element.Category : emptyDataString;
						break;
					case "Family":
						result.Family = !string.IsNullOrEmpty(element.Family) ? element.Family : emptyDataString;
						break;
					case "Type":
						result.Type = !string.IsNullOrEmpty(element.Type) ? element.Type : emptyDataString;
						break;
					case "SpaceName":
						result.SpaceName = !string.IsNullOrEmpty(element.SpaceName) ? element.SpaceName : emptyDataString;
						break;
					case "SpaceNumber":
						result.SpaceNumber = !string.IsNullOrEmpty(element.SpaceNumber) ? element.SpaceNumber : emptyDataString;
						break;
					case "RoomNumber":
						result.RoomNumber = !string.IsNullOrEmpty(element.RoomNumber) ? element.RoomNumber : emptyDataString;
						break;
					case "ZoneName":
						result.ZoneName = !string.IsNullOrEmpty(element.ZoneName) ? element.ZoneName : emptyDataString;
						break;
					case "Functionality":
						result.Functionality = !string.IsNullOrEmpty(element.Functionality) ? element.Functionality : emptyDataString;
						break;
					case "HostFamily":
						result.HostFamily = !string.IsNullOrEmpty(element.HostFamily) ? element.HostFamily : emptyDataString;
						break;
					case "HostType":
						result.HostType = !string.IsNullOrEmpty(element.HostType) ? element.HostType : emptyDataString;
						break;
					case "Mark":
						result.Mark = !string.IsNullOrEmpty(element.Mark) ? element.Mark : emptyDataString;
						break;
					case "SystemType":
						result.SystemType = !string.IsNullOrEmpty(element.SystemType) ? element.SystemType : emptyDataString;
						break;
					case "SystemName":
						result.SystemName = !string.IsNullOrEmpty(element.SystemName) ? element.SystemName : emptyDataString;
						break;
					case "LevelSection":
						result.LevelSection = !string.IsNullOrEmpty(element.LevelSection) ? element.LevelSection : emptyDataString;
						break;
					case "HostID":
						result.HostID = !string.IsNullOrEmpty(element.HostID) ? element.HostID : emptyDataString;
						break;
					case "HostMark":
						result.HostMark = !string.IsNullOrEmpty(element.HostMark) ? element.HostMark : emptyDataString;
						break;
					case "Id":
						// Id gets no placeholder, and once it is set MatchElement compares Id
						// alone and skips every other field.
						result.Id = element.Id.ToString();
						break;
					default:
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Maps null and "" to "&lt;Empty&gt;" and returns any other string unchanged, so a blank
		/// element value and a filter value of "&lt;Empty&gt;" compare as equal.
		/// </summary>
		private static string NullToEmptyDataString(string input) => string.IsNullOrEmpty(input) ? emptyDataString : input;

		/// <summary>
		/// A null or empty filter value places no restriction. A null or empty-string element value
		/// is compared as "&lt;Empty&gt;", so it equals a filter value of "&lt;Empty&gt;".
		/// </summary>
		private static bool CompareValueWithFilter(string value, string filter)
		{
			// A filter value of "<Empty>" matches only elements whose value is null or empty.
			if (!string.IsNullOrEmpty(filter))
				if (NullToEmptyDataString(value) != NullToEmptyDataString(filter))
					return false;
			
			// For example, value "L1" with filter "L2" fails, while a null filter passes whatever
			// the value is.
			return true;
		}

		/// <summary>
		/// Defaults to dropping combinations whose values conflict rather than resolving them in
		/// favour of the current filter.
		/// </summary>
		public static IEnumerable<ElementFilterInfo> ExtendFilters(IEnumerable<ElementFilterInfo> newFilters, IEnumerable<ElementFilterInfo> currentFilters)
			=> ExtendFilters(newFilters, currentFilters, false);

		/// <summary>
		/// Combines each new filter with each current filter. Example: new {Level="L1"} with
		/// current {Category="Doors"} gives {Level="L1", Category="Doors"}; new {Level="L1"} with
		/// current {Level="L2"} is dropped, or becomes {Level="L2"} when
		/// fillMissingValuesFromCurrent is true.
		/// </summary>
		public static IEnumerable<ElementFilterInfo> ExtendFilters(IEnumerable<ElementFilterInfo> newFilters, IEnumerable<ElementFilterInfo> currentFilters, bool fillMissingValuesFromCurrent)
		{
			Debug.WriteLine("ExtendFilters::Start:" + DateTime.Now.ToString());
			
			List<ElementFilterInfo> res = new List<ElementFilterInfo>();
			IEnumerable<PropertyInfo> properties;

			// If we don't have any current filters - just return the new ones
			if (currentFilters == null || currentFilters.Count() == 0)
				res = new List<ElementFilterInfo>(newFilters);
			else
			{
				// The property list is read once and passed by ref, so GetFilterLevels reuses it
				// instead of reflecting again for every filter.
				properties = typeof(ElementFilterInfo).GetProperties();
				// Names of every property set in at least one current filter. The LINQ query is
				// deferred, so it is re-evaluated each time it is enumerated.
				var allCurrentFilterLevels = currentFilters.Select(f => GetFilterLevels(f, ref properties)).SelectMany(e => e).Distinct();
				foreach (var newFilter in newFilters)
				{
					var fLevels = GetFilterLevels(newFilter, ref properties);
					// The combined filter carries every field set in the new filter or in any
					// current filter.
					var allFilterLevels = fLevels.Union(allCurrentFilterLevels);

					foreach (var currentFilter in currentFilters)
					{
						ElementFilterInfo extendedFilter = new ElementFilterInfo();
						var addFilter = true;

						foreach (var prop in allFilterLevels)
						{
							// Maps the property name back to its PropertyInfo so the value can be
							// read from one filter and written to the other.
							var curProp = properties.Single(p => p.Name == prop);
							object value;
							
							// If current filter has set the value for this property - take it from the current filter
							if (GetFilterLevels(currentFilter, ref properties).Contains(prop))
							{
								value = curProp.GetValue(currentFilter, null);
								// A conflict is a field set in both filters with unequal values,
								// compared with Visual Basic object rules in binary
								// (case-sensitive) text mode. With fillMissingValuesFromCurrent
								// true the conflict is ignored and the current filter's value
								// wins.
								if (fLevels.Contains(prop) && Operators.ConditionalCompareObjectNotEqual(value, curProp.GetValue(newFilter, null), false))
								{
									if (!fillMissingValuesFromCurrent)
									{
										addFilter = false;
										break;
									}
								}
							}
							else
								value = curProp.GetValue(newFilter, null);

							// Fields outside allFilterLevels are never written and keep the
							// defaults of a fresh ElementFilterInfo.
							curProp.SetValue(extendedFilter, value, null);
						}

						if (addFilter)
							res.Add(extendedFilter);
					}
				}
			}

			Debug.WriteLine("ExtendFilters::End:" + DateTime.Now.ToString());
			// Distinct relies on ElementFilterInfo's Equals and GetHashCode, so duplicates are
			// removed only as far as that type defines equality.
			return res.Distinct();
		}

		// Get levels of filter: each level corresponds to a field with a set value
		private static IEnumerable<string> GetFilterLevels(ElementFilterInfo f, ref IEnumerable<PropertyInfo> properties)
		{
			if (properties == null)
				properties = f.GetType().GetProperties();

			// A property counts as set when its value is non-null and, for an int, is not
			// int.MinValue. Empty strings therefore count as set, and any other value-type
			// property always counts because its boxed value is never null. Example: {Level="L1",
			// Mark=null, CategoryId=int.MinValue} yields "Level" plus any such value-type names.
			return properties.Where(p => p.GetValue(f, null) != null && !(p.GetValue(f, null) is int && Convert.ToInt32(p.GetValue(f, null)) == int.MinValue)).Select(p => p.Name);
		}

		#region ACARS
		/// <summary>
		/// Applies the same rules as the ElementInfo overload, but makes no CategoryId,
		/// HostCategoryId or LevelSection checks and adds BID_Keynote and BID_Phase.
		/// </summary>
		public static bool MatchElement(ElementInfoCS elementInfo, ElementFilterInfo filter)
		{
			bool result = true;

			try
			{
				if (!string.IsNullOrEmpty(filter.Id))
				{
					if (elementInfo.Id.ToString() != filter.Id)
						return false;
					return true;
				}

				if (!CompareValueWithFilter(elementInfo.Document, filter.Document))
					return false;

				if (!CompareValueWithFilter(elementInfo.Category, filter.Category))
					return false;

				if (!CompareValueWithFilter(elementInfo.Department, filter.Department))
					return false;

				if (!CompareValueWithFilter(elementInfo.Family, filter.Family))
					return false;

				if (!CompareValueWithFilter(elementInfo.SpaceName, filter.SpaceName))
					return false;

				if (!CompareValueWithFilter(elementInfo.SpaceNumber, filter.SpaceNumber))
					return false;

				if (!CompareValueWithFilter(elementInfo.Type, filter.Type))
					return false;

				if (!CompareValueWithFilter(elementInfo.Level, filter.Level))
					return false;

				if (!CompareValueWithFilter(elementInfo.Phase, filter.Phase))
					return false;

				if (!CompareValueWithFilter(elementInfo.RoomName, filter.RoomName))
					return false;

				if (!CompareValueWithFilter(elementInfo.RoomNumber, filter.RoomNumber))
					return false;

				if (!CompareValueWithFilter(elementInfo.ZoneName, filter.ZoneName))
					return false;

				if (!CompareValueWithFilter(elementInfo.Functionality, filter.Functionality))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostFamily, filter.HostFamily))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostType, filter.HostType))
					return false;

				if (!CompareValueWithFilter(elementInfo.Mark, filter.Mark))
					return false;

				if (!CompareValueWithFilter(elementInfo.SystemType, filter.SystemType))
					return false;

				if (!CompareValueWithFilter(elementInfo.SystemName, filter.SystemName))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostID, filter.HostID))
					return false;

				if (!CompareValueWithFilter(elementInfo.HostMark, filter.HostMark))
					return false;

				if (!CompareValueWithFilter(elementInfo.BID_Keynote, filter.BID_Keynote))
					return false;

				if (!CompareValueWithFilter(elementInfo.BID_Phase, filter.BID_Phase))
					return false;
			}
			catch
			{
				return false;
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the tree from scratch: existing children are cleared, a null filterNode leaves
		/// the root empty, and each catalog element is inserted starting from the root.
		/// </summary>
		public static void FormFilterTree(TreeNode rootNode, ElementsFilter.GroupingNodeInfo filterNode, IEnumerable<ElementInfoCS> catalog, HashSet<ElementFilterInfo> baseFilters)
		{
			rootNode.Nodes.Clear();
			if (filterNode is object)
			{
				foreach (var element in catalog)
					FormFilterTree(element, filterNode, ref rootNode, baseFilters);
			}
		}
		/// <summary>
		/// Builds a singly linked chain in input order. Example: ["Level", "Category"] gives a
		/// Level node whose NextLevelInfo is a Category node. An empty input returns null, which
		/// makes FormFilterTree add nothing.
		/// </summary>
		public static ElementsFilter.GroupingNodeInfo FormFilterList(IEnumerable<string> filterStrings)
		{
			ElementsFilter.GroupingNodeInfo firstLevelInfo = null;
			ElementsFilter.GroupingNodeInfo currInfo = null;

			foreach (var fStr in filterStrings)
			{
				if (firstLevelInfo is null)
				{
					firstLevelInfo = new ElementsFilter.GroupingNodeInfo() { filterTypeString = fStr };
					currInfo = firstLevelInfo;
				}
				else
				{
					currInfo.NextLevelInfo = new ElementsFilter.GroupingNodeInfo() { filterTypeString = fStr };
					currInfo = currInfo.NextLevelInfo;
				}
			}

			return firstLevelInfo;

		}
		/// <summary>
		/// Places one element at one grouping level below treeNode, then recurses into the matching
		/// child for the next level. Each child's Tag is its parent's filter plus this level's
		/// field, so the filters grow more specific with depth.
		/// </summary>
		public static void FormFilterTree(ElementInfoCS elementInfo, ElementsFilter.GroupingNodeInfo nodeInfo, ref TreeNode treeNode, IEnumerable<ElementFilterInfo> baseFilters)
		{
			ElementFilterInfo initFilter;
			// A root without a Tag starts from an empty filter; deeper nodes start from the filter
			// their parent already carries.
			if (treeNode.Tag == null)
				initFilter = new ElementFilterInfo();
			else
				initFilter = (ElementFilterInfo)treeNode.Tag;

			Dictionary<string, ElementFilterInfo> filtersDictionary = new Dictionary<string, ElementFilterInfo>();
			string nodeKeyName = null;

			var elementFilter = initFilter.Clone();

			// The level's field name selects which element value becomes both the child's key and
			// the new filter value. Blank values become "<Empty>", and Id uses its string form.
			switch (nodeInfo.filterTypeString)
			{
				case "Document":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Document) ? elementInfo.Document : emptyDataString;
					elementFilter.Document = nodeKeyName;
					break;
				case "Phase":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Phase) ? elementInfo.Phase : emptyDataString;
					elementFilter.Phase = nodeKeyName;
					break;
				case "Level":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Level) ? elementInfo.Level : emptyDataString;
					elementFilter.Level = nodeKeyName;
					break;
				case "Department":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Department) ? elementInfo.Department : emptyDataString;
					elementFilter.Department = nodeKeyName;
					break;
				case "RoomName":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.RoomName) ? elementInfo.RoomName : emptyDataString;
					elementFilter.RoomName = nodeKeyName;
					break;
				case "Category":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Category) ? elementInfo.Category : emptyDataString;
					elementFilter.Category = nodeKeyName;
					break;
				case "Family":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Family) ? elementInfo.Family : emptyDataString;
					elementFilter.Family = nodeKeyName;
					break;
				case "Type":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Type) ? elementInfo.Type : emptyDataString;
					elementFilter.Type = nodeKeyName;
					break;
				case "SpaceName":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.SpaceName) ? elementInfo.SpaceName : emptyDataString;
					elementFilter.SpaceName = nodeKeyName;
					break;
				case "SpaceNumber":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.SpaceNumber) ? elementInfo.SpaceNumber : emptyDataString;
					elementFilter.SpaceNumber = nodeKeyName;
					break;
				case "RoomNumber":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.RoomNumber) ? elementInfo.RoomNumber : emptyDataString;
					elementFilter.RoomNumber = nodeKeyName;
					break;
				case "ZoneName":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.ZoneName) ? elementInfo.ZoneName : emptyDataString;
					elementFilter.ZoneName = nodeKeyName;
					break;
				case "Functionality":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Functionality) ? elementInfo.Functionality : emptyDataString;
					elementFilter.Functionality = nodeKeyName;
					break;
				case "HostType":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.HostType) ? elementInfo.HostType : emptyDataString;
					elementFilter.HostType = nodeKeyName;
					break;
				case "HostFamily":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.HostFamily) ? elementInfo.HostFamily : emptyDataString;
					elementFilter.HostFamily = nodeKeyName;
					break;
				case "Mark":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.Mark) ? elementInfo.Mark : emptyDataString;
					elementFilter.Mark = nodeKeyName;
					break;
				case "SystemType":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.SystemType) ? elementInfo.SystemType : emptyDataString;
					elementFilter.SystemType = nodeKeyName;
					break;
				case "SystemName":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.SystemName) ? elementInfo.SystemName : emptyDataString;
					elementFilter.SystemName = nodeKeyName;
					break;
				case "HostID":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.HostID) ? elementInfo.HostID : emptyDataString;
					elementFilter.HostID = nodeKeyName;
					break;
				case "HostMark":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.HostMark) ? elementInfo.HostMark : emptyDataString;
					elementFilter.HostMark = nodeKeyName;
					break;
				case "BID_Keynote":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.BID_Keynote) ? elementInfo.BID_Keynote : emptyDataString;
					elementFilter.BID_Keynote = nodeKeyName;
					break;
				case "BID_Phase":
					nodeKeyName = !string.IsNullOrEmpty(elementInfo.BID_Phase) ? elementInfo.BID_Phase : emptyDataString;
					elementFilter.BID_Phase = nodeKeyName;
					break;
				case "Id":
					nodeKeyName = elementInfo.Id.ToString();
					elementFilter.Id = nodeKeyName;
					break;
				default:
					break;
			}

			// The dictionary receives a single entry per call, so the loop below runs once for
			// this element.
			if (!filtersDictionary.ContainsKey(nodeKeyName))
				filtersDictionary.Add(nodeKeyName, elementFilter);

			foreach (var key in filtersDictionary.Keys)
			{
				TreeNode currentNode;
				// Children are matched by key, so elements sharing a value share a node. A reused
				// node keeps its existing Tag, which the first element that created it set.
				if (!TreeNodeExtensions.ContainsChild(ref treeNode, key))
				{
					currentNode = new TreeNode(key);
					currentNode.Name = key;
					// New nodes get the level filter merged with the base filters. Single requires
					// the merge to yield exactly one distinct filter, and throws when it yields
					// none or several.
					if (baseFilters is object && baseFilters.Count() > 0)
						currentNode.Tag = ExtendFilters(new ElementFilterInfo[] { filtersDictionary[key] }, baseFilters).Single();
					else
						currentNode.Tag = filtersDictionary[key];
					treeNode.Nodes.Add(currentNode);
				}
				else
					currentNode = TreeNodeExtensions.GetChildren(ref treeNode, key).First();

				// Example with levels Level then Category, and an element with Level="L1" and
				// Category="": the root gets child "L1" tagged {Level="L1"}, and that child gets
				// "<Empty>" tagged {Level="L1", Category="<Empty>"}.
				if (nodeInfo.NextLevelInfo is object)
					FormFilterTree(elementInfo, nodeInfo.NextLevelInfo, ref currentNode, baseFilters);
			}
		}
		#endregion
	}
}
