// Stand-in for the maker's HP.SupportFramework.Common.AppProperties.SharedCommon, which can't be
// had. Only the user's location is called.
namespace HP.SupportFramework.Common.AppProperties
{
    using Microsoft.Win32;

    public static class SharedCommon
    {
        /// <summary>
        /// The user's location as Windows keeps it (HKCU\Control Panel\International\Geo, Name,
        /// e.g. "FR"), or empty when absent.
        /// </summary>
        public static string UserLocation
        {
            get { return (Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\International\Geo", "Name", null) as string) ?? string.Empty; }
        }
    }
}
