using System.Diagnostics;
using System.IO;
using Xunit;

namespace BrinoNo.Tests
{
    public class HostTests
    {
        private static string Root()
        {
            string dir = Path.GetDirectoryName(typeof(HostTests).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "BrinoNo.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        [Theory]
        [InlineData("009_BrinoNoRevitDocumentation", "BrinoNo.Revit.Documentation", "Sheets")]
        [InlineData("010_BrinoNoRevitDynamicLegend", "BrinoNo.Revit.DynamicLegend", "Load Example Tags")]
        [InlineData("011_BrinoNoRevitExcel2R", "BrinoNo.Revit.Excel2R", "Create Tables from Excel")]
        [InlineData("018_BrinoNoRevitSmartDimensions", "BrinoNo.Revit.SmartDimensions", "Insert Dimensions (Default Settings)")]
        public void HostStartsTheAddInAndTheLicenceRefusesItsCommand(string part, string assembly, string button)
        {
            string root = Root();
            var start = new ProcessStartInfo("mono")
            {
                Arguments = $"\"{Path.Combine(root, "stubs", "RevitHost", "bin", "Debug", "RevitHost.exe")}\" " +
                    $"\"{Path.Combine(root, part, "bin", "Debug", assembly + ".dll")}\" " +
                    $"--model \"{Path.Combine(root, "stubs", "RevitHost", "Sample.xml")}\" --press \"{button}\" --no-save",
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();

                Assert.Contains("Succeeded", output.Substring(0, output.IndexOf("Ribbon:")));
                Assert.Contains($"PushButton \"{button}\"", output);
                Assert.Contains("licence", output);
                Assert.DoesNotContain("Result: Succeeded", output);
                Assert.Equal(1, host.ExitCode);
            }
        }
    }
}
