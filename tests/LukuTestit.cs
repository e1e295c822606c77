/*
 * End-to-end reading tests. Each opens the window with test settings and, where needed, feeds tag
 * lines through Lukija and the SDK stub. Results are checked in the message file, in ExTime's
 * output lines, or in the window's list. Message file lines have the form "PostMessage <message>
 * <first> <second>". In these tests, 32893 carries the clock, 32894 a channel letter code with a
 * tag number, and 32895 the reader time with a tag number. With the shared settings, channel
 * letters A to D belong to antennas 1 to 4, the tag number is read as hex, and the repeat window
 * is 5 seconds.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ImpinjListener;
using OctaneSdkUseCases;
using Xunit;

namespace ImpinjListener.Tests
{
    [Collection("Ohjelma")]
    public class LukuTestit
    {
        const string Asetukset = "IP=127.0.0.1\naikakanavat=ABCD\nmaskaus=0\ntulkinta=0\naikaraja=5\n";

        static void Napsauta(PaaIkkuna ikkuna, string nappi)
        {
            Apu.Osa<Button>(ikkuna, nappi).PerformClick();
        }

        [Fact]
        public void Etsi_ExTime_lahettaa_kellonajan()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset))
            {
                Napsauta(ikkuna, "etsi_nappi");
                var osat = Apu.Viesti(1).Split(' ');
                // 'I' is 73, so the second value is 73 << 16 = 4784128. The third value is local
                // time of day in milliseconds.
                Assert.Equal(new[] { "PostMessage", "32893", ((uint)'I' << 16).ToString() }, osat.Take(3));
                Assert.InRange(ulong.Parse(osat[3]), Apu.NytMs(DateTime.Now) - 5000, Apu.NytMs(DateTime.Now));
            }
        }

        [Fact]
        public void Luku_tilassa_1_lahettaa_kanavan_ja_tagin_ja_ohittaa_toiston_ja_lopetus_katkaisee()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=1\n"))
            {
                // With no reader at the address the start fails, and the next start connects anew.
                Apu.Ohjelma.GetField("READER_HOSTNAME").SetValue(null, "127.0.0.1");
                // Nothing listens on 5084 yet, so the stub's TcpClient fails and the start routine
                // throws.
                Assert.ThrowsAny<Exception>(() => Apu.Kutsu(Apu.Ohjelma, "Lukijan_ohjelma"));
                using (var lukija = new Lukija())
                {
                    lukija.Aloita(ikkuna);
                    // EPC 0x102 is 258 and antenna 2 maps to 'B' = 66. The identical second line
                    // falls within the 5-second window, so it sends nothing.
                    lukija.Lue("000000000000000000000102 2");
                    lukija.Lue("000000000000000000000102 2");
                    // 0x103 is 259. Antenna 5 has no letter among ABCD, and the expected message
                    // carries 73, 'I'.
                    lukija.Lue("000000000000000000000103 5");
                    Assert.Equal("PostMessage 32894 66 258", Apu.Viesti(1));
                    Assert.Equal("PostMessage 32894 73 259", Apu.Viesti(2));
                }
                using (var lukija = new Lukija())
                {
                    lukija.Aloita(ikkuna);
                    // No antenna on the line gives no port number, which again yields 73, 'I'.
                    // 0x104 is 260, and it is the file's third line because the file was not
                    // emptied between readers.
                    lukija.Lue("0104");
                    Assert.Equal("PostMessage 32894 73 260", Apu.Viesti(3));
                }
            }
        }

        [Fact]
        public void Luku_tilassa_2_lahettaa_lukijan_ajan()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=2\n"))
            using (var lukija = new Lukija())
            {
                lukija.Aloita(ikkuna);
                lukija.Lue("0102 1");
                var osat = Apu.Viesti(1).Split(' ');
                Assert.Equal(new[] { "PostMessage", "32895" }, osat.Take(2));
                // Unlike 32893, the time here is compared with UTC time of day, since it comes
                // from the tag's seen time.
                Assert.InRange(ulong.Parse(osat[2]), Apu.NytMs(DateTime.UtcNow) - 5000, Apu.NytMs(DateTime.UtcNow));
                Assert.Equal("258", osat[3]);
            }
        }

        [Fact]
        public void Tila_3_lahettaa_luvun_ja_testin_ExTimen_yhteyteen_ja_sulje_yhteys_katkaisee()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=3\n"))
            using (var lukija = new Lukija())
            {
                string rivi;
                // Drains ExTime lines left over from earlier tests, so the TryTake calls below see
                // only this test's output.
                while (Ymparisto.ExTimeRivit.TryTake(out rivi)) { }
                Napsauta(ikkuna, "Avaasocket");
                Assert.Contains("ExTime on avannut lukijayhteyden", Apu.Lista(ikkuna));
                lukija.Aloita(ikkuna);
                lukija.Lue("0102 1");
                Assert.True(Ymparisto.ExTimeRivit.TryTake(out rivi, 5000));
                // Lines to ExTime take the form "IMP-<tag>; <number>".
                Assert.Matches("^IMP-258; [0-9]+$", rivi);
                Apu.Osa<TextBox>(ikkuna, "testisiru").Text = "123";
                Napsauta(ikkuna, "testisanoma");
                Assert.True(Ymparisto.ExTimeRivit.TryTake(out rivi, 5000));
                Assert.Matches("^IMP-123; [0-9]+$", rivi);
                Napsauta(ikkuna, "suljeyhteys");
                Napsauta(ikkuna, "testisanoma");
                // After the connection is closed, the test message is not sent and a notice is
                // shown instead. The last two list lines are checked.
                Assert.Equal(new[] { "Voit sulkea tämän lukijan ExTimessä", "ExTime ei ole avannut lukijaa" }, Apu.Lista(ikkuna).Skip(Apu.Lista(ikkuna).Length - 2));
                // While ExTime is busy elsewhere nobody connects, and the wait ends after a minute.
                var varaus = new TcpListener(IPAddress.Loopback, 1444);
                varaus.Start();
                // Blocks until some client reaches port 1444. Holding that connection open keeps
                // it away from the program's next wait.
                using (varaus.AcceptTcpClient())
                {
                    // The listener is stopped before the click so the program can listen on 1444
                    // again, while the accepted connection stays open inside the using block.
                    varaus.Stop();
                    Napsauta(ikkuna, "Avaasocket");
                    Assert.Equal("ExTime ei avannut yhteyttä, salli yhteydet uudelleen", Apu.Lista(ikkuna).Last());
                }
            }
        }

        [Fact]
        public void Muistilista_nayttaa_luvut_ja_koko_tyhjays_ja_poisto_muuttavat_sita()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=1\n"))
            using (var lukija = new Lukija())
            {
                var lista = Apu.Osa<ListBox>(ikkuna, "EX_LISTA");
                lukija.Aloita(ikkuna);
                lukija.Lue("0102 1");
                lukija.Lue("0102 1");
                lukija.Lue("0103 1");
                // Waits until both 258 and 259 have been sent, so the memory list is settled
                // before TESTAA shows it.
                Apu.Viesti(2);
                Napsauta(ikkuna, "TESTAA");
                Assert.Equal(2, lista.Items.Count);
                // Row format is "<tag>; <repeats> aika:<hh:mm:ss,fff> <n> sek". 258 was read
                // twice, so it shows 1 repeat.
                Assert.Matches(@"^258; 1 aika:\d\d:\d\d:\d\d,\d\d\d 0 sek$", (string)lista.Items[0]);
                Assert.StartsWith("259; 0 aika:", (string)lista.Items[1]);
                lista.SelectedIndex = 0;
                Napsauta(ikkuna, "poista_rivi");
                Assert.Equal(new[] { "259" }, Apu.Lista(ikkuna).Select(r => r.Split(';')[0]));
                Napsauta(ikkuna, "tyhjaa");
                Napsauta(ikkuna, "TESTAA");
                Assert.Empty(lista.Items);
                Apu.Osa<TextBox>(ikkuna, "LISTANKOKO").Text = "1";
                Napsauta(ikkuna, "ASETA");
                lukija.Lue("0104 1");
                lukija.Lue("0105 1");
                Apu.Viesti(4);
                Napsauta(ikkuna, "TESTAA");
                Assert.Equal(new[] { "261" }, Apu.Lista(ikkuna).Select(r => r.Split(';')[0]));
            }
        }

        [Fact]
        public void Laheta_valittu_lahettaa_rivin_tagin()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=1\n"))
            using (var lukija = new Lukija())
            {
                lukija.Aloita(ikkuna);
                lukija.Lue("0102 1");
                Apu.Viesti(1);
                Napsauta(ikkuna, "TESTAA");
                Apu.Osa<ListBox>(ikkuna, "EX_LISTA").SelectedIndex = 0;
                Napsauta(ikkuna, "laheta_rivi");
                // Resending a listed row uses 0 in place of the channel letter code.
                Assert.Equal("PostMessage 32894 0 258", Apu.Viesti(2));
            }
        }

        [Fact]
        public void Ota_kayttoon_vaihtaa_kanavat_maskin_ja_BCD_koodauksen()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=1\n"))
            using (var lukija = new Lukija())
            {
                Apu.Osa<TextBox>(ikkuna, "aikakanavat").Text = "WXYZ";
                Apu.Osa<CheckBox>(ikkuna, "bitti_maski").Checked = true;
                Apu.Osa<CheckBox>(ikkuna, "koodaus_tapa").Checked = true;
                Napsauta(ikkuna, "otatiedotkayttoon");
                lukija.Aloita(ikkuna);
                // BCD reading turns 070000 into 70000. The mask keeps its low 16 bits, 70000 -
                // 65536 = 4464. Antenna 3 maps to 'Y' = 89 in WXYZ.
                lukija.Lue("000000000000000000070000 3");
                Assert.Equal("PostMessage 32894 89 4464", Apu.Viesti(1));
            }
        }

        [Fact]
        public void Laheta_testi_lahettaa_testitagin_ja_kanavan()
        {
            using (var ikkuna = Apu.Ikkuna(Asetukset + "rutiini=1\n"))
            {
                Apu.Osa<TextBox>(ikkuna, "testisiru").Text = "123";
                Napsauta(ikkuna, "testisanoma");
                // The test tag is sent with 84, 'T', as its channel code.
                Assert.Equal("PostMessage 32894 84 123", Apu.Viesti(1));
            }
        }

        [Fact]
        public void Connection_arvopit_yhdistaa_lukijan()
        {
            var kuuntelija = new TcpListener(IPAddress.Loopback, 5084);
            kuuntelija.Start();
            try
            {
                Connection.arvopit("127.0.0.1");
                var ensimmainen = kuuntelija.AcceptTcpClient();
                // If the connection stays open, the read below throws after 5 seconds instead of
                // hanging. A closed connection reads 0 bytes.
                ensimmainen.ReceiveTimeout = 5000;
                // The next call releases the reader of the previous one.
                Connection.arvopit("127.0.0.1");
                Assert.Equal(0, ensimmainen.GetStream().Read(new byte[1], 0, 1));
            }
            finally { kuuntelija.Stop(); }
        }
    }
}
