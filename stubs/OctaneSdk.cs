// Stand-in for the Impinj reader SDK (Impinj.OctaneSdk) and the reader device, which NuGet
// does not serve. Only the members that ImpinjListener calls. The "reader" is any TCP server on
// port 5084 that writes one tag a line: "<EPC in hex> <antenna port>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Impinj.OctaneSdk
{
    public enum ReaderMode { MaxThroughput }
    public enum SearchMode { DualTarget }
    public enum ReportMode { Individual }

    public class ReportConfig
    {
        public bool IncludeAntennaPortNumber;
        public bool IncludeSeenTime;
        public bool IncludeChannel;
        public ReportMode Mode;
    }

    public class Settings
    {
        public ReportConfig Report = new ReportConfig();
        public ReaderMode ReaderMode;
        public SearchMode SearchMode;
    }

    public class TagData
    {
        readonly string heksana;
        public TagData(string heksana) { this.heksana = heksana.ToUpperInvariant(); }
        public string ToHexString() { return heksana; }
    }

    public class ImpinjTimestamp
    {
        /// <summary>Microseconds since 1970-01-01 UTC.</summary>
        public ulong Utc;
    }

    public class Tag
    {
        public TagData Epc;
        public ImpinjTimestamp LastSeenTime;
        public bool IsAntennaPortNumberPresent;
        public ushort AntennaPortNumber;
    }

    public class TagReport
    {
        public List<Tag> Tags = new List<Tag>();
    }

    public class ImpinjReader
    {
        public string Address { get; private set; }
        public event Action<ImpinjReader> ConnectionLost;
        public event Action<ImpinjReader> ConnectionRestored;
        public event Action<ImpinjReader, TagReport> TagsReported;

        TcpClient yhteys;
        Settings asetukset = new Settings();
        volatile bool luetaan;
        volatile bool suljettu;

        /// <summary>Opens the connection to the reader at address, port 5084. Throws on failure.</summary>
        public void Connect(string address)
        {
            Address = address;
            yhteys = new TcpClient(address, 5084);
            suljettu = false;
            var lukija = new StreamReader(yhteys.GetStream());
            new Thread(() => Kuuntele(lukija)) { IsBackground = true }.Start();
        }

        void Kuuntele(StreamReader lukija)
        {
            string rivi;
            try
            {
                while ((rivi = lukija.ReadLine()) != null)
                {
                    if (luetaan)
                        Raportoi(rivi);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            if (!suljettu && ConnectionLost != null)
                ConnectionLost(this);
        }

        void Raportoi(string rivi)
        {
            string[] osat = rivi.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (osat.Length == 0)
                return;
            var tagi = new Tag();
            tagi.Epc = new TagData(osat[0]);
            // The seen time is the stub's own clock when the line arrives, and it is set whatever
            // the report settings say; the real SDK takes it from the reader's report.
            tagi.LastSeenTime = new ImpinjTimestamp { Utc = (ulong)((DateTime.UtcNow - new DateTime(1970, 1, 1)).Ticks / 10) };
            ushort portti;
            if (osat.Length > 1 && asetukset.Report.IncludeAntennaPortNumber && ushort.TryParse(osat[1], out portti))
            {
                tagi.IsAntennaPortNumberPresent = true;
                tagi.AntennaPortNumber = portti;
            }
            var raportti = new TagReport();
            raportti.Tags.Add(tagi);
            var kasittelija = TagsReported;
            if (kasittelija != null)
                kasittelija(this, raportti);
        }

        /// <summary>
        /// Returns fresh defaults without asking the reader, unlike the real SDK, which queries the
        /// connected reader; ApplySettings only keeps the object, and of its fields only
        /// IncludeAntennaPortNumber has any effect here.
        /// </summary>
        public Settings QueryDefaultSettings() { return new Settings(); }
        public void ApplySettings(Settings settings) { asetukset = settings; }
        public void Start() { luetaan = true; }
        public void Stop() { luetaan = false; }

        public void Disconnect()
        {
            suljettu = true;
            if (yhteys != null)
                yhteys.Close();
        }
    }
}
