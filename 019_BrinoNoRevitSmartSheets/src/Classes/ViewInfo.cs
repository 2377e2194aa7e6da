/*
 * Holds a snapshot of a Revit view's settings (crop box, scale, sheet title, level, view type),
 * plus an action flag that marks a view as a duplicate. DisplayName builds the list text from
 * these fields. Equality and hashing use only Id and Action, so one view listed both as itself and
 * as a duplicate counts as two distinct entries. Clone copies references, so CropBox, View and
 * AssemblyInstance stay shared with the copy.
 */
using System;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartSheets.Classes
{
	public class ViewInfo : ICloneable, IEquatable<ViewInfo>
	{
		public static string DuplicatePrefix = GlobalConstantsSS.Caption_DuplicatePrefix;
		public View View { get; set; }
		public string ObjectTypeName { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string DisplayName
		{
			get
			{
				// Worked example: Type "Floor Plan", ObjectTypeName "ViewPlan" and Name "L1" give
				// "Floor Plan (ViewPlan) : L1".
				var  displayName = this.Type + " (" + this.ObjectTypeName + ")";
				displayName = displayName + (string.IsNullOrEmpty(displayName) ? string.Empty : " : ") + this.Name;

				if (this.View != null)
				{
					var parameter = this.View.GetParameter(BuiltInParameter.VIEW_DESCRIPTION);
					// When the description parameter exists, it replaces the whole text built
					// above. An empty description leaves just Name, for example "L1".
					if (parameter != null)
					{
						var viewDescription = parameter.AsString();
						displayName = viewDescription + (string.IsNullOrEmpty(viewDescription) ? string.Empty : " : ") + this.Name;
					}
				}

				if (this.AssemblyInstance != null)
				{
					displayName = this.AssemblyInstance.Name + " : " + displayName;
				}

				if (this.Action == ViewInfoAction.Duplicate)
				{
					displayName = DuplicatePrefix + displayName;
				}
				return displayName;
			}
		}
		public BoundingBoxXYZ CropBox { get; set; }
		public bool CropVisible { get; set; }
		public bool CropActive { get; set; }
		public int Scale { get; set; }
		public bool isMainView = false;
		public string TitleOnSheet { get; set; }
		public string AsociatedLevel { get; set; }
		public ViewType ViewType { get; set; }
		public ViewInfoAction Action { get; set; }
		public AssemblyInstance AssemblyInstance { get; set; }

		public override string ToString()
		{
			return this.DisplayName;
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}
		public ViewInfo Clone()
		{
			return new ViewInfo
			{
				AsociatedLevel = this.AsociatedLevel,
				CropActive = this.CropActive,
				CropBox = this.CropBox,
				CropVisible = this.CropVisible,
				Id = this.Id,
				Name = this.Name,
				Scale = this.Scale,
				TitleOnSheet = this.TitleOnSheet,
				Type = this.Type,
				ViewType = this.ViewType,
				Action = this.Action,
				View = this.View,
				ObjectTypeName = this.ObjectTypeName,
				AssemblyInstance = this.AssemblyInstance,
				isMainView = this.isMainView,
			};
		}

		public bool Equals(ViewInfo other)
		{
			bool result = false;
			if (other != null)
			{
				if (this.Id == other.Id && this.Action == other.Action) result = true;
			}

			return result;
		}

		public override int GetHashCode()
		{
			// Multiplication binds before XOR. The unchecked block lets Id * 397 wrap on overflow
			// instead of throwing.
			return unchecked(this.Id.GetHashCode() * 397 ^ this.Action.GetHashCode());
		}

		public override bool Equals(object obj)
		{
			// A non-ViewInfo object becomes null here, which makes the typed Equals return false.
			ViewInfo other = obj as ViewInfo;
			return this.Equals(other);
		}

		public enum ViewInfoAction
		{
			None,
			Duplicate
		}
	}
}
