/*
 * Reads and writes image generator options as an XML file in a folder fixed at construction,
 * returning defaults when nothing usable is read.
 */
#nullable enable

using System.IO;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.WorkshopDrawings.Image;
namespace BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options
{
    public class RebarImageOptionsProvider
    {
        private readonly string _path;

        #region CONSTRUCTOR

        public RebarImageOptionsProvider()
        {
            _path = GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning();

            // For this app-domain configuration, Get and Persist both use an Assemblies subfolder.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                _path = Path.Combine(_path, "Assemblies");
        }

        #endregion

        #region PUBLIC

        public ImageGeneratorOptions Get()
        {
            var options =
                ApplicationData.DeserializeXmlFromPath(typeof(ImageGeneratorOptions), GetFullPath(), false) as ImageGeneratorOptions;

            // The as cast yields null when deserialization returns nothing or another type;
            // defaults keep Get from returning null.
            if (options == null)
            {
                options = new ImageGeneratorOptions();
            }

            return options;
        }

        public void Persist(ImageGeneratorOptions options)
        {
            // CreateDirectory does nothing if the folder exists, and lets the first save succeed.
            Directory.CreateDirectory(_path);
            ApplicationData.SerializeXmlWithPath(options, GetFullPath());
        }
        #endregion

        #region PRIVATE

        private string GetFullPath()
        {
            return Path.Combine(_path, "RebarImageConfiguration.xml");
        }

        #endregion
    }
}
