/*
 * Holds truss member mark parameters, each paired with a framing layer, in a list that starts
 * empty.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark
{
	public class TrussMemberMarkGroup
	{
		public List<TrussMarkParametersWithFramingLayer> MemberMarkParameters { get; set; } = new List<TrussMarkParametersWithFramingLayer>();
	}
}
