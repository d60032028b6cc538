/*
 * Drives Program.Main end to end for each action on the machine that Machine.Reset rebuilds, then
 * checks what came out. That output is the logged support page query, the lines the registered
 * browser wrote, or the marker files a started guide leaves. The program keeps its state in
 * statics and the registry, so these tests run one at a time.
 */
namespace LordaRix.Tests
{
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using Microsoft.CSharp;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// One test for each job, through Program.Main.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every one of them.
        /// </summary>
        public JobTests()
        {
            Machine.Reset();
        }

        [Fact]
        public void SupportPageQueryCarriesTheMachineAndTheCommandLine()
        {
            // This adds a two-letter location to Reset's machine, which otherwise has none.
            Machine.Set(Registry.CurrentUser, Machine.Geo, "Name", "CH");

            // Traced from Reset's values, the # in the SKU becomes %23 and spaces become +. A bare
            // -serial sends SimulateSerial rather than SerialNumber, the location CH replaces the
            // FR of Lang fr-FR, Lang keeps only fr, and PL=JK comes from the twelve-letter
            // ProductLine.
            Assert.Equal("?PNumber=1A2B3C%23ABA&SerialNumber=5CD0000SIM&PName=HP+Laptop+15&PL=JK&Country=CH&Lang=fr"
                         + "&Context=Warranty&Search=no+power",
                         Machine.Query("-context", "Warranty", "-search", "no power", "-serial"));
        }

        [Fact]
        public void UrlOpensInTheDefaultBrowser()
        {
            // This command form carries a %1 placeholder, unlike the redirect tests, yet the
            // browser must still log the URL as its only line.
            Machine.RegisterBrowser("\"{0}\" \"%1\"");

            Assert.Equal(new[] { "http://127.0.0.1/x" }, Machine.Opened("-url", "http://127.0.0.1/x"));
        }

        [Fact]
        public void RedirectOpensTheRedirectServerWithTheArgumentsAsGiven()
        {
            Machine.RegisterBrowser("\"{0}\"");
            Machine.Set(Registry.LocalMachine, @"Software\HP\DORDALIOTest", "RedirectServer", "http://127.0.0.1/r");

            Assert.Equal(new[] { "http://127.0.0.1/r?a=1" }, Machine.Opened("-redirect", "?a=1"));
        }

        [Fact]
        public void GuideStartsOnlyWhenSignedByTheMakerAndUnchanged()
        {
            // Starting from an empty folder means no .ran marker left by an earlier run can decide
            // the asserts.
            string folder = Path.Combine(Machine.Temp, "guide");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            string unsigned = Path.Combine(folder, "unsigned.exe");
            // The compiled program writes an empty file named after itself plus .ran, and that
            // file is the only sign that it was started.
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = unsigned },
                "class Guide { static void Main() { System.IO.File.WriteAllText("
                + "System.Reflection.Assembly.GetEntryAssembly().Location + \".ran\", \"\"); } }");
            Assert.Empty(compiled.Errors);
            // These are signed copies for HP Inc., for another name, and for a name that merely
            // contains HP Inc.; all three have roots that Sign trusts.
            string signed = Sign(unsigned, "HP Inc.");
            string other = Sign(unsigned, "Other Corp");
            string lookalike = Sign(unsigned, "Not HP Inc. Tools");
            string changed = Path.Combine(folder, "changed.exe");
            Encoding bytes = Encoding.GetEncoding(28591);
            // The HP Inc. signature stays in place, but the edited DOS stub text no longer matches
            // the signed digest.
            File.WriteAllBytes(changed, bytes.GetBytes(bytes.GetString(File.ReadAllBytes(signed)).Replace("DOS mode", "DOS made")));

            // The refused copies go first, so that each would have left its mark by the time the
            // signed copy has.
            foreach (string guide in new[] { changed, unsigned, other, lookalike, signed })
            {
                Program.Main(new[] { "-guide", guide });
            }

            // WaitFor polls every 100 ms for up to 300 tries, about 30 seconds, then pauses once
            // more before checking.
            Assert.True(Machine.WaitFor(signed + ".ran"));
            Assert.False(File.Exists(changed + ".ran"));
            Assert.False(File.Exists(unsigned + ".ran"));
            Assert.False(File.Exists(other + ".ran"));
            Assert.False(File.Exists(lookalike + ".ran"));
        }

        /// <summary>
        /// Signs a copy of file with a self-made certificate for subject, whose root is trusted
        /// in Mono's store.
        /// </summary>
        private static string Sign(string file, string subject)
        {
            // Files are named after the subject with spaces and dots removed, so Not HP Inc. Tools
            // gives NotHPIncTools.exe beside the input.
            string name = Path.Combine(Path.GetDirectoryName(file), subject.Replace(" ", "").Replace(".", ""));
            Machine.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout " + name + ".key -out " + name
                                   + ".pem -subj \"/CN=" + subject + "\"");
            // Each self-made certificate is added as a root, so among the unchanged signed copies
            // the subject is the only difference.
            X509Store root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            root.Open(OpenFlags.ReadWrite);
            root.Add(new X509Certificate2(name + ".pem"));
            root.Close();
            Machine.Run("osslsigncode", "sign -certs " + name + ".pem -key " + name + ".key -in " + file + " -out " + name + ".exe");
            return name + ".exe";
        }
    }
}
