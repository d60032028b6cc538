/*
 * Finds the local machine's serial number and caches it in a static field. The lookup stops at the
 * first non-empty value, trying in order the SimulateSerial and SerialNumber registry values under
 * the Devices key, then the IdentifyingNumber from Win32_ComputerSystemProduct, then the
 * SerialNumber from Win32_BIOS.
 */
namespace LordaRix.Utilities
{
    using System;
    using System.Management;
    using System.Runtime.CompilerServices;
    using Microsoft.Win32;
    using HP.SupportFramework.Common.Utilities;

    internal class ProductInfo
    {
        /// <summary>
        /// Stays empty until a lookup succeeds, so an empty result is looked up again on every read
        /// of LocalHostSN.
        /// </summary>
        private static string _localHostSN = string.Empty;

        public static string LocalHostSN
        {
            get
            {
                if (!string.IsNullOrEmpty(_localHostSN))
                {
                    return _localHostSN;
                }
                else
                {
                    try
                    {
                        using (RegistryKey devicesKey = Registry.LocalMachine.OpenSubKey(@"Software\" + PathHelper.set64BitPath()
                                                          + @"HP\HPActiveSupport\Devices\"))
                        {
                            if (devicesKey != null)
                            {
                                // SimulateSerial is checked first, so any value set there is used
                                // ahead of SerialNumber.
                                _localHostSN = (string)devicesKey.GetValue("SimulateSerial", string.Empty);
                                if (string.IsNullOrEmpty(_localHostSN))
                                {
                                    _localHostSN = (string)devicesKey.GetValue("SerialNumber", string.Empty);
                                }
                            }
                        }
                        // The WMI queries run only when the key is missing or both registry values
                        // are empty.
                        if (string.IsNullOrEmpty(_localHostSN))
                        {
                            using (ManagementObjectSearcher productSearcher =
                                new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct"))
                            using (ManagementObjectCollection products = productSearcher.Get())
                            {
                                // With several instances, each one overwrites the field, so the
                                // last one returned wins.
                                foreach (ManagementObject product in products)
                                {
                                    using (product)
                                    {
                                        // A null property makes ToString throw, and the catch then
                                        // ends the whole lookup, so the BIOS query is never
                                        // reached.
                                        _localHostSN = product["IdentifyingNumber"].ToString();
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(_localHostSN))
                            {
                                using (ManagementObjectSearcher biosSearcher =
                                                        new ManagementObjectSearcher("SELECT * FROM Win32_BIOS"))
                                using (ManagementObjectCollection bioses = biosSearcher.Get())
                                {
                                    foreach (ManagementObject bios in bioses)
                                    {
                                        using (bios)
                                        {
                                            _localHostSN = bios["SerialNumber"].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions are only logged, and only in debug mode; the field keeps
                        // whatever value it held when the exception happened, and that value is
                        // returned.
                        if (DebugLog.IsDebug)
                        {
                            DebugLog.LogDebugMessage("LordaRix.Utilities.ProductInfo - LocalHostSN - Exception:" + e.ToString(),
                                                        DebugLog.IndentType.None);
                        }
                    }
                    return _localHostSN;
                }
            }
        }
    }
}
