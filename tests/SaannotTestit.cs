/*
 * Unit tests of the repeat memory list kiertolista and of the tag number decoders, reached by
 * reflection. Lista sets the static aikaraja in seconds before building a list, while reads are
 * given times in milliseconds, so aikaraja 5 means 5000 ms. The list answers onko_tama with true
 * when the tag is a repeat within that window.
 */
using System.Reflection;
using ImpinjListener;
using Xunit;

namespace ImpinjListener.Tests
{
    [Collection("Ohjelma")]
    public class SaannotTestit
    {
        static PaaIkkuna.kiertolista Lista(int koko, ulong aikaraja)
        {
            // aikaraja is static, so it applies to every list, including any created earlier.
            typeof(PaaIkkuna).GetField("aikaraja", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, aikaraja);
            return new PaaIkkuna.kiertolista(koko);
        }

        [Fact]
        public void Muistilista_ohittaa_toiston_aikaikkunassa_joka_alkaa_viimeisesta_luvusta()
        {
            var kl = Lista(4, 5);
            // Tag 7 arrives at 1000 ms as a new read. At 6000 it is within 5000 ms, and the window
            // restarts there; at 11000 it is again within 5000 ms. At 16001 it is 5001 ms after
            // the last read, so it counts as new and its repeat count resets to 0.
            Assert.False(kl.onko_tama(7, 1000));
            Assert.True(kl.onko_tama(7, 6000));
            Assert.True(kl.onko_tama(7, 11000));
            Assert.False(kl.onko_tama(7, 16001));
            Assert.Equal(0u, kl.anna_esiintymat(0));
            Assert.Equal(16001ul, kl.anna_aika(0));
            // Tag 0 is reported as seen yet takes no slot, so loppupaikka stays 1.
            Assert.True(kl.onko_tama(0, 1000));
            Assert.Equal(1, kl.loppupaikka);
        }

        [Fact]
        public void Taysi_muistilista_korvaa_vanhentuneen_tai_vuorossa_olevan_paikan()
        {
            var kl = Lista(2, 5);
            kl.onko_tama(1, 0);
            kl.onko_tama(2, 4000);
            // Tag 3 takes slot 0, whose read at 0 ms is over 5 s old. Tags 4 and 5 arrive while no
            // slot has expired and end in slots 0 and 1, in that order.
            Assert.False(kl.onko_tama(3, 6000));
            Assert.Equal(new uint[] { 3, 2 }, new[] { kl.anna_numero(0), kl.anna_numero(1) });
            Assert.False(kl.onko_tama(4, 7000));
            Assert.False(kl.onko_tama(5, 8000));
            Assert.Equal(new uint[] { 4, 5 }, new[] { kl.anna_numero(0), kl.anna_numero(1) });
        }

        [Fact]
        public void Muistilistan_poisto_ja_tyhjays_tekevat_tagista_uuden()
        {
            var kl = Lista(4, 5);
            kl.onko_tama(1, 0);
            kl.onko_tama(2, 0);
            // Removing a present tag returns true and zeroes its slot, and an absent tag returns
            // false. Either removal or tyhjaa makes the tag's next read new.
            Assert.True(kl.poista_tama(1));
            Assert.False(kl.poista_tama(9));
            Assert.Equal(0u, kl.anna_numero(0));
            Assert.False(kl.onko_tama(1, 100));
            kl.tyhjaa();
            Assert.Equal(0, kl.loppupaikka);
            Assert.False(kl.onko_tama(2, 200));
        }

        static uint Numero(string metodi, string epc)
        {
            return (uint)Apu.Kutsu(typeof(PaaIkkuna), metodi, epc);
        }

        [Fact]
        public void Tagin_numero_heksana_ja_BCD_koodina()
        {
            // Only the low bits matter: 0x4D2 is 1234 even with E2...FF in front.
            Assert.Equal(1234u, Numero("tagin_numero_hexana", "0000000000000000000004D2"));
            Assert.Equal(1234u, Numero("tagin_numero_hexana", "E2000000000000FF000004D2"));
            Assert.Equal(0xABCDEFu, Numero("tagin_numero_hexana", "00ABCDEF"));
            Assert.Equal(1234u, Numero("tagin_numero", "000000000000000000001234"));
            // In BCD reading the digit A is expected to count as 0, so 12A4 gives 1204.
            Assert.Equal(1204u, Numero("tagin_numero", "000012A4"));
        }
    }
}
