/*
 * Runs the main window of a reader bridge: settings come from ImpinjListener.ini, and Program
 * starts or stops the Impinj reader. Every tag report goes to the static Luku_tapahtui, which
 * filters out repeat reads through the shared list kl and forwards each new read in the way that
 * toiminta_tapa selects. Mode 1 and mode 2 post window messages to a running ExTime process, mode
 * 3 writes a text line to the socket that avaa_yhteys accepted, and mode 4 posts a form to a web
 * address. UI handlers write the static fields (channels, masking, coding, time limit, target
 * process, socket, race keys) and the reader callback only reads them. A target has to be set up
 * first through Etsi, avaa_yhteys, Vaihtoehdot_4 or ota_kayttoon, or reads for that mode are
 * dropped.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Linq;
using System.Diagnostics;
using System.Net.Sockets;
using System.Net;
using Impinj.OctaneSdk;
using System.Threading;
using OctaneSdkUseCases;


namespace ImpinjListener
{
    public partial class PaaIkkuna : Form
    {
        /// <summary>
        /// Builds the controls and looks up ExTime, then loads each setting from the INI and pushes
        /// it into both the control and the static field that the reader callback uses.
        /// </summary>
        public PaaIkkuna()
        {
            string ini_tiedosto;
            // One 260-character buffer is reused for every INI read, and each call overwrites it,
            // so a stored value longer than the buffer comes back cut short.
            StringBuilder Str = new StringBuilder(260);
            InitializeComponent();
            // Etsi runs before any setting is read, so the ExTime lookup and its possible message
            // box happen at every start, whatever mode was saved.
            Etsi(this, EventArgs.Empty);
            // The INI is looked up in the current working directory, which is not always the
            // folder of the executable.
            ini_tiedosto= Directory.GetCurrentDirectory() + "\\ImpinjListener.ini";
            GetPrivateProfileString("Impinj", "IP", "192.168.1.100", Str, (uint)Str.Capacity, ini_tiedosto);
            ip_osoite.Text = Str.ToString();
            GetPrivateProfileString("Impinj", "listankoko", "32", Str, (uint)Str.Capacity, ini_tiedosto);
            LISTANKOKO.Text = Str.ToString();
            // Replaces the repeat-filter list with an empty one of the saved size; a value that is
            // not an integer makes int.Parse throw and stops the constructor.
            kl.alusta(int.Parse(LISTANKOKO.Text));
            GetPrivateProfileString("Impinj", "aikaraja", "5", Str, (uint)Str.Capacity, ini_tiedosto);
            AIKARAJA.Text = Str.ToString();
            // aikaraja is in seconds; onko_tama multiplies it by 1000 to compare it with
            // millisecond times of day.
            aikaraja = ulong.Parse(AIKARAJA.Text);
            GetPrivateProfileString("Impinj", "aikakanavat", "IIII", Str, (uint)Str.Capacity, ini_tiedosto);
            aikakanavat.Text = Str.ToString();
            // aikakanavat needs at least four characters, or indexing throws. Each character code
            // is the channel code for antenna ports 1 to 4, so "IIII" sends 'I' for every port.
            kanava1 = (byte)aikakanavat.Text[0];
            kanava2 = (byte)aikakanavat.Text[1];
            kanava3 = (byte)aikakanavat.Text[2];
            kanava4 = (byte)aikakanavat.Text[3];
            // The default "1" turns 16-bit masking on unless 0 was saved; any other integer also
            // turns it on.
            GetPrivateProfileString("Impinj", "maskaus", "1", Str, (uint)Str.Capacity, ini_tiedosto);
            if (int.Parse(Str.ToString()) == 0)
            { bitti_maski.Checked = false; }
            else
            { bitti_maski.Checked = true; }
            maskaa_numero = bitti_maski.Checked;
            GetPrivateProfileString("Impinj", "tulkinta", "0", Str, (uint)Str.Capacity, ini_tiedosto);
            if (int.Parse(Str.ToString()) == 0)
            { koodaus_tapa.Checked = false; }
            else
            { koodaus_tapa.Checked = true; }
            koodaus_muoto = koodaus_tapa.Checked;
            GetPrivateProfileString("Impinj", "rutiini", "0", Str, (uint)Str.Capacity, ini_tiedosto);
            // An unknown rutiini value is accepted here and corrected by the switch below.
            toiminta_tapa = int.Parse(Str.ToString());
            // Setting Checked raises CheckedChanged, so the matching Vaihtoehdot handler runs now.
            // For a saved 0 or 4, vain_tagi is checked and Vaihtoehdot_1 changes toiminta_tapa to
            // 1; for 2, Vaihtoehdot_2 searches for ExTime a second time. Mode 4 is never restored.
            switch (toiminta_tapa)
            {
                case 1:
                    vain_tagi.Checked = true;
                    break;
                case 2:
                    tagi_ja_aika.Checked = true;
                    break;
                case 3:
                    sokettiyhteys.Checked = true;
                    break;
                default:
                    vain_tagi.Checked = true;
                    break;
            }
            // Postaus appends "viexml.php" straight to this value, so it must end with '/'.
            GetPrivateProfileString("Impinj", "pilviosoite", "https://www.ajanotto.example/", Str, (uint)Str.Capacity, ini_tiedosto);
            pilviosoite = Str.ToString();
            nimea_tamaPC();
            // The Checked changes above raised merkkaa_vaihtuminen and enabled this button, so it
            // is turned off again until the user edits a field.
            otatiedotkayttoon.Enabled= false;
	    testisanoma.Enabled= false;
	    }
        
        /// <summary>
        /// Writes back the keys the constructor reads, except pilviosoite, which is only read, and
        /// kausi and kisaid, which are never stored.
        /// </summary>
        public void Poistu(Object sender, EventArgs e)
        {
            string ini_tiedosto = Directory.GetCurrentDirectory() + "\\ImpinjListener.ini";
            string laitaini = ip_osoite.Text;
            WritePrivateProfileString("Impinj", "IP", laitaini, ini_tiedosto);
            laitaini = LISTANKOKO.Text;
            WritePrivateProfileString("Impinj", "listankoko", laitaini, ini_tiedosto);
            laitaini = AIKARAJA.Text;
            WritePrivateProfileString("Impinj", "aikaraja", laitaini, ini_tiedosto);
            laitaini = aikakanavat.Text;
            WritePrivateProfileString("Impinj", "aikakanavat", laitaini, ini_tiedosto);
            // A saved 4 comes back as mode 1 at the next start, because the constructor's switch
            // has no case for it.
            laitaini = toiminta_tapa.ToString();
            WritePrivateProfileString("Impinj", "rutiini", laitaini, ini_tiedosto);
            if (bitti_maski.Checked == true)
            { WritePrivateProfileString("Impinj", "maskaus", "1", ini_tiedosto); }
            else
            { WritePrivateProfileString("Impinj", "maskaus", "0", ini_tiedosto); }
            if (koodaus_tapa.Checked == true)
            { WritePrivateProfileString("Impinj", "tulkinta", "1", ini_tiedosto); }
            else
            { WritePrivateProfileString("Impinj", "tulkinta", "0", ini_tiedosto); }

            Application.Exit();
        }

        /// <summary>
        /// Asks for confirmation, and No cancels the close. On Yes the reader is stopped before the
        /// settings are saved, with the same keys as Poistu.
        /// </summary>
        private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
         {
            MessageBoxButtons Tavikset = MessageBoxButtons.YesNo;
            if (MessageBox.Show("Haluatko varmasti lopettaa lukemisen ?", "Homman lopetus", Tavikset) == DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
              Program.Lukijan_lopetus();
              string ini_tiedosto = Directory.GetCurrentDirectory() + "\\ImpinjListener.ini";
              string laitaini = ip_osoite.Text;
              WritePrivateProfileString("Impinj", "IP", laitaini, ini_tiedosto);
              laitaini = LISTANKOKO.Text;
              WritePrivateProfileString("Impinj", "listankoko", laitaini, ini_tiedosto);
              laitaini = AIKARAJA.Text;
              WritePrivateProfileString("Impinj", "aikaraja", laitaini, ini_tiedosto);
              laitaini = aikakanavat.Text;
              WritePrivateProfileString("Impinj", "aikakanavat", laitaini, ini_tiedosto);
              laitaini = toiminta_tapa.ToString();
              WritePrivateProfileString("Impinj", "rutiini", laitaini, ini_tiedosto);
              if (bitti_maski.Checked == true)
              { WritePrivateProfileString("Impinj", "maskaus", "1", ini_tiedosto); }
              else
              { WritePrivateProfileString("Impinj", "maskaus", "0", ini_tiedosto); }
              if (koodaus_tapa.Checked == true)
              { WritePrivateProfileString("Impinj", "tulkinta", "1", ini_tiedosto); }
              else
              { WritePrivateProfileString("Impinj", "tulkinta", "0", ini_tiedosto); }
            }
        }

        /// <summary>
        /// Starts the reader at the address in ip_osoite after a Yes/No prompt.
        /// </summary>
        public void Impj_dataluku(Object sender, EventArgs e)
        {
            string kysy_jatkamista = string.Format("Lukija osoitteessa {0}", ip_osoite.Text);
            MessageBoxButtons Yes_or_No = MessageBoxButtons.YesNo;
            // The host name is stored before the prompt, so a declined start still changes the
            // address that the next start will use.
            OctaneSdkUseCases.Program.READER_HOSTNAME = ip_osoite.Text;
            if (MessageBox.Show("Aloitetaan lukijan käyttö ", kysy_jatkamista, Yes_or_No) == DialogResult.Yes)
                {
                EX_LISTA.Items.Add("Käynnistetään lukija" + OctaneSdkUseCases.Program.READER_HOSTNAME);
                // Lukijan_ohjelma does nothing if it already holds a reader, but the start line
                // above is still added to the list.
                Program.Lukijan_ohjelma();
            }
            else
                MessageBox.Show("Lukijaa ei käynnistetty ", kysy_jatkamista);
        }

        public void Impj_dataluku_lopetus(Object sender, EventArgs e)
        {
            MessageBoxButtons Yes_or_No = MessageBoxButtons.YesNo;
            string kysy_jatkamista = string.Format("Lukija osoitteessa {0}", ip_osoite.Text);
            if (MessageBox.Show("Lopetaanko lukijan käyttö ", kysy_jatkamista, Yes_or_No) == DialogResult.Yes)
            {
                Program.Lukijan_lopetus();
            }
            else 
                MessageBox.Show("Homma jatkuu ", kysy_jatkamista);

        }

        /// <summary>
        /// Wired to CheckedChanged, Click and Validated. The toiminta_tapa != 1 check keeps the
        /// repeated events from adding the same messages and searching again.
        /// </summary>
        public void Vaihtoehdot_1(Object sender, EventArgs e)
        {
            if (vain_tagi.Checked == true)
           {
                if (toiminta_tapa != 1)
               {
                    toiminta_tapa = 1;
                    EX_LISTA.Items.Add("ExTimelle vain taginumero");
                    if (ExTime_ohjelma == null)
                    { 
                        // A connection is made only when exactly one process named ExTime runs;
                        // with none, ExTime_ohjelma stays null and the reminder below is shown.
                        var prosessit = Process.GetProcessesByName("ExTime");
                        if (prosessit.Count() == 1)
                        {
                           ExTime_ohjelma = prosessit[0];
                           // Sends ExTime the current clock time as soon as the process is found.
                           kelloaika_ExTimelle();
                           MessageBox.Show("ExTime löytyi, yhteys rakennettu", "ExTime");
                        }
                        else if (prosessit.Count() > 1)
                        {
                          MessageBox.Show("ExTime käynnistetty monta kertaa", "ExTime ongelmia");
                        }
                    }
                    if (ExTime_ohjelma == null)
                    { 
                        EX_LISTA.Items.Add("Muista käynnistää ExTime ja hakea yhteys");
                    }
                }
            }
        }

        /// <summary>
        /// Has no repeat guard, because it is wired only to CheckedChanged; when the radio button
        /// is unchecked it does nothing.
        /// </summary>
        public void Vaihtoehdot_2(Object sender, EventArgs e)
        {
            if (tagi_ja_aika.Checked == true)
            {  toiminta_tapa = 2;
                EX_LISTA.Items.Add("ExTimelle lukijan aika sekä taginumero");
                if (ExTime_ohjelma == null)
                {
                    var prosessit = Process.GetProcessesByName("ExTime");
                    if (prosessit.Count() == 1)
                    {
                        ExTime_ohjelma = prosessit[0];
                        kelloaika_ExTimelle();
                        MessageBox.Show("ExTime löytyi, yhteys rakennettu", "ExTime");
                    }
                    else if (prosessit.Count() > 1)
                    {
                        MessageBox.Show("ExTime käynnistetty monta kertaa", "ExTime ongelmia");
                    }
                }
                if (ExTime_ohjelma == null)
                {
                    EX_LISTA.Items.Add("Muista käynnistää ExTime ja hakea yhteys");
                }
            }
        }

        /// <summary>
        /// Mode 3 sends only through the Ex_client socket that avaa_yhteys accepts. This only
        /// selects the mode and reports whether a socket is already open.
        /// </summary>
        public void Vaihtoehdot_3(Object sender, EventArgs e)
        {
            if (sokettiyhteys.Checked == true)
            {
                toiminta_tapa = 3;
                EX_LISTA.Items.Add("ExTimelle kellosanoma TCP/IP:llä");
                if (Ex_client != null)
                {
                    EX_LISTA.Items.Add("Avaa ExTimessä tämä lukija");
                }
            }
        }

        /// <summary>
        /// The placeholder texts "kausi" and "KISAID" count as not given and are stored as null,
        /// which keeps testisanoma from sending in mode 4 until ota_kayttoon sets real values.
        /// </summary>
        public void Vaihtoehdot_4(Object sender, EventArgs e)
        {
            if (pilvi.Checked == true)
            {
                toiminta_tapa = 4;
                EX_LISTA.Items.Add("Tapahtuma lähtee XML-sanomana pilveen");
                kisan_kausi=kausi.Text;
                if (kisan_kausi == "kausi")
                {
                    kisan_kausi=null;
                    EX_LISTA.Items.Add("Kisan kausi on antamatta");
                }
                kisan_ID = kisaid.Text;
                if (kisan_ID == "KISAID")
                {
                    kisan_ID=null;
                    EX_LISTA.Items.Add("Kisan ID puuttuu");
                }
                if (kisan_kausi == null || kisan_ID == null)
                {
                    MessageBox.Show("Ota käyttöön", "Aseta uusi tieto ja paina");
                }
            }
        }

        /// <summary>
        /// Sets ExTime_ohjelma only when exactly one ExTime process exists; with zero or several it
        /// leaves the earlier value in place and only shows a message.
        /// </summary>
        public void Etsi(Object sender, EventArgs e)
        {
            int v;
            var prosessit = Process.GetProcessesByName("ExTime");
            v=prosessit.Count();
            if (v == 1)
            {
                ExTime_ohjelma = prosessit[0];
                kelloaika_ExTimelle();
                EX_LISTA.Items.Add("ExTime löytyi, yhteys rakennettu");
                return;
            }
            else if (v>1)
            {
                MessageBox.Show("ExTime ongelmia", "ExTime on käynnistetty monta kertaa");
                return;
            }
            if (v<1)
            {
                MessageBox.Show("ExTime ongelmia", "ExTimeä ei ole käynnistetty tällä koneella");
            }
            return;
        }
        /// <summary>
        /// Requires a non-null ExTime_ohjelma. It takes the tick difference between now and today's
        /// midnight as ToBinary encodes both, in milliseconds, so 12:00:00.000 gives 43 200 000.
        /// </summary>
        public void kelloaika_ExTimelle()
        {
            byte kanava = (byte)'I';
            ulong kelloaika;
            DateTime kello;
            kello = DateTime.Now;
            DateTime today = DateTime.Today;
            kelloaika = ((ulong)kello.ToBinary() - (ulong)today.ToBinary());
            kelloaika /= TimeSpan.TicksPerMillisecond;
            // The channel goes in the high word of wParam: 'I' is 73, so wParam is 73 << 16 = 4
            // 784 128, and lParam carries the milliseconds.
            PostMessage(ExTime_ohjelma.MainWindowHandle, 32893, (uint)kanava << 16, (uint)kelloaika);
        }

        /// <summary>
        /// alusta drops every remembered tag, so repeats are sent again after a resize.
        /// </summary>
        public void aseta_listan_koko(Object sender, EventArgs e)
        {
            kl.alusta(int.Parse(LISTANKOKO.Text));
        }

        public void tyhjaa_lista(Object sender, EventArgs e)
        {
            kl.tyhjaa();
        }
        /// <summary>
        /// Redraws the list box with one line per remembered tag: id, repeat count, first-seen time
        /// of day and seconds between the first and last read.
        /// </summary>
        public void testaa(Object sender, EventArgs e)
        {
            int i, viimeinen, y, tunnit, minuutit, sekunnit, millit;
            uint id;
            ulong AIKAVALI;
            UInt64 AIKAKESTO;
            viimeinen = kl.loppupaikka;
            // Besides the constructor, this is the only place where a changed AIKARAJA value takes
            // effect.
            aikaraja = ulong.Parse(AIKARAJA.Text);
            EX_LISTA.Items.Clear();
            for (i = 0; i < viimeinen; i++)
            {
                id = kl.anna_numero(i);
                // Slots cleared by poista_tama hold id 0 and are skipped.
                if (id != 0)
                {
                    uint monta;
                    monta = kl.anna_esiintymat(i);
                    AIKAVALI = kl.anna_aika(i);
                    // Worked example: 45 296 789 ms gives millit 789 and y 45 296 s, so tunnit 12,
                    // minuutit 754 − 720 = 34 and sekunnit 56, shown as 12:34:56,789.
                    millit = (int)(AIKAVALI % 1000);
                    y = (int)(AIKAVALI /1000);
                    tunnit = y / 3600;
                    minuutit = y / 60;
                    minuutit -= 60 * tunnit;
                    sekunnit = y % 60;
                    // anna_kesto divides the millisecond span by 1000, so this is whole seconds.
                    AIKAKESTO = kl.anna_kesto(i);

                    string sous = string.Format("{0:d2}:{1:d2}:{2:d2},{3:d3} {4} sek", tunnit, minuutit, sekunnit, millit, AIKAKESTO);
                    // send_line and poista_tama_tagi read the id back from the text before the
                    // first ';' of this line format.
                    EX_LISTA.Items.Add(id.ToString()+"; "+monta.ToString()+" aika:"+sous);
                }

            }
 
        }

        /// <summary>
        /// Lists IPv6 addresses in EX_LISTA and puts the others in tamaPC.
        /// </summary>
        public void nimea_tamaPC()
        {
            foreach (var ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily.ToString() == ProtocolFamily.InterNetworkV6.ToString())
                {
                    EX_LISTA.Items.Add(ip.ToString());
                }
                else
                {
                    // Each non-IPv6 address overwrites the box, so the last one returned is shown.
                    tamaPC.Text = ip.ToString();
                }
            }
        }
        public void tamanPC_TCPIP(Object sender, EventArgs e)
        {
            var osoitteet = Dns.GetHostAddresses(Dns.GetHostName());
            // Expects at least two addresses and shows the second one.
            tamaPC.Text = osoitteet[1].ToString();
        }


        /// <summary>
        /// Reads the EPC hex text as decimal digits, for BCD-coded tags: "00012345" gives 12345.
        /// </summary>
        static uint tagin_numero(string lukuna)
        {

            int i;
            uint k;
            uint n = 0;
            for (i = 0; i < lukuna.Length; i++)
            {
                k = lukuna[i];
                // Characters below '0' are skipped without changing n.
                if (k >= '0')
                {
                    k -= '0';
                    // A letter counts as digit 0, so "3A9" gives 309.
                    if (k > 9) { k = 0; }
                    n *= 10;
                    n += k;
                    if (n > ISOLUKU)
                    {
                        return (0);
                    }
                }
            }
            return (n);
        }

        /// <summary>
        /// Reads the EPC text as hexadecimal: "3039" gives 12 345.
        /// </summary>
        static uint tagin_numero_hexana(string lukuna)
        {

            int i;
            uint k;
            uint n = 0;
            for (i = 0; i < lukuna.Length; i++)
            {
                k = lukuna[i];
                if (k >= '0')
                {
                    k -= '0';
                    // 'A' minus '0' is 17 and subtracting 7 gives 10, so 'A' to 'F' become 10 to
                    // 15.
                    if (k > 9) { k -= 7; }
                    n *= 16;
                    n += k;
                    if (n > ISOLUKU)
                    {
                        return (0);
                    }
                }
            }
            return (n);
        }

        /// <summary>
        /// Tag-report handler that Program registers. It is static, so it works only through the
        /// static fields that the UI handlers set.
        /// </summary>
        public static void Luku_tapahtui(Impinj.OctaneSdk.ImpinjReader sender, Impinj.OctaneSdk.TagReport report)
        {
            int i;
            // Microseconds in a day, 86 400 000 000, used to cut the timestamp down to the time of
            // day.
            ulong vuorokausi = 1000UL * 1000 * 60 * 60 * 24;
            String teksti;
            try
            {
                for (i = 0; i < report.Tags.Count; i++)
                {
                    ulong lukuaika;
                    uint TagID;
                    ulong numeroID;

                    string epc = report.Tags[i].Epc.ToHexString();
                    if (koodaus_muoto == true)
                    { numeroID = tagin_numero(epc); }
                    else
                    { numeroID = tagin_numero_hexana(epc); }

                    // Keeps only the low 16 bits: 0x12345 (74 565) becomes 0x2345 (9 029).
                    if (maskaa_numero == true)
                    { TagID = (uint)(numeroID & 0xffff); }
                    else
                    {
                        TagID = (uint)numeroID;
                    }
                    // LastSeenTime.Utc is taken in microseconds. The remainder by vuorokausi and
                    // the division by 1000 leave milliseconds since UTC midnight.
                    lukuaika = report.Tags[i].LastSeenTime.Utc;
                    lukuaika %= vuorokausi;
                    lukuaika /= 1000;
                    // onko_tama returns false for a tag that is new or was last seen more than
                    // aikaraja seconds ago, and only then is the read forwarded. It returns true
                    // for a repeat inside the window and for TagID 0, so those are dropped.
                    if (!kl.onko_tama(TagID, lukuaika))
                    {
                        switch (toiminta_tapa)
                        {
                            case (1):
                                if (ExTime_ohjelma != null)
                                {
                                    byte kanava = (byte)'I';
                                    if (report.Tags[i].IsAntennaPortNumberPresent)
                                    {
                                        int p;
                                        p= report.Tags[i].AntennaPortNumber;
                                        // Ports outside 1 to 4 keep the default channel 'I'.
                                        switch (p)
                                        {
                                            case (1):
                                                kanava = kanava1;
                                                break;
                                            case (2):
                                                kanava = kanava2;
                                                break;
                                            case (3):
                                                kanava = kanava3;
                                                break;
                                            case (4):
                                                kanava = kanava4;
                                                break;
                                        }
                                    }
                                    // wParam carries the channel character code and lParam the tag
                                    // number.
                                    PostMessage(ExTime_ohjelma.MainWindowHandle, 32894, kanava, TagID);
                                }
                                break;
                            case (2):
                                // Mode 2 sends the reader's UTC time of day in milliseconds
                                // instead of a channel.
                                if (ExTime_ohjelma != null)
                                { PostMessage(ExTime_ohjelma.MainWindowHandle, 32895, (uint)lukuaika, TagID); }
                                break;
                            case (3):
                                if (Ex_client != null)
                                {
                                    // A read of tag 9029 at 45 296 789 ms is sent as "IMP-9029;
                                    // 45296789" plus a newline, in UTF-8.
                                    teksti = string.Format("IMP-{0}; {1}\n", TagID, lukuaika);
                                    Byte[] sendBytes = Encoding.UTF8.GetBytes(teksti);
                                    Ex_client.Send(sendBytes, 0, sendBytes.Length, SocketFlags.None);
                                }
                                    break;
                            case (4):
                                byte pilvikanava = (byte)'I';
                                if (report.Tags[i].IsAntennaPortNumberPresent)
                                {
                                    int p;
                                    p = report.Tags[i].AntennaPortNumber;
                                    switch (p)
                                    {
                                        case (1):
                                            pilvikanava = kanava1;
                                            break;
                                        case (2):
                                            pilvikanava = kanava2;
                                            break;
                                        case (3):
                                            pilvikanava = kanava3;
                                            break;
                                        case (4):
                                            pilvikanava = kanava4;
                                            break;
                                    }
                                }
                                // This changes lukuaika for the rest of this case only. The
                                // dedupe call has already used it.
                                int ms, hh, mm, sek;
                                // Same breakdown as in testaa: 45 296 789 gives "12:34:56,789".
                                ms = (int)(lukuaika % 1000);
                                lukuaika /=1000;
                                hh = (int)(lukuaika / 3600);
                                mm = (int)(lukuaika / 60);
                                mm-= 60*hh;
                                sek = (int)(lukuaika % 60);
                                string SAika = string.Format("{0:d2}:{1:d2}:{2:d2},{3:d3}", hh, mm, sek, ms);
                                string ChallengeKausi = string.Format("&kausi={0}&kisa={1}", kisan_kausi, kisan_ID);
                                // pilvikanava is a byte, so it is formatted as a number: 'I' gives
                                // "T73". A null kisan_kausi or kisan_ID is formatted as empty
                                // text.
                                string ChallengeRivi = string.Format("&data=<trackbox>N{0};E{1};T{2}</trackbox>", TagID, SAika, pilvikanava);
                                string vastaus;
                                // The POST is synchronous, so each new read waits for the HTTP
                                // round trip before the next tag of the report is handled.
                                Postaus(ChallengeKausi+ChallengeRivi, out vastaus);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception skips the remaining tags of this report and shows its
                // message.
                MessageBox.Show(ex.Message,"Exception:");
            }
            
        }

        /// <summary>
        /// Runs on the UI thread and blocks it, polling every 5 seconds for at most a minute until a
        /// client connects. Refresh is needed because no messages are pumped meanwhile.
        /// </summary>
        public void avaa_yhteys(Object sender, EventArgs e)
        {
            // Any earlier client is closed first, so at most one socket is held.
            if (Ex_client != null)
            {
                Ex_client.Close();
                EX_LISTA.Items.Add("Aikaisempi yhteys lopetettu");
                Ex_client = null;
                EX_LISTA.Refresh();
            }
            UseWaitCursor = true;
            EX_LISTA.Items.Add("Uusi yhteys sallitaan, avaa lukija käyttöön");
            EX_LISTA.Refresh();

            // Listens on all local interfaces on port 1444, only while this method runs.
            TcpListener Ex_laitos = new TcpListener(IPAddress.Any, 1444);
            Ex_laitos.Start();
            int kierros = 0;
            // Pending is checked before kierros++, so there are at most 12 sleeps of 5 s, 60 s in
            // all, before the final check.
            while (!Ex_laitos.Pending() && kierros++ < 12)
            {
                Thread.Sleep(5000);
                EX_LISTA.Items.Add("Ei vielä yhteyksiä.. ootellaan toiset 5 sekuntia");
                EX_LISTA.Refresh();
            }
            if (Ex_laitos.Pending())
            {
            // Accepts one client; once the listener stops, later connections are not taken.
            Ex_client = Ex_laitos.AcceptSocket();
            EX_LISTA.Items.Add("ExTime on avannut lukijayhteyden");
            }
            else
                EX_LISTA.Items.Add("ExTime ei avannut yhteyttä, salli yhteydet uudelleen");

            UseWaitCursor = false;
            // Stopping the listener leaves the accepted socket open for mode 3.
            Ex_laitos.Stop();
        }

        public void sulje_yhteys(Object sender, EventArgs e)
        {
            if (Ex_client != null)
            { 
            Ex_client.Close();
            EX_LISTA.Items.Add("Voit sulkea tämän lukijan ExTimessä");
            Ex_client = null;
            }
            else { EX_LISTA.Items.Add("ExTime ei ole lukija-yhteydessä"); }
            EX_LISTA.Refresh();
        }

        private void merkkaa_vaihtuminen(Object sender, EventArgs e)
        {
            // Any edited setting enables the apply button.
            otatiedotkayttoon.Enabled = true;
        }

        private void testisiru_TextChanged(object sender, EventArgs e)
        {
            testisanoma.Enabled = true;
            otatiedotkayttoon.Enabled = true;
        }

        /// <summary>
        /// Sends one test read built from testisiru and testikanava through the current mode, using
        /// the PC clock instead of the reader time.
        /// </summary>
        void testisanoma_Click(Object sender, EventArgs e)
        {
            int numeroID;
            string S_numero = testisiru.Text;
            DateTime tavalliset_ajat = DateTime.Now;
            DateTime today = DateTime.Today;
            long kelloaika;
            switch(toiminta_tapa)
            {
                case (1):
                    if (ExTime_ohjelma != null)
                    {
                        // testisiru must hold a decimal integer, or int.Parse throws; the default
                        // text "tag nro" does.
                        numeroID = int.Parse(S_numero);
                        // testikanava must not be empty; its first character is the channel.
                        byte kanava = (byte)testikanava.Text[0];
                        PostMessage(ExTime_ohjelma.MainWindowHandle, 32894, kanava, (uint)numeroID);
                    }
                    else
                    {
                        EX_LISTA.Items.Add("ExTime on käynnistämättä");
                        break;
                    }
                    return;
                case (2):
                    // Milliseconds since local midnight, worked out as in kelloaika_ExTimelle.
                    kelloaika = tavalliset_ajat.ToBinary();
                    kelloaika -= today.ToBinary();
                    kelloaika /= TimeSpan.TicksPerMillisecond;
                    if (ExTime_ohjelma != null)
                    {
                        numeroID = int.Parse(S_numero);
                        PostMessage(ExTime_ohjelma.MainWindowHandle, 32895, (uint)kelloaika, (uint)numeroID);
                    }
                    else
                    {
                        EX_LISTA.Items.Add("ExTime on käynnistämättä");
                        break;
                    }
                    return;
                case (3):
                    if (Ex_client == null)
                    {
                        EX_LISTA.Items.Add("ExTime ei ole avannut lukijaa");
                        break;
                    }
                    else
                    {
                        numeroID = int.Parse(S_numero);
                        kelloaika = tavalliset_ajat.ToBinary();
                        kelloaika -= today.ToBinary();
                        kelloaika /= TimeSpan.TicksPerMillisecond;
                        string teksti = string.Format("IMP-{0}; {1}\n", numeroID, kelloaika);
                        Byte[] sendBytes = Encoding.UTF8.GetBytes(teksti);
                        Ex_client.Send(sendBytes, 0, sendBytes.Length, SocketFlags.None);
                    }
                    break;
                case (4):
                    if (kisan_kausi == null || kisan_ID == null)
                    {
                        EX_LISTA.Items.Add("Kisan kausi / kisan ID puutteellinen");
                        break;
                    }
                    else
                    {
                        // pilvikanava is a byte, so it is formatted as a number. 'T' gives "T84".
                        byte pilvikanava = (byte)testikanava.Text[0];
                        // Local clock time, while Luku_tapahtui formats the reader's UTC time of
                        // day.
                        string SAika = tavalliset_ajat.ToString("HH:mm:ss,fff", System.Globalization.CultureInfo.InvariantCulture);
                        string ChallengeKausi = string.Format("&kausi={0}&kisa={1}", kisan_kausi, kisan_ID);
                        string ChallengeRivi = string.Format("&data=<trackbox>N{0};E{1};T{2}</trackbox>", testisiru.Text, SAika, pilvikanava);
                        // The response text overwrites S_numero.
                        Postaus(ChallengeKausi + ChallengeRivi, out S_numero);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// Race keys for mode 4. They stay null until Vaihtoehdot_4 or ota_kayttoon reads a
        /// non-placeholder value, and they are static because Luku_tapahtui and Postaus are static.
        /// </summary>
        static string kisan_kausi;
        static string kisan_ID;
        /// <summary>
        /// Base address read from the INI in the constructor.
        /// </summary>
        static string pilviosoite;
        /// <summary>
        /// Synchronous form POST to the base URL of the INI key pilviosoite. Returns 0 on HTTP 200,
        /// -2 for another status that did not throw, and -1 on WebException. The response text goes to Vastaus.
        /// </summary>
        public static int Postaus(string Haaste, out string Vastaus)
        {
            StringBuilder sb = new StringBuilder();
            int palaute;
            // The request goes to the base address followed directly by "viexml.php".
            HttpWebRequest wreq = (HttpWebRequest)HttpWebRequest.Create(pilviosoite + "viexml.php");

            ASCIIEncoding encoding = new ASCIIEncoding();
            // ASCII encoding turns each non-ASCII character into '?', so characters such as ä
            // arrive as '?'.
            byte[] data = encoding.GetBytes(Haaste);
            wreq.Method = "POST";
            wreq.ContentType = "application/x-www-form-urlencoded";
            wreq.ContentLength = data.Length;

            // The whole body is written before GetResponse is called.
            wreq.GetRequestStream().Write(data, 0, data.Length);

            palaute = 0;

            try
            {
                HttpWebResponse response = (HttpWebResponse)wreq.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    sb.Append(reader.ReadToEnd());
                }
                else
                {
                    sb.Append("00000;");
                    palaute = -2;
                 }
                // Closing the response frees its connection for the next post.
                response.Close();
            }
            catch (WebException e)
            {
                sb.Append("Pieleen meni;");
                sb.Append(e.Message);
                palaute = -1;
            }
            finally
            {
                // Vastaus is assigned even when an exception leaves the try.
                Vastaus = sb.ToString();
            }
            return (palaute);
        }

        private void tamaPC_TextChanged(object sender, EventArgs e)
        {

        }

        private void tilanne_TextChanged(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends the selected testaa line again with the current time. The id is the text before
        /// ';', so "9029; 3 aika:…" gives 9029.
        /// </summary>
        private void send_line(Object sender, EventArgs e)
        {
            int numeroID;
            string S_numero = (string)EX_LISTA.SelectedItem;
            if (S_numero == null) return;
            int kk = S_numero.IndexOf(';', 0);
            if (kk < 0) return;
            numeroID = int.Parse(S_numero.Substring(0,kk).Trim());
            switch (toiminta_tapa)
            {
                case (1):
                case(2):
                    if (ExTime_ohjelma != null)
                    {
                        // Modes 1 and 2 both send the single-tag message with wParam 0 instead of
                        // a channel character, and mode 4 sends nothing.
                        PostMessage(ExTime_ohjelma.MainWindowHandle, 32894, 0, (uint)numeroID);
                    }
                    else
                    {
                        EX_LISTA.Items.Add("ExTime on käynnistämättä");
                    }
                    return;
                case (3):
                    if (Ex_client == null)
                    {
                        EX_LISTA.Items.Add("ExTime ei ole avannut lukijaa");
                    }
                    else
                    {
                        long kelloaika;
                        DateTime tavalliset_ajat = DateTime.Now;
                        DateTime today = DateTime.Today;
                        kelloaika = tavalliset_ajat.ToBinary();
                        kelloaika -= today.ToBinary();
                        kelloaika /= TimeSpan.TicksPerMillisecond;
                        
                        string teksti = string.Format("IMP-{0}; {1}\n", numeroID, kelloaika);
                        Byte[] sendBytes = Encoding.UTF8.GetBytes(teksti);
                        Ex_client.Send(sendBytes, 0, sendBytes.Length, SocketFlags.None);
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the selected tag from the repeat filter, so its next read is forwarded at once.
        /// </summary>
        private void poista_tama_tagi(Object sender, EventArgs e)
        {
            int numeroID;
            string S_numero = (string)EX_LISTA.SelectedItem;
            if (S_numero == null) return;
            int kk = S_numero.IndexOf(';', 0);
            if (kk < 0) return;
            numeroID = int.Parse(S_numero.Substring(0, kk).Trim());
            // The cleared slot keeps its place, and loppupaikka is not lowered; onko_tama can
            // later fill that slot again.
            kl.poista_tama((uint)numeroID);
            // Redraws the list through the testaa handler.
            TESTAA.PerformClick();
        }
        
        /// <summary>
        /// Copies the edited channel, masking, coding and race-key fields into the statics that
        /// Luku_tapahtui reads, with the same placeholder rules as Vaihtoehdot_4.
        /// </summary>
        public void ota_kayttoon(Object sender, EventArgs e)
        {
            // aikakanavat must hold at least four characters, or indexing throws.
            kanava1 = (byte)aikakanavat.Text[0];
            kanava2 = (byte)aikakanavat.Text[1];
            kanava3 = (byte)aikakanavat.Text[2];
            kanava4 = (byte)aikakanavat.Text[3];
            maskaa_numero = bitti_maski.Checked;
            koodaus_muoto = koodaus_tapa.Checked;
            kisan_kausi = kausi.Text;
            if (kisan_kausi == "kausi") { kisan_kausi = null; }
            kisan_ID = kisaid.Text;
            if (kisan_ID == "KISAID") { kisan_ID=null;}
            // Stays disabled until merkkaa_vaihtuminen or testisiru_TextChanged marks a new
            // change.
            otatiedotkayttoon.Enabled= false;
        }
    }
}
