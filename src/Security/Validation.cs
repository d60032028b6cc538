using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using HP.SupportFramework.Common.Security;
namespace LordaRix.Security
{
    /// <summary>
    /// Checks a file's code signature and the identity of its signer.
    /// </summary>
    public class Validation
    {
        /// <summary>
        /// To verify the the authntiquity of an exe whether he is signed by HP
        /// </summary>
        /// <param name="fileName">
        /// A String containing the entire filepath to the file to be verified
        /// </param>
        /// <param name="signature">
        /// A String containing the signature to be verified
        /// </param>
        /// <returns>
        /// A bool indicating whether success or failure
        /// </returns>
        public static bool VerifyHPSignature(string fileName , string signature)
        {
            // Both checks must pass. WinTrust must verify the embedded signature, and the signer's
            // common name must equal signature, ignoring case.
            try
            {
                if(!WinTrust.VerifyEmbeddedSignature(fileName))
                {
                    return false;
                }
                
                // Reads the signer certificate from the file. Any exception, including a null
                // fileName or signature, returns false.
                X509Certificate cert = X509Certificate.CreateFromSignedFile(fileName);
                if (string.Equals(new X509Certificate2(cert).GetNameInfo(X509NameType.SimpleName, false), signature,
                                  StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
