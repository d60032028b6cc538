// Stand-in for the maker's HP.SupportFramework.Common.SystemInformation.HPSystemInformation,
// which can't be had. It reads the BIOS identity where Windows keeps it in the registry.
namespace HP.SupportFramework.Common.SystemInformation
{
    using Microsoft.Win32;

    public class HPSystemInformation
    {
        private const string BiosKey = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";

        /// <summary>
        /// The BIOS SystemSKU value, or empty when absent.
        /// </summary>
        public string ProductNumber
        {
            get { return (Registry.GetValue(BiosKey, "SystemSKU", null) as string) ?? string.Empty; }
        }

        /// <summary>
        /// The BIOS SystemProductName value, or empty when absent.
        /// </summary>
        public string ProductName
        {
            get { return (Registry.GetValue(BiosKey, "SystemProductName", null) as string) ?? string.Empty; }
        }
    }
}
