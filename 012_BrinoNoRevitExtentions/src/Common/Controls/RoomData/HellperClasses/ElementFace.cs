/*
 * Pairs a Revit element with one of its faces, a material name and an optional point, all kept in
 * public writable fields.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
	public class ElementFace
	{
		public Face face;
		public Element element;
		public string materialName;
		public XYZ pointOnFace;

		/// <summary>
		/// Omitting pointOnFace leaves it null, so code reading it must check for null.
		/// </summary>
		public ElementFace(Element element, Face face, string materialName, XYZ pointOnFace = null)
		{
			this.element = element;
			this.face = face;
			this.materialName = materialName;
			this.pointOnFace = pointOnFace;
		}
	}
}
