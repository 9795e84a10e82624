// Remplaçant (stand-in) : le codage de l'IPP de l'ATIH ne peut pas être eu ici ; une empreinte HMAC-SHA256
// sous une clé secrète propre au poste (Utils.LireCleIPP) en tient lieu.
using System;
using System.Text;
using System.Security.Cryptography;
using Quatevia.PIVOINE.COMMON;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>
    /// Codage à sens unique de l'IPP (64 caractères)
    /// </summary>
    public class CryptIPP
    {
        /// <summary>
        /// The same IPP and key always give the same 64 uppercase hexadecimal characters (32
        /// bytes). The bytes hashed depend on the machine's default code page.
        /// </summary>
        public string GetIPPCrypt(string ipp)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Utils.LireCleIPP()))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.Default.GetBytes(ipp))).Replace("-", string.Empty);
            }
        }
    }
}
