/*
 * Shared test helpers for running the listener program. The collection fixture Ymparisto runs once
 * for all test classes in the "Ohjelma" collection: it moves the process into a fresh working
 * folder, points IMPINJ_POSTMESSAGE at a file there, and starts ExTime, queueing each line ExTime
 * writes. Apu reaches the window's private controls and the program's static methods by
 * reflection, and it polls the message file. Lukija plays the reader on loopback port 5084, and
 * the program reaches it through the SDK stub once Aloita starts reading. Parallel runs are
 * switched off because every test shares the current directory, static fields and the fixed ports.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ImpinjListener;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImpinjListener.Tests
{
    /// <summary>
    /// Each class tagged [Collection("Ohjelma")] gets the same Ymparisto instance. xUnit builds it
    /// before the first of those tests and disposes it after the last.
    /// </summary>
    [CollectionDefinition("Ohjelma")]
    public class OhjelmaKokoelma : ICollectionFixture<Ymparisto> { }

    /// <summary>A working folder of its own, the PostMessage stand-in's file and one ExTime stand-in.</summary>
    public class Ymparisto : IDisposable
    {
        /// <summary>
        /// Static, so test classes can read ExTime output without taking the fixture as a
        /// constructor argument. A blocking collection lets TryTake wait with a timeout for the
        /// next line.
        /// </summary>
        public static readonly BlockingCollection<string> ExTimeRivit = new BlockingCollection<string>();
        public static string Viestit;
        readonly Process exTime;

        public Ymparisto()
        {
            // Relative names such as ImpinjListener.ini and postmessage.txt resolve against this
            // new folder, so one run never sees another run's files.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "impinjtesti" + Guid.NewGuid().ToString("N"))).FullName;
            Viestit = Path.GetFullPath("postmessage.txt");
            // Viesti reads back the file named here. It is set before any window is opened.
            Environment.SetEnvironmentVariable("IMPINJ_POSTMESSAGE", Viestit);
            // The ExTime executable is looked up next to the test assembly, and its standard
            // output is redirected. The handler is attached before BeginOutputReadLine, so no
            // early line is lost.
            exTime = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExTime")) { UseShellExecute = false, RedirectStandardOutput = true });
            exTime.OutputDataReceived += (s, e) => { if (e.Data != null) ExTimeRivit.Add(e.Data); };
            exTime.BeginOutputReadLine();
        }

        public void Dispose()
        {
            exTime.Kill();
            Directory.Delete(Environment.CurrentDirectory, true);
        }
    }

    static class Apu
    {
        /// <summary>
        /// Covers static and instance members, public and private, so private controls, handlers
        /// and program methods can all be reached.
        /// </summary>
        const BindingFlags Kaikki = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Resolved by name from the assembly that holds PaaIkkuna. Ohjelma is null if no such type
        /// exists.
        /// </summary>
        public static readonly Type Ohjelma = typeof(PaaIkkuna).Assembly.GetType("OctaneSdkUseCases.Program");

        /// <summary>Writes the [Impinj] lines as ImpinjListener.ini (none: no file), opens the window and empties the PostMessage file.</summary>
        public static PaaIkkuna Ikkuna(string ini, bool nayta = true)
        {
            // With null the file is removed, so the window falls back to its built-in defaults.
            if (ini == null) File.Delete("ImpinjListener.ini");
            else File.WriteAllText("ImpinjListener.ini", "[Impinj]\n" + ini);
            var ikkuna = new PaaIkkuna();
            // The file is deleted only after the window has been built, so anything written during
            // construction is dropped and Viesti(1) is the first message of the test itself.
            File.Delete(Ymparisto.Viestit);
            if (nayta) ikkuna.Show();
            return ikkuna;
        }

        public static T Osa<T>(PaaIkkuna ikkuna, string nimi)
        {
            // GetField returns null for an unknown name, so a misspelled name fails here with a
            // NullReferenceException.
            return (T)typeof(PaaIkkuna).GetField(nimi, Kaikki).GetValue(ikkuna);
        }

        public static object Kutsu(Type tyyppi, string nimi, params object[] arvot)
        {
            // Only static methods can be called, since Invoke gets no target. Exceptions come back
            // wrapped in TargetInvocationException, which ThrowsAny<Exception> still matches.
            return tyyppi.GetMethod(nimi, Kaikki).Invoke(null, arvot);
        }

        /// <summary>Waits up to 5 seconds for ehto to hold.</summary>
        public static void Odota(Func<bool> ehto)
        {
            // 100 tries 50 ms apart make the 5 seconds. When time runs out it returns quietly, so
            // callers check the condition again afterwards.
            for (int i = 0; i < 100 && !ehto(); i++) Thread.Sleep(50);
        }

        /// <summary>Waits for the PostMessage stand-in's n-th line.</summary>
        public static string Viesti(int n)
        {
            var rivit = new string[0];
            // The whole file is read again on every poll, and a missing file counts as zero lines.
            Odota(() => (rivit = File.Exists(Ymparisto.Viestit) ? File.ReadAllLines(Ymparisto.Viestit) : new string[0]).Length >= n);
            // On timeout it returns a text that no expected message equals, so the failing
            // assertion shows which line was missing.
            return rivit.Length >= n ? rivit[n - 1] : "ei viestiä " + n;
        }

        public static string[] Lista(PaaIkkuna ikkuna)
        {
            return Osa<System.Windows.Forms.ListBox>(ikkuna, "EX_LISTA").Items.Cast<string>().ToArray();
        }

        public static ulong NytMs(DateTime aika)
        {
            // Milliseconds since midnight of the given clock. For example, 10:00:01.500 gives
            // 36001500.
            return (ulong)aika.TimeOfDay.TotalMilliseconds;
        }
    }

    /// <summary>The reader device: a listener on 127.0.0.1:5084 that the program connects to on start.</summary>
    sealed class Lukija : IDisposable
    {
        /// <summary>
        /// Loopback port 5084 is the port the SDK stub's Connect always dials.
        /// </summary>
        readonly TcpListener kuuntelija = new TcpListener(IPAddress.Loopback, 5084);
        StreamWriter kirjoittaja;

        public Lukija() { kuuntelija.Start(); }

        /// <summary>What Aloita lukeminen does after its Yes.</summary>
        public void Aloita(PaaIkkuna ikkuna)
        {
            // Copies the window's IP text into the program's static READER_HOSTNAME, then calls
            // the program's start routine, which connects through the stub.
            Apu.Ohjelma.GetField("READER_HOSTNAME").SetValue(null, Apu.Osa<System.Windows.Forms.TextBox>(ikkuna, "ip_osoite").Text);
            Apu.Kutsu(Apu.Ohjelma, "Lukijan_ohjelma");
            Apu.Odota(kuuntelija.Pending);
            Assert.True(kuuntelija.Pending(), "lukijaa ei yhdistetty");
            // AutoFlush sends each Lue line at once, so the stub's read loop sees it without
            // waiting for the buffer to fill.
            kirjoittaja = new StreamWriter(kuuntelija.AcceptTcpClient().GetStream()) { AutoFlush = true };
        }

        public void Lue(string rivi) { kirjoittaja.WriteLine(rivi); }

        public void Dispose()
        {
            // The program's stop routine runs before the listener is stopped, and stopping the
            // listener frees port 5084 for the next Lukija in the same test.
            Apu.Kutsu(Apu.Ohjelma, "Lukijan_lopetus");
            kuuntelija.Stop();
        }
    }
}
