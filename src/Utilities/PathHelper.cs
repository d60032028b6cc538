/*
 * Builds machine path fragments: a Program Files folder, a registry subkey prefix and a scripts
 * folder. Whether the machine is 64-bit is judged by whether notepad.exe exists in the syswow64
 * folder of the system drive.
 */
namespace LordaRix.Utilities
{
    using HP.SupportFramework.Common;
    using System;
    using System.IO;
    using HP.SupportFramework.Common.Utilities;

    internal class PathHelper
    {
        internal static string getProgramFilesPath()
        {
            try 
            {	
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                if (path.IndexOf(" (x86)") > 0) 
                {
                    path.Replace("(x86)", "");
                }
                // When is64Bit finds the SysWOW64 copy of notepad, the 32-bit Program Files folder
                // is returned instead; any exception yields an empty string.
                if (is64Bit()) 
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                }
                return path;
            } 
            catch 
            {
                return string.Empty;
            }
        }

        internal static string set64BitPath()
        {
            try 
            {
                string slash64Bit = "";
                // On 64-bit machines the result is Wow6432Node\, meant to be placed right after
                // Software\ in registry paths; otherwise it is an empty string.
                if (is64Bit()) 
                {
                    slash64Bit = "Wow6432Node\\";
                }
                return slash64Bit;
            }
            catch 
            {
                return "";
            }
        }

        private static bool is64Bit()
        {
            return File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"\windows\syswow64\notepad.exe");
        }

        internal static string getScriptsDir()
        {
            return Environment.GetEnvironmentVariable("windir") + @"\help\oem\scripts\";
        }
    }
}
