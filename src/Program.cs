/*
 * Fills Parser's static fields from the arguments, then hands one of them to a launcher, so
 * Parser.Parse must run before any branch reads a field. An empty value counts the same as an
 * absent switch, because each test uses string.IsNullOrEmpty.
 */
namespace LordaRix
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using LordaRix.Security;
    using LordaRix.Utilities;

    internal static class Program
    {
        /// <summary>
        /// Takes exactly one action: -guide, else -url, else -redirect, else the support page for
        /// -context.
        /// </summary>
        [STAThread]
        internal static void Main(string[] args)
        {
            Parser.Parse(args);
            // A non-empty -guide is handled here even when -url or -redirect is also given; those
            // are then ignored.
            if (!string.IsNullOrEmpty(Parser.guide))
            {
                // A missing file shows the error window, but an existing file that fails the
                // signature check is neither started nor reported.
                if (!File.Exists(Parser.guide))
                {
                    ErrorWindow.SetErrorWindow();
                }
                else if (Validation.VerifyHPSignature(Parser.guide, "HP Inc."))
                {
                    ProcessLauncherHelper.LaunchProcess(new ProcessStartInfo(Parser.guide));
                }
            }
            else if (!string.IsNullOrEmpty(Parser.url))
            {
                ProcessLauncherHelper.LaunchURL(Parser.url);
            }
            else if (!string.IsNullOrEmpty(Parser.redirect))
            {
                ProcessLauncherHelper.LaunchRedirectorProcess(Parser.redirect);
            }
            else
            {
                // This branch is reached even without -context, and then passes an empty string.
                ProcessLauncherHelper.LaunchRedirector(Parser.context);
            }
        }
    }
}
