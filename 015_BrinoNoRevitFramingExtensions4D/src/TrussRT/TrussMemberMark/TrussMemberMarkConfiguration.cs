/*
 * Holds a named set of truss member marks and writes it as XML into the repository's folder,
 * creating that folder if needed.
 */
using BrinoNo.Repository.Configuration;
using BrinoNo.Utilities.AppDomainUtils;
using System;
using System.IO;

namespace BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark
{
	/// <summary>
	/// A named set of truss member marks, saved as one XML file of the repository's folder.
	/// </summary>
	public class TrussMemberMarkConfiguration : IXmlConfiguration, IXmlConfigurationWithPersistance<TrussMemberMarkConfiguration>
	{
		public string ConfigurationName { get; set; }

		/// <summary>
		/// Each new instance gets a fresh id.
		/// </summary>
		public string GUID { get; set; } = Guid.NewGuid().ToString();

		public bool IsPedefinedConfig { get; set; }

		public TrussMemberMarkGroup MemberMarks { get; set; } = new TrussMemberMarkGroup();

		public bool Persist(string name = "")
		{
			var folder = TrussMemberMarkRepository.GetPathToConfigs();
			Directory.CreateDirectory(folder);
			// A blank name, such as "" or spaces, falls back to ConfigurationName, so "Roof" gives
			// Roof.xml.
			ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml"));
			return true;
		}

		public override string ToString()
		{
			return ConfigurationName;
		}
	}
}
