/*
 * Checks the rules the actions rest on through the query that Program.Main logs, and checks Parser
 * directly. These cover where Country and Lang come from, how search and serial appear, how
 * ProductLine gives PL, the built-in redirect address, and how switches are read. Each test starts
 * from Machine.Reset's machine, so values set in one test do not reach the next.
 */
namespace LordaRix.Tests
{
    using System.Globalization;
    using System.Threading;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// The rules that the jobs rest on, through Program.Main, and the command line.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            Machine.Reset();
        }

        [Fact]
        public void CountryComesFromTheLanguageThenATwoLetterLocationThenCcc()
        {
            // With no location set, Country comes from the region of Lang fr-FR.
            Assert.Contains("&Country=FR&", Machine.Query("-context", "C"));

            // A three-letter location such as CHE is passed over, which leaves FR.
            Machine.Set(Registry.CurrentUser, Machine.Geo, "Name", "CHE");
            Assert.Contains("&Country=FR&", Machine.Query("-context", "C"));

            // -ccc outranks even a valid two-letter location.
            Machine.Set(Registry.CurrentUser, Machine.Geo, "Name", "CH");
            Assert.Contains("&Country=DE&", Machine.Query("-context", "C", "-ccc", "DE"));
        }

        /// <summary>
        /// Each Lang is malformed: it lacks a region, uses an underscore, ends in a dash, or is
        /// empty. Country and Lang then come from the UI culture, though the last row shows is-IS
        /// yielding US and en.
        /// </summary>
        [Theory]
        [InlineData("fr", "pt-BR", "&Country=BR&Lang=pt&")]
        [InlineData("fr_FR", "pt-PT", "&Country=PT&Lang=pt&")]
        [InlineData("fr-FR-", "zh-TW", "&Country=TW&Lang=zh&")]
        [InlineData("", "is-IS", "&Country=US&Lang=en&")]
        public void LangNotInTheXxXxShapeFallsBackToTheUILanguage(string lang, string culture, string expected)
        {
            Machine.Set(Registry.LocalMachine, Machine.HPHC, "Lang", lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            Assert.Contains(expected, Machine.Query("-context", "C"));
        }

        [Fact]
        public void SearchIsSentAsGivenWithNoencodeAndLeftOutWhenAbsent()
        {
            // With -noencode the space stays raw, and Search is the last parameter.
            Assert.EndsWith("&Search=no power", Machine.Query("-context", "C", "-search", "no power", "-noencode"));
            Assert.DoesNotContain("Search=", Machine.Query("-context", "C"));
        }

        [Fact]
        public void SerialIsTheOneGivenAndNoneWithoutTheSwitch()
        {
            // A given number replaces both registry serials, and without -serial the parameter is
            // left out entirely.
            Assert.Contains("&SerialNumber=5CD0000ARG&", Machine.Query("-context", "C", "-serial", "5CD0000ARG"));
            Assert.DoesNotContain("SerialNumber", Machine.Query("-context", "C"));
        }

        [Fact]
        public void ShortProductLineGivesAnEmptyPL()
        {
            // Ten letters instead of Reset's twelve give an empty PL rather than an error.
            Machine.Set(Registry.LocalMachine, Machine.HPActiveSupport, "ProductLine", "ABCDEFGHIJ");

            Assert.Contains("&PL=&", Machine.Query("-context", "C"));
        }

        [Fact]
        public void AbsentRedirectServerGivesTheBuiltInAddress()
        {
            // No RedirectServer is set here, because Reset deletes Software\HP.
            Machine.RegisterBrowser("\"{0}\"");

            Assert.Equal(new[] { "https://redirector.example/Common/npcRedirectorPage.asp?a=1" }, Machine.Opened("-redirect", "?a=1"));
        }

        [Fact]
        public void ParserTakesEachSwitchValueWhateverItsCase()
        {
            // The unknown switch is skipped without consuming the next argument, so -ccc after it
            // is still read.
            Parser.Parse(new[] { "-CONTEXT", "Warranty", "-Url", "u", "-redirect", "r", "-guide", "g", "-unknown", "-ccc", "DE" });

            Assert.Equal(new[] { "Warranty", "u", "r", "g", "DE" },
                         new[] { Parser.context, Parser.url, Parser.redirect, Parser.guide, Parser.GetCCC() });
            Assert.True(Parser.IsUsingCCC);
        }

        [Fact]
        public void ParserSerialTakesANumberOnlyWhenOneFollows()
        {
            // A switch right after -serial is not taken as the number, and it is still parsed.
            Parser.Parse(new[] { "-serial", "-search", "s" });
            Assert.True(Parser.IsSendingSerialNumber);
            Assert.Equal("", Parser.serialNumber);
            Assert.Equal("s", Parser.search);

            Parser.Parse(new[] { "-serial", "5CD" });
            Assert.Equal("5CD", Parser.serialNumber);
        }

        [Fact]
        public void ParserClearsWhatAnEarlierCallSet()
        {
            // Every switch is set first, so the empty parse that follows has to clear each field.
            Parser.Parse(new[] { "-context", "C", "-search", "s", "-noencode", "-ccc", "DE", "-serial", "5CD", "-url", "u", "-redirect", "r", "-guide", "g" });
            Parser.Parse(new string[0]);

            Assert.Equal(new[] { "", "", "", "", "", "", "" },
                         new[] { Parser.context, Parser.search, Parser.GetCCC(), Parser.serialNumber, Parser.url, Parser.redirect, Parser.guide });
            Assert.False(Parser.doNotneedencode || Parser.IsUsingCCC || Parser.IsSendingSerialNumber);
        }
    }
}
