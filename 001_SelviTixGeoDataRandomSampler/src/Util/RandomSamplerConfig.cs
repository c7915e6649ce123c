/*
 * A lazily created singleton that reads settings through LhConfiguration from the config file next
 * to its own assembly. The error type and reviewer lists are parsed from comma-separated values on
 * first access and then cached; the license values are read again on each access.
 */
using System;
using System.Linq;
using SelviTix.Desktop.Config;
using System.Reflection;

namespace SelviTix.GeoData.RandomSampler.Util
{
    public class RandomSamplerConfig
    {
        private static RandomSamplerConfig instance;
        private readonly LhConfiguration config;
        private String[] errorTypes;
        private string[] reviewers;

        private RandomSamplerConfig()
        {
            // this intances always looks for a random sampler config file
            // speciffically.
            var assemblyLocation = this.GetType().Assembly.Location;
            // Appends ".config" to the full assembly path, so Sampler.dll reads
            // Sampler.dll.config.
            var location = assemblyLocation + ".config";
            config = new LhConfiguration(location);
        }

        public static RandomSamplerConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RandomSamplerConfig();
                }
                return instance;
            }
        }

        /// <summary>
        /// Cached after the first read, so every caller gets the same array instance and a change
        /// made to it is seen by all.
        /// </summary>
        public string[] ErrorTypes
        {
            get
            {
                if (errorTypes == null)
                {
                    errorTypes = ReadCsvAsStringArray("ErrorTypes");
                }
                return errorTypes;
            }
        }

        public string[] Reviewers
        {
            get
            {
                if (reviewers == null)
                {
                    reviewers =ReadCsvAsStringArray("Reviewers");
                }
                return reviewers;
            }
        }

        public string LicenseServerAddress
        {
            get { return TryGet("LicenseServerAddress", string.Empty); }
        }

        /// <summary>
        /// Null when the key is empty, is not numeric or throws when read; "8080" gives 8080, while
        /// "port" gives null.
        /// </summary>
        public int? LicenseServerPort
        {
            get
            {
                int? port = null;
                try
                {
                    var portString = config["LicenseServerPort"];
                    int i;
                    if (!string.IsNullOrEmpty(portString) && int.TryParse(portString, out i))
                    {
                        port = i;
                    }
                }
                catch { }
                return port;
            }
        }


        /// <summary>
        /// Returns the stored value when it is non-empty, defaultValue only when the read throws,
        /// and an empty string otherwise.
        /// </summary>
        internal string TryGet(string key, string defaultValue)
        {
            string val = string.Empty;
            try
            {
                var valueString = config[key];
                if (!string.IsNullOrEmpty(valueString))
                {
                    val = valueString;
                }
            }
            catch
            {
                val = defaultValue;
            }

            return val;
        }

        /// <summary>
        /// Splits without trimming and keeps empty entries, so "A, B" gives "A" and " B", and
        /// "A,,B" gives three items; a missing or empty value gives an empty array. Unlike TryGet,
        /// a read that throws is not caught here.
        /// </summary>
        private string[] ReadCsvAsStringArray(string key)
        {
            string commaSeparatedValues = config[key];
            string[] result = new string[] { };
            if (!string.IsNullOrEmpty(commaSeparatedValues))
            {
                // if we have a comma, use that as the splittier
                // otherwise put it in a one element array

                if (commaSeparatedValues.Contains(","))
                {
                    result = commaSeparatedValues.Split(',');
                }
                else
                {
                    result = new string[] { commaSeparatedValues };
                }
            }
            return result;
        }
    }
}
