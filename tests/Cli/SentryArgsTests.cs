/*
 * Checks how SentryArgs.Create turns an argument array into settings and how Validate rejects
 * locations that do not exist. The first test feeds flag/value pairs, including repeated flags,
 * values the parser cannot use and a flag with no value, and compares each parsed property with
 * the value or default it expects. The Validate tests build a throwaway folder under the temp
 * path, so each named location either exists or is moved into a subfolder that is never created.
 */
using SelviTix.GeoData.Sentry.CommandLine;
using Xunit;

namespace SelviTix.Tests.Cli
{
    /// <summary>
    /// The console program's argument rules: flag/value pairs, defaults, and the checks of the named locations.
    /// </summary>
    public class SentryArgsTests
    {
        [Fact]
        public void Create_ReadsPairsAndFallsBackToDefaults()
        {
            // The upper-case -C is expected to set the connection string just as -c does. The
            // second -l is expected to replace the first, and -exportspreadsheet is the last item,
            // with no value after it.
            var args = SentryArgs.Create(new[]
            {
                "-C", "a.gdb", "-l", "x.lh", "-l", "y.lh", "-reportname", "r", "-reportdir", "d", "-o", "",
                "-loglevel", "debug", "-logdir", "logs", "-maxerrors", "abc", "-exportallerrors", "TRUE", "-gdrs", "yes",
                "-exportspreadsheet"
            });

            Assert.Equal("a.gdb", args.ConnectionString);
            Assert.Equal("y.lh", args.LhFile);
            Assert.Equal("", args.DbOwner);
            Assert.Equal("Debug", args.LogLevel);
            Assert.Equal(@"logs\", args.LogDir);
            Assert.Equal("SentryCommandLine.log", args.LogName);
            // The value abc cannot be read as a number, so the default of 200 is expected to
            // remain. Likewise -gdrs yes is expected to give false, while -exportallerrors TRUE
            // gives true.
            Assert.Equal(200, args.MaxErrors);
            Assert.True(args.ExportAllErrors);
            Assert.False(args.Gdrs);
            Assert.False(args.ExportSpreadsheet);

            // An unknown level such as trace is expected to fall back to Info.
            Assert.Equal("Info", SentryArgs.Create(new[] { "-c", "a", "-l", "b", "-reportname", "r", "-reportdir", "d", "-loglevel", "trace" }).LogLevel);
        }

        [Theory]
        [InlineData("gdb", "File geodatabase (")]
        [InlineData("lh", "SelviTix Suite file (")]
        [InlineData("logdir", "Log Dir (")]
        [InlineData("reportdir", "Report Dir (")]
        public void Validate_RejectsAMissingLocation(string missing, string message)
        {
            string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "x.gdb"));
            File.WriteAllText(Path.Combine(folder, "x.lh"), "");
            var paths = new Dictionary<string, string>
            {
                ["gdb"] = Path.Combine(folder, "x.gdb"), ["lh"] = Path.Combine(folder, "x.lh"), ["logdir"] = folder, ["reportdir"] = folder
            };
            // Moves the chosen location into a subfolder named missing, keeping its last name. For
            // logdir the folder itself becomes folder/missing/selvitix-<guid>.
            paths[missing] = Path.Combine(folder, "missing", Path.GetFileName(paths[missing]));

            var args = SentryArgs.Create(new[]
            {
                "-c", paths["gdb"], "-l", paths["lh"], "-logdir", paths["logdir"], "-reportdir", paths["reportdir"], "-reportname", "r"
            });

            var e = Assert.Throws<SentryArgsException>(() => args.Validate());
            Assert.StartsWith(message, e.Message);
        }

        [Fact]
        public void Validate_LeavesAConnectionFileToTheConnection()
        {
            string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "x.lh"), "");

            var args = SentryArgs.Create(new[]
            {
                "-c", Path.Combine(folder, "missing.sde"), "-l", Path.Combine(folder, "x.lh"), "-logdir", folder, "-reportdir", folder,
                "-reportname", "r"
            });

            // The test passes when Validate does not throw. A .sde path that does not exist is not
            // checked by Validate.
            args.Validate();
        }
    }
}
