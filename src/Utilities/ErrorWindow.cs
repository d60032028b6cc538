/*
 * Shows a localized error message box and ends the process once the box is answered;
 * IsErrorWindowVisible tracks whether the box is up, being set after the box is shown and cleared
 * when the exit path runs.
 */
namespace LordaRix.Utilities
{
    using HP.SupportFramework.Localization;
    using System;
    using System.Windows;
    using HP.SupportFramework.UI.Utilities;
    using HP.SupportFramework.Common.Utilities;

    internal class ErrorWindow
    {
        /// <summary>
        /// Set to true only after MessageBox.Show returns without throwing, and reset by
        /// ExitApplication just before the process exits.
        /// </summary>
        public static bool IsErrorWindowVisible = false;

        public static bool isDORDALIO7 => false;

        public static void SetErrorWindow() 
        {
            try 
            {
                string strResourcesTitle = "";
                string strResourcesMessage = "";
                try 
                {
                    // isDORDALIO7 is always false, so GACFromMicrosoftNET is always set before the
                    // translation lookups run.
                    if (!isDORDALIO7)
                    {
                        DynamicInvoke.GACFromMicrosoftNET = true;
                    }
                    // If either lookup throws, both strings fall back to the same English text
                    // below, so a box with only one translated string is never shown.
                    strResourcesTitle = Translations.Instance.GetTranslationFromKey("PRF_AccelStatusNotIns");
                    strResourcesMessage = Translations.Instance.GetTranslationFromKey("HPUserGuideMissing");
                } 
                catch
                {
                    strResourcesTitle = "User Guide Not Installed";
                    strResourcesMessage = "User Guide Not Installed";
                }
                // All four callback slots get ExitApplication, so each of them ends the process
                // with exit code 0.
                HP.SupportFramework.UI.Utilities.MessageBox.Show(strResourcesMessage, 
                    strResourcesTitle, 
                    System.Windows.MessageBoxButton.OK, 
                    MessageBoxImage.Error,
                    new Action<object>(ExitApplication),
                    new Action<object>(ExitApplication),
                    new Action<object>(ExitApplication),
                    new Action<object>(ExitApplication),
                    "",
                    "",
                    "",
                    "");
                
                IsErrorWindowVisible = true;
            } 
            catch 
            {
            }	
        }

        /// <summary>
        /// Clears the flag first, because Environment.Exit does not return when it succeeds; any
        /// exception it throws is swallowed.
        /// </summary>
        private static void ExitApplication(object param)
        {
            try 
            {
                IsErrorWindowVisible = false;
                Environment.Exit(0);
            } 
            catch
            {
            }
        }
    }
}
