// Stand-in for the maker's HP.SupportFramework.Common.Utilities.DynamicInvoke, which can't be
// had. Only its flag is called.
namespace HP.SupportFramework.Common.Utilities
{
    public static class DynamicInvoke
    {
        /// <summary>
        /// A plain flag, set by the error window before it looks up translations.
        /// </summary>
        public static bool GACFromMicrosoftNET { get; set; }
    }
}
