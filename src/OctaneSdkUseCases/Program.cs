/*
 * Starts the window and owns the single reader connection. Lukijan_ohjelma connects to
 * READER_HOSTNAME, which the window sets, applies report settings and hooks
 * PaaIkkuna.Luku_tapahtui to tag reports. Lukijan_lopetus stops the reader and releases it.
 */
using System;
using Impinj.OctaneSdk;
using ImpinjListener;

using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace OctaneSdkUseCases
{
	static class Program
	{
		public static String READER_HOSTNAME;
    /// <summary>
    /// Null when no reader is running; a start is possible only then.
    /// </summary>
    private static ImpinjReader lue_nyt;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new PaaIkkuna());
        }

        public static void Lukijan_ohjelma()
        {
            // A second start while a reader is held does nothing.
            if (lue_nyt == null)
            {
                lue_nyt = new ImpinjReader();
                try
                {
                lue_nyt.ConnectionLost += OnReaderConnectionLost;
                lue_nyt.ConnectionRestored += OnReaderConnectionRestored;
                lue_nyt.Connect(READER_HOSTNAME);
                Settings settings = lue_nyt.QueryDefaultSettings();
                ReportConfig report = settings.Report;
                // Luku_tapahtui reads the antenna port for channel codes and the seen time for
                // repeat filtering, so both must stay in the reports.
                report.IncludeAntennaPortNumber = true;
                settings.ReaderMode = ReaderMode.MaxThroughput;
                report.IncludeSeenTime = true;
                report.IncludeChannel = true;
                settings.SearchMode = SearchMode.DualTarget;
                report.Mode = ReportMode.Individual;
                lue_nyt.ApplySettings(settings);
                // Assign the TagsReported event handler. This specifies which method to call
                // when tags reports are available.
                lue_nyt.TagsReported += PaaIkkuna.Luku_tapahtui;

                // Start reading.
                lue_nyt.Start();
                }
                catch
                {
                    // A reader that failed to connect or to take its settings is released, so
                    // the next call builds a fresh one.
                    ImpinjReader kesken = lue_nyt;
                    lue_nyt = null;
                    // The field is cleared before Disconnect, so it is already null when the
                    // exception is rethrown.
                    kesken.Disconnect();
                    throw;
                }
            }
        }

        public static void Lukijan_lopetus()
        {
            if (lue_nyt != null)
            {

                lue_nyt.Stop();
                lue_nyt.Disconnect();
                lue_nyt = null;
                // A fixed one-second wait after disconnecting.
                System.Threading.Thread.Sleep(1000); // Wait before exiting.
                Console.WriteLine("Lukija pysäytetty.");
            }
        }

        static void OnReaderConnectionLost(ImpinjReader reader)
        {
        }
        static void OnReaderConnectionRestored(ImpinjReader reader)
        {
            Console.WriteLine("Reader {0} connection restored!", reader.Address);
        }
    }
}
