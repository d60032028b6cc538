// The tests share the registry and the program's static state.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LordaRix.Tests
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Sets up what Program.Main reads on this machine (Mono's registry, the environment, the
    /// browser stand-in) and reads what came out.
    /// </summary>
    internal static class Machine
    {
        internal static readonly string Temp = Path.Combine(Path.GetTempPath(), "lordarix-tests");
        internal static readonly string DebugLogFile = Path.Combine(Temp, "debug.log");
        internal static readonly string BrowserLogFile = Path.Combine(Temp, "browser.log");
        internal static readonly string HPActiveSupport = @"Software\HP\HPActiveSupport";
        internal static readonly string HPHC = @"Software\" + (Environment.Is64BitProcess ? @"Wow6432Node\" : "") + @"HP\HPActiveSupport\HPHC";
        internal static readonly string Geo = @"Control Panel\International\Geo";

        /// <summary>
        /// Clears what the program reads, then sets a known machine: BIOS identity, Lang fr-FR,
        /// ProductLine, a real and a simulated serial, no location, no browser, en-US UI.
        /// </summary>
        internal static void Reset()
        {
            Directory.CreateDirectory(Temp);
            File.Delete(BrowserLogFile);
            Environment.SetEnvironmentVariable("DEBUGLOG", DebugLogFile);
            Environment.SetEnvironmentVariable("BROWSERLOG", BrowserLogFile);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\HP", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\HP", false);
            Registry.CurrentUser.DeleteSubKeyTree(Geo, false);
            Registry.ClassesRoot.DeleteSubKeyTree("HTTP", false);
            Set(Registry.LocalMachine, @"HARDWARE\DESCRIPTION\System\BIOS", "SystemSKU", "1A2B3C#ABA");
            Set(Registry.LocalMachine, @"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName", "HP Laptop 15");
            Set(Registry.LocalMachine, HPHC, "Lang", "fr-FR");
            Set(Registry.LocalMachine, HPActiveSupport, "ProductLine", "ABCDEFGHIJKL");
            Set(Registry.LocalMachine, HPActiveSupport + @"\Devices", "SerialNumber", "5CD0000REAL");
            Set(Registry.LocalMachine, HPActiveSupport + @"\Devices", "SimulateSerial", "5CD0000SIM");
        }

        internal static void Set(RegistryKey root, string key, string name, string value)
        {
            using (RegistryKey created = root.CreateSubKey(key))
            {
                created.SetValue(name, value);
            }
        }

        /// <summary>
        /// Runs the program and returns the support page query that it logged.
        /// </summary>
        internal static string Query(params string[] args)
        {
            File.Delete(DebugLogFile);
            Program.Main(args);
            string line = File.ReadAllLines(DebugLogFile).Single(l => l.Contains("the query is:"));
            return line.Substring(line.IndexOf('?'));
        }

        /// <summary>
        /// Registers a copy of stubs/browser.exe, at an all-lowercase path, as the HTTP open
        /// command in the given form, where {0} is its path.
        /// </summary>
        internal static void RegisterBrowser(string command)
        {
            string browser = Path.Combine(Temp, "browser.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser.exe"), browser, true);
            Run("chmod", "+x " + browser);
            Set(Registry.ClassesRoot, @"HTTP\shell\open\command", null, string.Format(command, browser));
        }

        /// <summary>
        /// Runs the program and returns the lines that the browser stand-in logged.
        /// </summary>
        internal static string[] Opened(params string[] args)
        {
            Program.Main(args);
            Assert.True(WaitFor(BrowserLogFile));
            return File.ReadAllLines(BrowserLogFile);
        }

        /// <summary>
        /// Waits for a file that a started program writes, and tells whether it came.
        /// </summary>
        internal static bool WaitFor(string file)
        {
            for (int i = 0; i < 300 && !File.Exists(file); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(100);
            return File.Exists(file);
        }

        internal static void Run(string file, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
