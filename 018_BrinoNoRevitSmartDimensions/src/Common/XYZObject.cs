/*
 * Simple container pairing a Revit XYZ coordinate with a value of any type T.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Common
{
	public class XYZObject<T>
	{
		public XYZ coordinate;
		public T Value;
		public XYZObject()
		{

		}
		public XYZObject(XYZ coordinate, T Value)
		{
			this.coordinate = coordinate;
			this.Value = Value;
		}
	}

}
