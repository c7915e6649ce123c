/*
 * Runs the built console program in a child process under mono, from the test output folder, and
 * checks what it writes to standard output. A full set of arguments is expected to stop at the
 * licence check, before any connection is made or any report folder is written. A missing required
 * argument is expected to print the usage text without reaching the licence check.
 */
using System.Diagnostics;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Cli
{
    /// <summary>
    /// The GeoData Sentry console program started as a user starts it (see the README), on the example files of
    /// 009_SelviTixGeoDataSentryCommandLine/example.
    /// </summary>
    public class SentryCommandLineTests
    {
        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        private static string Start(params string[] args)
        {
            // Each argument is wrapped in double quotes so that a path with spaces stays one
            // argument.
            var psi = new ProcessStartInfo("mono")
            {
                Arguments = "\"" + Path.Combine(Folder, "SentryCommandLine.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder
            };
            // MONO_IOMAP=all has mono map path separators and letter case when the program opens
            // files.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(psi))
            {
                // The usage text waits for Enter.
                process.StandardInput.Close();
                // Reading all of the output before WaitForExit keeps the child from blocking on a
                // full output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void Start_StopsAtTheLicence()
        {
            string gdb = TestGdb.Create(Path.Combine("..", "Cli", "example.sql"), "example");
            string reportDir = Path.GetDirectoryName(gdb);

            string output = Start("-l", Path.Combine(Folder, "Cli", "example.lh"), "-c", gdb, "-reportdir", reportDir, "-reportname", "run1");

            Assert.Contains("Exception Message: Failed to validate license. No licence key service is available.", output);
            Assert.DoesNotContain("Connecting to", output);
            // No run1 report folder may appear, which shows the run stopped before it wrote a
            // report.
            Assert.False(Directory.Exists(Path.Combine(reportDir, "run1")));
        }

        [Fact]
        public void Start_WithoutARequiredArgument_PrintsTheUsageText()
        {
            string output = Start("-l", "suites.lh", "-c", "/tmp/x.gdb", "-reportdir", "/tmp");

            Assert.Contains("Required argument -reportname not supplied.", output);
            Assert.Contains("\t-l : Required - Location of the <file>.lh sentry suites file.", output);
            Assert.DoesNotContain("license", output);
        }
    }
}
