/*
 * Runs each built add-in in a separate host process against a sample model and checks what the
 * host prints and its exit code. RunHost finds the solution root, starts the host under mono with
 * the add-in, the model and a button to press, and returns its standard output. The theory then
 * checks that start-up succeeded, that the button was registered, and that the licence refused the
 * command.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BrinoNo.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Starts the host with the add-in on the sample model, presses the button and returns what
        /// the host printed and its exit code.
        /// </summary>
        internal static string RunHost(string part, string assembly, string button, out int exitCode)
        {
            // Climbs up from the test assembly's folder until a folder holds BrinoNo.slnx, so the
            // tests must run from build output that sits somewhere below the solution root.
            string root = Path.GetDirectoryName(typeof(HostTests).Assembly.Location);
            while (!File.Exists(Path.Combine(root, "BrinoNo.slnx")))
                root = Path.GetDirectoryName(root);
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
                // Output is read to the end before waiting, so the host cannot block on a full
                // output pipe while the test waits for it to exit.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                exitCode = host.ExitCode;
                return output;
            }
        }

        [Theory]
        [InlineData("009_BrinoNoRevitDocumentation", "BrinoNo.Revit.Documentation", "Sheets")]
        [InlineData("010_BrinoNoRevitDynamicLegend", "BrinoNo.Revit.DynamicLegend", "Load Example Tags")]
        [InlineData("011_BrinoNoRevitExcel2R", "BrinoNo.Revit.Excel2R", "Create Tables from Excel")]
        [InlineData("018_BrinoNoRevitSmartDimensions", "BrinoNo.Revit.SmartDimensions", "Insert Dimensions (Default Settings)")]
        public void HostStartsTheAddInAndTheLicenceRefusesItsCommand(string part, string assembly, string button)
        {
            string output = RunHost(part, assembly, button, out int exitCode);

            // Only the log before "Ribbon:" is searched, so this "Succeeded" must come from
            // start-up and not from the command. If "Ribbon:" is missing, IndexOf gives -1 and
            // Substring throws, which fails the test.
            Assert.Contains("Succeeded", output.Substring(0, output.IndexOf("Ribbon:")));
            Assert.Contains($"PushButton \"{button}\"", output);
            Assert.Contains("licence", output);
            // The command's own result must not be a success: the licence message has to be what
            // stopped it, and the host reports this with exit code 1.
            Assert.DoesNotContain("Result: Succeeded", output);
            Assert.Equal(1, exitCode);
        }
    }
}
