namespace BrinoNo.Revit.FramingExtensions4D.TrussRT
{
	/// <summary>
	/// The mark parameters of the truss members of one framing layer.
	/// </summary>
	public class TrussMarkParametersWithFramingLayer
	{
	}
}
