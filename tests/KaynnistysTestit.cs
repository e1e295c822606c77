/*
 * Checks that the window shows settings read from the [Impinj] keys of ImpinjListener.ini, or its
 * defaults when the file is missing, and that the menu's exit item writes them back so a new
 * window restores them. Asetukset gathers the seven shown values in a fixed order, and both tests
 * compare against that order.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImpinjListener.Tests
{
    [Collection("Ohjelma")]
    public class KaynnistysTestit
    {
        /// <summary>IP, list size, time window, channel codes, mask, BCD and the checked mode's button.</summary>
        static string[] Asetukset(PaaIkkuna ikkuna)
        {
            // Text boxes come first, then the two check boxes as "True"/"False", then the name of
            // the checked mode button. If no mode button is checked, the array has only six items.
            var tekstit = new[] { "ip_osoite", "LISTANKOKO", "AIKARAJA", "aikakanavat" }.Select(n => Apu.Osa<TextBox>(ikkuna, n).Text);
            var ruudut = new[] { "bitti_maski", "koodaus_tapa" }.Select(n => Apu.Osa<CheckBox>(ikkuna, n).Checked.ToString());
            var tapa = new[] { "vain_tagi", "tagi_ja_aika", "sokettiyhteys" }.Where(n => Apu.Osa<RadioButton>(ikkuna, n).Checked);
            return tekstit.Concat(ruudut).Concat(tapa).ToArray();
        }

        [Fact]
        public void Kaynnistys_nayttaa_ini_tiedoston_tai_oletusten_asetukset()
        {
            // The assertion below maps the keys: maskaus=0 unchecks bitti_maski, tulkinta=1 checks
            // koodaus_tapa, and rutiini=2 selects tagi_ja_aika.
            using (var ikkuna = Apu.Ikkuna("IP=10.1.2.3\nlistankoko=7\naikaraja=3\naikakanavat=ABCD\nmaskaus=0\ntulkinta=1\nrutiini=2\n"))
            {
                Assert.Equal(new[] { "10.1.2.3", "7", "3", "ABCD", "False", "True", "tagi_ja_aika" }, Asetukset(ikkuna));
                // The field naming this computer must be filled in at startup.
                Assert.NotEqual("", Apu.Osa<TextBox>(ikkuna, "tamaPC").Text);
                Assert.Contains("ExTime löytyi, yhteys rakennettu", Apu.Lista(ikkuna));
            }
            using (var ikkuna = Apu.Ikkuna(null))
                Assert.Equal(new[] { "192.168.1.100", "32", "5", "IIII", "True", "False", "vain_tagi" }, Asetukset(ikkuna));
        }

        [Fact]
        public void Talleta_ja_lopeta_kirjoittaa_avaimet_jotka_seuraava_kaynnistys_palauttaa()
        {
            // The window is never shown, and the exit item closes it.
            using (var ikkuna = Apu.Ikkuna("IP=10.1.2.3\n", false))
            {
                Apu.Osa<TextBox>(ikkuna, "ip_osoite").Text = "127.0.0.1";
                Apu.Osa<TextBox>(ikkuna, "LISTANKOKO").Text = "9";
                Apu.Osa<TextBox>(ikkuna, "AIKARAJA").Text = "4";
                Apu.Osa<TextBox>(ikkuna, "aikakanavat").Text = "WXYZ";
                Apu.Osa<CheckBox>(ikkuna, "bitti_maski").Checked = false;
                Apu.Osa<CheckBox>(ikkuna, "koodaus_tapa").Checked = true;
                Apu.Osa<RadioButton>(ikkuna, "sokettiyhteys").Checked = true;
                // Application.Exit asks Yes/No in OnFormClosing, which a test can't answer.
                ikkuna.FormClosing -= (FormClosingEventHandler)System.Delegate.CreateDelegate(typeof(FormClosingEventHandler), ikkuna, "OnFormClosing");
                Apu.Osa<ToolStripMenuItem>(ikkuna, "exitToolStripMenuItem").PerformClick();
            }
            // The third mode button, sokettiyhteys, is stored as rutiini=3.
            Assert.Contains("rutiini=3", File.ReadAllText("ImpinjListener.ini"));
            // Built directly rather than through Apu.Ikkuna, so the file just written is kept and
            // read back.
            using (var ikkuna = new PaaIkkuna())
                Assert.Equal(new[] { "127.0.0.1", "9", "4", "WXYZ", "False", "True", "sokettiyhteys" }, Asetukset(ikkuna));
        }
    }
}
