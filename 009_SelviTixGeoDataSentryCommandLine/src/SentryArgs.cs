/*
 * Turns the command-line tokens into typed run options by pairing them into a case-insensitive
 * flag-to-value dictionary and then reading each option from it. A helper either throws for a
 * missing required flag or falls back to a default for a missing or unrecognised optional one.
 * Create only parses and never touches the disk, so callers must call Validate afterwards to check
 * the named paths. Both report problems as SentryArgsException, which Main turns into the usage
 * screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelviTix.GeoData.Sentry.CommandLine
{
    class SentryArgs
    {
        //Private Constructor - use the create method
        private SentryArgs()
        {
        }

        internal string ConnectionString { get; set; }

        internal string LhFile { get; set; }

        /// <summary>
        /// Read through the two-argument FindArg, so this is an empty string, not null, when -o is
        /// absent.
        /// </summary>
        internal string DbOwner { get; set; }

        /// <summary>
        /// After Create this is Info, Error or Debug in exactly that casing, whatever case the user
        /// typed.
        /// </summary>
        internal string LogLevel { get; set; }

        internal string LogDir { get; set; }

        internal string LogName { get; set; }

        internal string ReportName { get; set; }

        internal string ReportDir { get; set; }

        internal bool Gdrs { get; set; }

        public int MaxErrors { get; set; }

        public bool ExportAllErrors { get; set; }

        public bool ExportSpreadsheet { get; set; }
            
        /// <summary>
        /// FindArgAsBool accepts only these spellings, compared case-insensitively; anything else,
        /// such as yes or 1, leaves the default.
        /// </summary>
        private static readonly string[] BooleanValidValues = new string[] {"true", "false"};

        internal static SentryArgs Create(string[] args)
        {
            var dict = CreateArgsDictionary(args);

            var logDir = FindArg("-logdir", dict, $".{Path.DirectorySeparatorChar}");

            // Appends a backslash so a file name can be joined straight on, e.g. C:\logs becomes
            // C:\logs\ while C:\logs\ is left alone.
            if (!logDir.EndsWith(@"\"))
            {
                logDir += @"\";
            }

            // The initializer runs in order, so the first missing required flag among -c, -l,
            // -reportname and -reportdir is the one named in the exception.
            var sentryArgs = new SentryArgs
            {
                ConnectionString = FindRequiredArg("-c", dict),
                LhFile = FindRequiredArg("-l", dict),
                ReportName = FindRequiredArg("-reportname", dict),
                ReportDir = FindRequiredArg("-reportdir", dict),
                DbOwner = FindArg("-o", dict),
                LogLevel = FindArg("-loglevel", dict, "Info", "Info", "Error", "Debug"),
                LogDir = logDir,
                LogName = FindArg("-logname", dict, "SentryCommandLine.log"),
                Gdrs = FindArgAsBool("-gdrs", dict, false),
                MaxErrors = FindArgAsInt("-maxerrors", dict, 200),
                ExportAllErrors = FindArgAsBool("-exportallerrors", dict, false),
                ExportSpreadsheet = FindArgAsBool("-exportspreadsheet", dict, false)
            };

            return sentryArgs;
        }

        private static int FindArgAsInt(string key, IDictionary<string, string> argsDictionary, int defaultValue)
        {
            var returnVal = defaultValue;

            try
            {
                // A missing key throws from the indexer and the catch keeps the default; a failed
                // TryParse writes 0 into returnVal, so the default is restored here, e.g.
                // -maxerrors abc gives 200.
                if (!int.TryParse(argsDictionary[key], out returnVal))
                {
                    returnVal = defaultValue;
                }
            }
            catch
            {
                // noop
            }

            return returnVal;
        }

        private static bool FindArgAsBool(string key, IDictionary<string, string> argsDictionary, bool defaultValue)
        {
            bool returnVal = defaultValue;

            try
            {
                string valAsString = argsDictionary[key];

                // Parses only true or false in any case, e.g. TRUE, which bool.TryParse also
                // accepts; other text skips the parse and the default stays.
                if (BooleanValidValues.FirstOrDefault(item => string.Compare(item, valAsString, true) == 0) != null)
                {
                    bool.TryParse(valAsString, out returnVal);
                }

            }
            catch
            {
                returnVal = defaultValue;
            }

            return returnVal;
        }

        private static string FindRequiredArg(string key, IDictionary<string, string> argsDictionary)
        {
            try
            {
                return argsDictionary[key];
            }
            catch
            {
                // The indexer throws for an absent key, and this becomes a SentryArgsException
                // naming the flag, which Main shows with the usage text.
                throw new SentryArgsException(
                    string.Format("Required argument {0} not supplied.", key));
            }
        }

        private static string FindArg(string key, IDictionary<string, string> argsDictionary)
        {
            try
            {
                return argsDictionary[key];
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string FindArg(string key, IDictionary<string, string> argsDictionary, string defaultValue, params string[] validValues)
        {
            string returnVal;

            try
            {
                returnVal = argsDictionary[key];

                // With allowed values given, the match ignores case and returns the list's own
                // spelling, e.g. -loglevel debug gives Debug, while an unlisted value gives the
                // default; with none given, the raw value is returned.
                if (validValues.Length > 0)
                {
                    if (validValues.FirstOrDefault(item => item?.ToUpper() == returnVal?.ToUpper()) == null)
                    {
                        returnVal = defaultValue;
                    }
                    else
                    {
                        returnVal = validValues.First(item => item?.ToUpper() == returnVal?.ToUpper());
                    }
                }
            }
            catch
            {
                returnVal = defaultValue;
            }

            return returnVal;
        }

        private static IDictionary<string, string> CreateArgsDictionary(string[] args)
        {
            // -C and -c count as the same flag, and a repeated flag keeps its last value.
            var returnVal = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var valueArray = args;

            for (var i = 0; i < valueArray.Length; i++)
            {
                var item = valueArray[i];
                // Each pass takes two tokens, a flag and its value, and a trailing token with no
                // value is dropped. A flag given without a value takes the next flag as its value,
                // e.g. -gdrs -c x maps -gdrs to -c and leaves x unpaired.
                if (++i >= valueArray.Length) continue;
                var qualifier = valueArray[i];
                // An empty value is skipped, so its flag counts as absent and the default applies.
                if (!string.IsNullOrEmpty(qualifier))
                {
                    returnVal[item] = qualifier;
                }
            }

            return returnVal;
        }

        public void Validate()
        {

            //Validate the locations of the supplied files and directories
            if (!File.Exists(ConnectionString))
            {
                // A connection string that is not an existing file passes unless it ends in .gdb
                // (any case) with no such directory, since a file geodatabase is a folder, or
                // Path.GetExtension returns null, which happens only for a null path.
                var extension = Path.GetExtension(ConnectionString);

                if (extension != null)
                {
                    if (extension.ToUpper() == ".GDB" && !Directory.Exists(ConnectionString))
                    {
                        throw new SentryArgsException($"File geodatabase ({ConnectionString}) does not exist or you do not have the correct permissions to access.");
                    }
                }
                else
                {
                    throw new SentryArgsException($"Connection file ({ConnectionString}) does not exist or you do not have the correct permissions to access.");
                }
            }

            if (!File.Exists(LhFile))
            {
                throw new SentryArgsException($"SelviTix Suite file ({LhFile}) does not exist or you do not have the correct permissions to access.");
            }

            if (!Directory.Exists(LogDir))
            {
                throw new SentryArgsException($"Log Dir ({LogDir}) does not exist or you do not have the correct permissions to access.");
            }

            if (!Directory.Exists(ReportDir))
            {
                throw new SentryArgsException($"Report Dir ({ReportDir}) does not exist or you do not have the correct permissions to access.");
            }

            return;
        }
    }
}
