/*
 * Starts external processes: a process from given start info, the default browser on a given URL,
 * the browser on the redirector URL plus arguments, and a redirector query built from product,
 * locale and command-line options. getRedirectorURL reads an override from the registry and
 * otherwise gives a fixed address, while getDefaultBrowser reads the HTTP open command and falls
 * back to iexplore. LaunchRedirector combines system product data, a language taken from the
 * registry or from UILanguageFromThread, a product line and Parser settings into one query string.
 * Every public method swallows all exceptions, so a failed launch is silent to callers.
 */
namespace LordaRix.Utilities
{
    using HP.SupportFramework.Common;
    using HP.SupportFramework.Common.AppProperties;
    using HP.SupportFramework.UI.Utilities;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    using Microsoft.Win32;
    using HP.SupportFramework.Common.Utilities;
    using System.Text.RegularExpressions;
    using HP.SupportFramework.Localization;

    internal class ProcessLauncherHelper
    {
        /// <summary>
        /// Does nothing when info is null; a failure to start is swallowed, so callers cannot tell
        /// whether the process ran.
        /// </summary>
        public static void LaunchProcess(ProcessStartInfo info)
        {
            try
            {
                if (info != null)
                {
                    Process process = new Process();
                    process.StartInfo = info;
                    process.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Empty args launch nothing, and any failure is swallowed.
        /// </summary>
        public static void LaunchRedirectorProcess(string args)
        {
            try
            {
                if (!string.IsNullOrEmpty(args))
                {
                    Process process = new Process();
                    process.StartInfo.FileName = getDefaultBrowser();
                    // args is appended to the redirector URL with no separator and no encoding, so
                    // it has to begin the query itself, for example ?Context=x.
                    process.StartInfo.Arguments = getRedirectorURL() + args;
                    process.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Takes RedirectServer from the test registry key when both the key and the value exist; a
        /// missing key, a missing value or any exception gives the fixed default URL.
        /// </summary>
        internal static string getRedirectorURL() 
        {
            RegistryKey testKey = null;
            try 
            {
                testKey = Registry.LocalMachine.OpenSubKey(@"Software\" + PathHelper.set64BitPath()
                                                                + @"HP\DORDALIOTest");
                if ( testKey != null ) 
                {
                    object url = testKey.GetValue("RedirectServer");
                    if ( url != null ) 
                    {
                        // The cast throws for a non-string value, and the catch turns that into
                        // the default URL; the finally block still closes the key.
                        return (string)url;
                    }
                    else 
                    {
                        return ("https://redirector.example/Common/npcRedirectorPage.asp");
                    }
                }
                else 
                {
                    return ("https://redirector.example/Common/npcRedirectorPage.asp");
                }
            } 
            catch 
            {
                return ("https://redirector.example/Common/npcRedirectorPage.asp");
            }	
            finally
            {
                // Closes the key on every path, including the early returns inside the try.
                if (testKey != null) testKey.Close();
            }
        }

        /// <summary>
        /// Takes the HTTP open command, lower-cases it and strips quotes. For example,
        /// "C:\App\b.exe" "%1" becomes c:\app\b.exe. A command without ".exe" falls to iexplore.
        /// </summary>
        private static string getDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                // When the HTTP command key is absent, key is null and GetValue throws, so the
                // catch picks iexplore; a missing default value ends up the same way.
                key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                //trim off quotes
                browser = key.GetValue(null).ToString().ToLowerInvariant().Replace("\"", "");
                // LastIndexOf keeps the path up to the final .exe, which drops any arguments that
                // follow it.
                if (browser.Contains(".exe"))
                {
                    //get rid of everything after the ".exe"
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
                else
                {
                    browser = "iexplore";
                }
            }
            catch
            {
                browser = "iexplore";
            }
            finally
            {
                if (key != null) key.Close();
            }
            return browser;
        }

        /// <summary>
        /// Maps the current UI culture to one of a fixed set of supported culture names by its
        /// two-letter prefix. For example, fr-ca becomes fr-FR and ca-es becomes es-ES; unknown
        /// languages and an empty name give en-US.
        /// </summary>
        public static string UILanguageFromThread
        {
            get
            {
                string cultureName = System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower();
                if (!string.IsNullOrEmpty(cultureName))
                {
                    switch (cultureName.Substring(0, 2))
                    {
                        case "ar": return "ar-SA"; //Arabic
                        case "bg": return "bg-BG"; //Bulgarian
                        case "ca": return "es-ES"; //Catalan
                        case "gl": return "es-ES"; //Galician
                        case "eu": return "es-ES"; //Basque
                        // Only pt-br keeps Brazil; every other Portuguese culture, such as pt-ao,
                        // maps to pt-PT.
                        case "pt":
                            if (cultureName == "pt-br")
                                return "pt-BR"; //Pt-Br
                            else
                                return "pt-PT"; //Pt
                        case "cs": return "cs-CZ"; //Czech
                        case "da": return "da-DK"; //Danish
                        case "et": return "et-EE"; //Estonian
                        case "nl": return "nl-NL"; //Dutch
                        case "en": return "en-US"; //English
                        case "fi": return "fi-FI"; //Finnish
                        case "fr": return "fr-FR"; //French
                        case "de": return "de-DE"; //German
                        case "el": return "el-GR"; //Greek
                        case "he": return "he-IL"; //Hebrew
                        case "hr": return "hr-HR"; //Croatian
                        case "hu": return "hu-HU"; //Hungarian
                        case "it": return "it-IT"; //Italian
                        case "ja": return "ja-JP"; //Japanese
                        case "ko": return "ko-KR"; //Korean
                        case "lt": return "lt-LT"; //Lithuanian
                        case "lv": return "lv-LV"; //Latvian
                        case "nb": return "nb-NO"; //Norwegian (bokmal)
                        case "no": return "nb-NO"; //Norwegian
                        case "nn": return "nb-NO"; //Norwegian (nynorsk)
                        case "pl": return "pl-PL"; //Polish
                        case "ro": return "ro-RO"; //Romanian
                        case "ru": return "ru-RU"; //Russian
                        case "sk": return "sk-SK"; //Slovak
                        case "sl": return "sl-SI"; //Slovenian
                        case "sr": return "sr-BA"; //Serbian
                        // zh-cn, zh-hk and zh-tw are kept as they are; any other Chinese name,
                        // such as zh-sg or zh-hans, falls back to zh-CN.
                        case "zh":
                            if (cultureName == "zh-cn")
                                return "zh-CN"; //Chinese
                            else if (cultureName == "zh-hk")
                                return "zh-HK"; //Chinese 
                            else if (cultureName == "zh-tw")
                                return "zh-TW"; //Chinese
                            else
                                return "zh-CN"; //Other Chinese
                        case "es": return "es-ES"; //Spanish
                        case "sv": return "sv-SE"; //Swedish
                        case "th": return "th-TH"; //Thai
                        case "tr": return "tr-TR"; //Turkish
                        case "uk": return "uk-UA"; //Ukraine
                        default://give the answer for unsupported languages
                            return "en-US"; //en-US is the answer for those not in the supported list
                    }
                }
                return "en-US";
            }
        }

        /// <summary>
        /// This is the function is used to Lanuch the Redirector to the URL by passing the context and other info from the DORDALIO Library
        /// </summary>
        /// <param name="Context">Context Value</param>
        public static void LaunchRedirector(string Context)
        {
            string PNum = string.Empty;
            string PName = string.Empty;
            string Country = string.Empty;
            string Lang = string.Empty;

            try
            {
                // An empty Context skips all the work, so nothing is launched.
                if (!string.IsNullOrEmpty(Context))
                {
                    HP.SupportFramework.Common.SystemInformation.HPSystemInformation productInfo = new HP.SupportFramework.Common.SystemInformation.HPSystemInformation();
                    if (productInfo != null)
                    {
                        string strLanguage = string.Empty;
                        try
                        {
                            // This path chooses Wow6432Node from Environment.Is64BitProcess,
                            // unlike the PathHelper.set64BitPath prefix used for the other
                            // registry keys in this class.
                            using (RegistryKey baseKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\" +
                                                           (Environment.Is64BitProcess ? @"Wow6432Node\" : @"") +
                                                           @"HP\HPActiveSupport\HPHC"))
                            {
                                if (baseKey != null)
                                {
                                    strLanguage = baseKey.GetValue("Lang", "").ToString();
                                }
                            }
                            // The pattern is not anchored, but together with the length check of 5
                            // it accepts only a whole xx-yy value such as en-US; anything else, or
                            // any exception, falls back to UILanguageFromThread.
                            Regex reg = new Regex(@"[a-zA-Z0-9]{2}-[a-zA-Z0-9]{2}");
                            if ((strLanguage.Length != 5) || !reg.IsMatch(strLanguage))
                            {
                                strLanguage = UILanguageFromThread;
                            }
                        }
                        catch
                        {
                            strLanguage = UILanguageFromThread;
                        }


                        PNum = productInfo.ProductNumber;
                        PName = productInfo.ProductName;
                        // Splits the culture name around the dash, so en-US gives Lang en and
                        // Country US; both possible sources guarantee a dash at this point.
                        Lang = strLanguage.Substring(0, strLanguage.IndexOf("-"));
                        Country = strLanguage.Substring(strLanguage.LastIndexOf("-") + 1, 2);

                        string pl = "";
                        try
                        {
                            using (RegistryKey activeSupport = Registry.LocalMachine.OpenSubKey(@"Software\" +
                                                PathHelper.set64BitPath() + @"HP\HPActiveSupport"))
                            {
                                if (activeSupport != null)
                                {
                                    // ProductLine must be at least 11 characters long, and pl
                                    // becomes the two characters at positions 9 and 10, so
                                    // ABCDEFGHIXY gives XY; shorter, missing or non-string values
                                    // leave pl empty.
                                    string strPl = (string)activeSupport.GetValue("ProductLine", "");
                                    if (!string.IsNullOrEmpty(strPl) && (strPl.Length >= 11))
                                    {
                                        pl = strPl.Substring(9, 2);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        //We are preparing the parameters here
                        try
                        {
                            // Country is overridden in rising priority: first the culture's
                            // region, then a two-letter SharedCommon.UserLocation, then a
                            // non-empty Parser.GetCCC when IsUsingCCC is set.
                            string userLocation = SharedCommon.UserLocation;
                            if (!string.IsNullOrEmpty(userLocation) && (userLocation.Length == 2))
                            {
                                Country = userLocation;
                            }
                        }
                        catch
                        {
                        }
                        if (Parser.IsUsingCCC && !string.IsNullOrEmpty(Parser.GetCCC()))
                        {
                            Country = Parser.GetCCC();
                        }

                        // Only PNumber and PName are URL-encoded; the serial number, PL, Country,
                        // Lang and Context are appended unchanged.
                        string QueryString = @"?PNumber=" + HttpUtility.UrlEncode(PNum);
                        // When sending is on, an empty Parser.serialNumber is replaced by
                        // ProductInfo.LocalHostSN, which can itself be empty.
                        if (Parser.IsSendingSerialNumber)
                        {
                            if (string.IsNullOrEmpty(Parser.serialNumber))
                            {
                                QueryString += @"&SerialNumber=" + ProductInfo.LocalHostSN;
                            }
                            else
                            {
                                QueryString += @"&SerialNumber=" + Parser.serialNumber;
                            }
                        }

                        // Context comes last among the fixed fields and is not encoded, so a
                        // Search parameter, when present, follows it.
                        QueryString += @"&PName="
                                        + HttpUtility.UrlEncode(PName) + @"&PL="
                                        + pl + @"&Country=" + Country + @"&Lang="
                                        + Lang + @"&Context=" + Context;

                        if (!string.IsNullOrEmpty(Parser.search))
                        {
                            // Search is URL-encoded unless Parser.doNotneedencode is set.
                            QueryString += @"&Search="+ (Parser.doNotneedencode ? Parser.search: HttpUtility.UrlEncode(Parser.search));
                        }

                        if (DebugLog.IsDebug)
                        {
                            DebugLog.LogDebugMessage("In ProcessLauncherHelper, the query is:" + QueryString,
                                                               DebugLog.IndentType.None);
                        }
                        // The full URL goes to Process.Start rather than to getDefaultBrowser, so
                        // the shell's registered handler for the URL opens it.
                        Process.Start(getRedirectorURL()
                                + QueryString);
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Opens url in the browser found by getDefaultBrowser; an empty url or any start failure
        /// does nothing.
        /// </summary>
        public static void LaunchURL(string url)
        {
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    Process process = new Process();
                    process.StartInfo.FileName = getDefaultBrowser();
                    process.StartInfo.Arguments = url;
                    process.Start();
                }
            }
            catch { }
        }
    }
}
