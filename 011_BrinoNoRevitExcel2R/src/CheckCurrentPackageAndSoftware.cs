using System;
using System.IO;

namespace BrinoNo.Revit.Excel2R
{
    /// <summary>
    /// Checks the installation before the ribbon is built: the package definition beside the
    /// add-in must be readable and must name this component.
    /// </summary>
    public static class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            try
            {
                if (!File.Exists(CurrentPackage.DefinitionFile))
                {
                    Console.WriteLine("Excel2R is not installed correctly: " + CurrentPackage.DefinitionFile + " is missing.");
                    return false;
                }
                if (CurrentComponent.Component == null)
                {
                    Console.WriteLine("Excel2R is not installed correctly: the package does not hold the component " + CurrentComponentId.Id + ".");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excel2R is not installed correctly: " + ex.Message);
                return false;
            }
        }
    }
}
