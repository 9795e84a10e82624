using System.Text;
using UtilPOP;

namespace Quatevia.Pmsi.Pivoine.Metier.Versionnalisation
{
    /// <summary>
    /// Signature de la version de PIVOINE, comparée au paramètre SIGNATURE
    /// </summary>
    public class SignatureApplication
    {
        public static string CalcCtlVersion()
        {
            string version = typeof(SignatureApplication).Assembly.GetName().Version.ToString();
            return ControlIntegrite.CalculHashBuf(Encoding.Default.GetBytes("PIVOINE " + version));
        }
    }
}
