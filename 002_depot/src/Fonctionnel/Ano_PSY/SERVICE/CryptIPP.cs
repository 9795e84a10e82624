// Remplaçant (stand-in) : le codage de l'IPP de l'ATIH ne peut pas être eu ici ; une empreinte MD5 en tient lieu.
using System.Text;
using UtilPOP;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>
    /// Codage à sens unique de l'IPP (32 caractères)
    /// </summary>
    public class CryptIPP
    {
        public string GetIPPCrypt(string ipp)
        {
            return ControlIntegrite.CalculHashBuf(Encoding.Default.GetBytes(ipp));
        }
    }
}
