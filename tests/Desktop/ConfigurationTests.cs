/*
 * Checks two desktop helpers against real files in temporary locations. The first is
 * LhConfiguration, which reads appSettings from an assembly's config file and rejects missing
 * files or keys. The second is the logger that LhLoggerFactory builds, which writes a named log
 * file in a given folder. The logger test clears the factory's static field first so that the XML
 * written here is what configures log4net.
 */
using System.Reflection;
using SelviTix.Desktop;
using SelviTix.Desktop.Config;
using SelviTix.Desktop.Logging;
using Xunit;

namespace SelviTix.Tests.Desktop
{
    public class ConfigurationTests
    {
        [Fact]
        public void LhConfigurationReadsTheAppSettingsOfAnAssemblysConfigFile()
        {
            // The path is derived from the assembly, so the file is written exactly where
            // LhConfiguration looks; the finally block deletes it so later runs start without it.
            string configFile = LhConfiguration.ExtractConfigFileLocation(typeof(LhConfiguration).Assembly);
            File.WriteAllText(configFile, "<configuration><appSettings><add key=\"Reviewers\" value=\"Ana,Bo\" /></appSettings></configuration>");
            try
            {
                var configuration = new LhConfiguration(configFile);

                Assert.Equal("Ana,Bo", configuration["Reviewers"]);
                // A key absent from appSettings raises LhException instead of returning a value.
                Assert.Throws<LhException>(() => configuration["ErrorTypes"]);
            }
            finally
            {
                File.Delete(configFile);
            }
        }

        [Fact]
        public void LhConfigurationReportsAMissingFile()
        {
            // Only the file is missing here; the temp folder exists, so the failure comes from
            // loading the file itself.
            var e = Assert.Throws<LhException>(() => new LhConfiguration(Path.Combine(Path.GetTempPath(), "missing.dll.config")));
            Assert.StartsWith("Failed to load configuration file", e.Message);
        }

        [Fact]
        public void LhLoggerFactorysLoggerWritesTheLogFileInTheGivenFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string configFile = Path.Combine(folder, "sampler.dll.config");
            File.WriteAllText(configFile, $@"<configuration>
  <log4net>
    <appender name=""LogFileAppender"" type=""log4net.Appender.FileAppender"">
      <file value=""{Path.Combine(folder, "configured.log")}"" />
      <layout type=""log4net.Layout.PatternLayout""><conversionPattern value=""%level %message%newline"" /></layout>
    </appender>
    <root><level value=""ALL"" /><appender-ref ref=""LogFileAppender"" /></root>
  </log4net>
</configuration>");
            // The factory configures log4net once per process; start from scratch whatever ran before.
            typeof(LhLoggerFactory).GetField("log", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // The assertion reads sampler.log in the given folder, not configured.log named in the
            // XML, so the arguments decide which file is written.
            ILhLogger logger = LhLoggerFactory.Create(configFile, "sampler.log", folder);
            logger.Error("Sample could not be saved.");

            // The layout pattern "%level %message%newline" turns the Error call into the line
            // "ERROR Sample could not be saved.".
            Assert.Contains("ERROR Sample could not be saved.", File.ReadAllText(Path.Combine(folder, "sampler.log")));
        }
    }
}
