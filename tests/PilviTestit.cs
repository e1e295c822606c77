/*
 * Tests of the cloud mode. An HttpListener on a free loopback port plays the results service, and
 * its address goes into the pilviosoite key. Palvelu answers a single request and returns its path
 * and body. Reads and test messages must arrive as one POST each, and a missing season must stop
 * the send.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ImpinjListener.Tests
{
    [Collection("Ohjelma")]
    public class PilviTestit
    {
        /// <summary>The test as the results service: takes one POST and answers 200, or the status given.</summary>
        static Task<string> Palvelu(HttpListener palvelu, int tila = 200)
        {
            // GetContext blocks, so it runs on a pool thread. Each call serves one request and
            // must start before the click or read that sends it.
            return Task.Run(() =>
            {
                var pyynto = palvelu.GetContext();
                // The result joins path and body with "?", so the regexes below match
                // "/viexml.php?&kausi=...".
                string runko = pyynto.Request.Url.AbsolutePath + "?" + new StreamReader(pyynto.Request.InputStream).ReadToEnd();
                pyynto.Response.StatusCode = tila;
                pyynto.Response.OutputStream.Write(Encoding.ASCII.GetBytes("OK"), 0, 2);
                pyynto.Response.Close();
                return runko;
            });
        }

        static PaaIkkuna PilviIkkuna(HttpListener palvelu, string kausi, string kisa)
        {
            // Port 0 lets the system pick a free port. The TcpListener is stopped so HttpListener
            // can take that port.
            var vapaa = new TcpListener(IPAddress.Loopback, 0);
            vapaa.Start();
            string osoite = "http://127.0.0.1:" + ((IPEndPoint)vapaa.LocalEndpoint).Port + "/";
            vapaa.Stop();
            palvelu.Prefixes.Add(osoite);
            palvelu.Start();
            var ikkuna = Apu.Ikkuna("IP=127.0.0.1\naikakanavat=ABCD\nmaskaus=0\ntulkinta=0\npilviosoite=" + osoite + "\n");
            Apu.Osa<TextBox>(ikkuna, "kausi").Text = kausi;
            Apu.Osa<TextBox>(ikkuna, "kisaid").Text = kisa;
            Apu.Osa<RadioButton>(ikkuna, "pilvi").Checked = true;
            return ikkuna;
        }

        [Fact]
        public void Tila_4_lahettaa_luvun_ja_testin_pilvipalveluun()
        {
            using (var palvelu = new HttpListener())
            using (var ikkuna = PilviIkkuna(palvelu, "2026", "KISA1"))
            using (var lukija = new Lukija())
            {
                var vastaanotettu = Palvelu(palvelu);
                lukija.Aloita(ikkuna);
                lukija.Lue("0102 2");
                Assert.True(vastaanotettu.Wait(5000));
                // 0x102 is 258 and antenna 2 gives 'B' = 66, so the trackbox reads N258 and T66. E
                // carries the time of day with milliseconds.
                Assert.Matches(@"^/viexml\.php\?&kausi=2026&kisa=KISA1&data=<trackbox>N258;E\d\d:\d\d:\d\d,\d\d\d;T66</trackbox>$", vastaanotettu.Result);
                vastaanotettu = Palvelu(palvelu);
                Apu.Osa<TextBox>(ikkuna, "testisiru").Text = "123";
                Apu.Osa<Button>(ikkuna, "testisanoma").PerformClick();
                Assert.True(vastaanotettu.Wait(5000));
                Assert.Matches(@"&kisa=KISA1&data=<trackbox>N123;E\d\d:\d\d:\d\d,\d\d\d;T84</trackbox>$", vastaanotettu.Result);
                // Answers other than 200 leave no connection taken either.
                for (int i = 0; i < 3; i++)
                {
                    // Each of three 202 answers must still be followed by a request that reaches
                    // the service within 5 seconds.
                    vastaanotettu = Palvelu(palvelu, 202);
                    Apu.Osa<Button>(ikkuna, "testisanoma").PerformClick();
                    Assert.True(vastaanotettu.Wait(5000));
                }
            }
        }

        [Fact]
        public void Testi_ilman_kautta_ei_lahde_pilveen()
        {
            using (var palvelu = new HttpListener())
            using (var ikkuna = PilviIkkuna(palvelu, "2026", "KISA1"))
            {
                Apu.Osa<TextBox>(ikkuna, "kausi").Text = "kausi";
                Apu.Osa<Button>(ikkuna, "otatiedotkayttoon").PerformClick();
                Apu.Osa<TextBox>(ikkuna, "testisiru").Text = "123";
                Apu.Osa<Button>(ikkuna, "testisanoma").PerformClick();
                Assert.Equal("Kisan kausi / kisan ID puutteellinen", Apu.Lista(ikkuna)[Apu.Lista(ikkuna).Length - 1]);
                // Nothing may reach the service within half a second.
                Assert.False(palvelu.GetContextAsync().Wait(500));
            }
        }
    }
}
