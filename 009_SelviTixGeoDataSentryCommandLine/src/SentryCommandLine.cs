/*
 * Console entry point for a Sentry run. It parses and validates the arguments, starts logging and
 * registers the license key manager. Then, inside an Esri license scope, it deserializes the suite
 * file, connects to the geodatabase and runs the suites as one queued run, printing progress and
 * the report location. Argument, license and other failures each get their own console message,
 * and the key manager is unregistered in the finally block whatever happens.
 */
using System;
using System.IO;
using System.Reflection;

using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Runs;

namespace SelviTix.GeoData.Sentry.CommandLine
{
    public class SentryCommandLine
    {
        private static void UnloadKeyManager()
        {
            License.KeyManager.UnRegister();
        }

        /// <summary>
        /// Every key manager setting is assigned before Register is called; UnloadKeyManager undoes
        /// the registration.
        /// </summary>
        private static void LoadKeyManager()
        {
            License.KeyManager.ExecutablePath = Assembly.GetExecutingAssembly().Location;
            License.KeyManager.LicenseServerPort = SentrySettings.Default.LicenseServerPort;
            License.KeyManager.LicenseServerAddress = SentrySettings.Default.LicenseServerAddress.Trim();
            License.KeyManager.StandaloneLicenseKey = Keys.StandaloneLicenseKey;
            License.KeyManager.NetworkLicenseKey = Keys.NetworkLicenseKey;
            License.KeyManager.ProgramId = 0;
            License.KeyManager.ModuleId = 0;
            License.KeyManager.Register();
        }

        /// <summary>
        /// Validation runs before Logger.Initialize, so argument errors reach the user only through
        /// ShowUsage, and the finally block calls UnloadKeyManager even when LoadKeyManager was
        /// never reached.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Prints any exception that none of the catch blocks below handles.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

            try
            {
                var sentryArgs = SentryArgs.Create(args);

                sentryArgs.Validate();

                // initialize the logger
                Logger.Initialize(sentryArgs.LogDir, sentryArgs.LogName, 500, sentryArgs.LogLevel);

                LoadKeyManager();

                // The Esri license is held for the whole run and released when this block ends,
                // after ExecuteSynchronous has returned.
                using (var license = new EsriLicense())
                {
                    SentrySettings.Default.LastConnection = sentryArgs.ConnectionString;

                    // Failures from here on are only logged as Sentry failed and not rethrown, so
                    // none of the outer console messages appear for them.
                    try
                    {
                        ISerializer s = new Serializer();
                        var runSuites = (RunSuites)s.Deserialize(sentryArgs.LhFile, typeof(RunSuites));

                        Console.WriteLine("Connecting to {0}", sentryArgs.ConnectionString);

                        // connect to the source geodatabase
                        SessionManager.Instance.GeodatabaseManager.Connect(sentryArgs.ConnectionString, sentryArgs.DbOwner);

                        var queueResult = new RunQueue();

                        var runHasCompleted = false;

                        // Prints the report location and random-sample status when the queued run
                        // finishes; an exception here, such as a Result that is not a
                        // QueueRunResult, is printed rather than propagated.
                        queueResult.ItemCompletedEvent += run =>
                        {
                            Console.WriteLine();
                            Console.WriteLine();

                            try
                            {
                                Console.WriteLine("Report Location: " + ((QueueRunResult)run.Result).ReportUrl);
                                Console.WriteLine("GDRS Status: " + run.Data.RandomSampleDetails);

                                runHasCompleted = true;
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                        };

                        // The -gdrs flag becomes GenerateRandomSample on the run data.
                        var data = new RunQueueData(sentryArgs.ReportName, sentryArgs.ReportDir, runSuites.Data, sentryArgs.MaxErrors, sentryArgs.ExportAllErrors, sentryArgs.ExportSpreadsheet) {GenerateRandomSample = sentryArgs.Gdrs};

                        Console.WriteLine("Total Tests: {0}", (data.TestCount + 1));

                        Console.WriteLine("Running: ");

                        var execution = new QueueRun(data);

                        // Subscribed before execution starts so that each progress update is
                        // printed.
                        execution.UpdateEvent += RunQueueDataUpdateEventHandler;

                        queueResult.ExecuteSynchronous(execution);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Sentry failed", ex);
                    }
                }
            }
            catch (SentryArgsException ex)
            {
                ShowUsage(ex);
            }
            catch (EsriLicenseException ex)
            {
                Logger.Error(ex);

                Console.WriteLine();
                Console.WriteLine("Failed to initialize ESRI License.  Check log for details.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);

                Console.WriteLine();
                Console.WriteLine("Exception occured during run. Check log for details. ");
                Console.WriteLine("Exception Message: " + ex.Message);
            }
            finally
            {
                UnloadKeyManager();
            }
        }

        private static void RunQueueDataUpdateEventHandler(Run<RunQueueData> run)
        {
            var qRun = (QueueRun)run;

            if (qRun.State == RunState.Running)
                Console.Write($"..{qRun.RunNumberExecuting + 1}");
        }

        /// <summary>
        /// Shows the argument error and the flag list, then waits for Enter before Main goes on to
        /// its finally block.
        /// </summary>
        private static void ShowUsage(SentryArgsException ex)
        {
            Console.WriteLine();
            Console.WriteLine(ex.Message);
            Console.WriteLine();

            Console.WriteLine("SentryCommandLine -l <lh suite file> -c <connection file> -reportdir <dir> -reportname <name> -loglevel [Error|Info|Debug] -logdir <logdir> -logname <logname> -gdrs [true|false]");
            Console.WriteLine("\t-l : Required - Location of the <file>.lh sentry suites file.");
            Console.WriteLine("\t-c : Required - Location of the connection file.");
            Console.WriteLine("\t-reportdir : Required - Location to write report");
            Console.WriteLine("\t-reportname : Required - Name of report");
            Console.WriteLine("\t-gdrs : Optional - Write errors to GDRS table (false is default)");
            Console.WriteLine("\t-maxerrors : Optional - Errors written to report (200 is default)");
            Console.WriteLine("\t-loglevel : Optional - Either Error, Info, or Debug (Info is default)");
            Console.WriteLine("\t-logname : Optional - Log file name (SentryCommandLine.log is default)");
            Console.WriteLine("\t-logdir : Optional - Log file location (current dir of exe is default)");
            Console.WriteLine("\t-exportallerrors : Optional - Export the entire error set (rather than the maximum error level)");
            Console.WriteLine("\t-exportspreadsheet : Optional - Export the report spreadsheet with all errors");

            //Pause so that user can see the message
            Console.ReadLine();

            return;
        }

        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // IsTerminating only changes the prefix; a null ExceptionObject prints the prefix
            // alone.
            if (e.IsTerminating)
                Console.WriteLine("Unhandled Fatal Exception: " + e.ExceptionObject?.ToString());
            else
                Console.WriteLine("Unhandled Exception: " + e.ExceptionObject?.ToString());
        }
    }
}
