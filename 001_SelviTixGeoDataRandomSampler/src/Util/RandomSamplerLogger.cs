/*
 * Its static constructor builds a single logger that writes RandomSampler.log, using the config
 * file found for this assembly; Instance returns that logger.
 */
using System.Reflection;
using SelviTix.Desktop.Config;
using SelviTix.Desktop.Logging;
using System.IO;

namespace SelviTix.GeoData.RandomSampler.Util
{
    public class RandomSamplerLogger
    {
        private static readonly ILhLogger Logger;

        static RandomSamplerLogger()
        {
            // Takes this class's assembly, so the config file used is the one that belongs to this
            // assembly.
            var randomSamplerAssembly = new RandomSamplerLogger().GetType().Assembly;
            var configFileLocation = LhConfiguration.ExtractConfigFileLocation(randomSamplerAssembly);
            const string logFileName = "RandomSampler.log";
            Logger = LhLoggerFactory.Create(configFileLocation, logFileName);
        }

        public static ILhLogger Instance
        {
            get
            {
                return Logger;
            }
        }
    }
}
