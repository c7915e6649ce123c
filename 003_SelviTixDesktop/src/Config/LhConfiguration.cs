/*
 * Loads an XML configuration file once and exposes its values by key. The constructor reads every
 * add element under /configuration/appSettings into a dictionary and keeps the parsed XmlDocument,
 * so GetConfigSection can read other sections later without reloading the file. The indexer is the
 * single lookup path: ParseInt, ParseLong, ParseDouble and ParseCsvAsStringArray all go through
 * it, so a missing key raises LhException before any parsing is tried. Load and read failures are
 * wrapped in LhException with the file path.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace SelviTix.Desktop.Config
{
    public class LhConfiguration
    {
        /// <summary>
        /// Kept only for use in error messages.
        /// </summary>
        readonly string configFile;
        /// <summary>
        /// Filled from appSettings by the constructor; when a key appears twice, the later add
        /// element overwrites the earlier one.
        /// </summary>
        readonly IDictionary<String, String> configuration = new Dictionary<String, String>();
        readonly XmlDocument document;

        public LhConfiguration(String configFile)
        {
            this.configFile = configFile;
            try
            {
                document = new XmlDocument();
                // A null resolver stops the loader from fetching external resources such as DTDs
                // or entities that the file references.
                document.XmlResolver = null;
                document.Load(configFile);
                XmlNodeList nodes = document.SelectNodes("/configuration/appSettings/add");
                
                if (nodes != null)
                {
                    String key;
                    String value;
                    foreach (XmlNode node in nodes)
                    {
                        // An add element without a key or value attribute makes the lookup null,
                        // and the resulting NullReferenceException is caught below and rethrown as
                        // LhException.
                        key = node.Attributes["key"].Value;
                        value = node.Attributes["value"].Value;
                        configuration[key] = value;
                    }
                }
            }
            catch (Exception e)
            {
                throw new LhException("Failed to load configuration file " + configFile + ". " + e.Message, e);
            }
        }

        public IDictionary<String, String> GetConfigSection(String sectionName)
        {
            IDictionary<String, String> subConfig = new Dictionary<String, String>();
            try
            {
                if (document != null)
                {
                    // The section name goes straight into the XPath, so
                    // GetConfigSection("appSettings") returns the same pairs the indexer sees. A
                    // section with no add elements yields an empty dictionary.
                    XmlNodeList nodes = document.SelectNodes(string.Format("/configuration/{0}/add", sectionName));
                    if (nodes != null)
                    {
                        String key;
                        String value;
                        foreach (XmlNode node in nodes)
                        {
                            key = node.Attributes["key"].Value;
                            value = node.Attributes["value"].Value;
                            subConfig[key] = value;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new LhException("Failed to get config document section " + sectionName + " from config file " + configFile + ". " + e.Message, e);
            }

            return subConfig;
        }

        public String this[string key]
        {
            get
            {
                String value;
                // A missing key throws rather than returning null, so callers never see an absent
                // setting as an empty value.
                if (configuration.ContainsKey(key))
                {
                    value = configuration[key];
                }
                else 
                {
                    throw new LhException(key + " not configured within the SelviTix.config file at " + configFile +".");
                }
                return value;
            }
        }

        public int ParseInt(string key)
        {
            String stringValue = this[key];
            int parsedValue;

            // TryParse uses the current culture. Text such as "abc", or a number beyond Int32
            // range, fails here and becomes LhException.
            if (!Int32.TryParse(stringValue, out parsedValue))
            {
                throw new LhException("Unable to parse float value from SelviTix configuration for key " + key);
            }

            return parsedValue;
        }

        public long ParseLong(string key)
        {
            String stringValue = this[key];
            long parsedValue;

            if (!Int64.TryParse(stringValue, out parsedValue))
            {
                throw new LhException("Unable to parse float value from SelviTix configuration for key " + key);
            }

            return parsedValue;
        }

        public double ParseDouble(string key)
        {
            String stringValue = this[key];
            double parsedValue;

            if (!Double.TryParse(stringValue, out parsedValue))
            {
                throw new LhException("Unable to parse float value from SelviTix configuration for key " + key);
            }

            return parsedValue;
        }

        public string[] ParseCsvAsStringArray(string key)
        {
            String csvString = this[key];
            String[] csvStringArray = new String[0];

            // An empty value returns a zero-length array. Items are not trimmed and empty items
            // are kept, so "a, b,,c" gives "a", " b", "" and "c".
            if (!String.IsNullOrEmpty(csvString))
            {
                if (csvString.Contains(","))
                {
                    csvStringArray = csvString.Split(',');
                }
                else
                {
                    csvStringArray = new string[]{csvString};
                }
            }

            return csvStringArray;
        }

        public static String ExtractConfigFileLocation(Assembly assembly)
        {
            // Appends .config to the assembly's full path, so an assembly loaded from Tools.dll
            // gives Tools.dll.config in the same folder.
            return assembly.Location + ".config";
        }
    }
}
