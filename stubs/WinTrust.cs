// Stand-in for the maker's HP.SupportFramework.Common.Security.WinTrust, which can't be had.
// It hands the Authenticode check on to Mono.Security.
namespace HP.SupportFramework.Common.Security
{
    using Mono.Security.Authenticode;

    public static class WinTrust
    {
        /// <summary>
        /// True only when the file carries an Authenticode signature whose digest matches the
        /// file and whose root is trusted on this machine. A missing, unsigned or changed file
        /// gives false.
        /// </summary>
        public static bool VerifyEmbeddedSignature(string fileName)
        {
            try
            {
                // Reason is 0 only for a signed, unchanged file with a trusted root; IsTrusted()
                // alone also passes a file that was changed after signing.
                return new AuthenticodeDeformatter(fileName).Reason == 0;
            }
            catch
            {
                return false;
            }
        }
    }
}
