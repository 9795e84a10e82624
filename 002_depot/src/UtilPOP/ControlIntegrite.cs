// Remplaçant (stand-in) : le contrôle d'intégrité de l'ATIH ne peut pas être eu ici ; une empreinte MD5 en tient lieu.
using System.Text;
using System.Security.Cryptography;

namespace UtilPOP
{
    /// <summary>
    /// Contrôle d'intégrité : empreinte MD5 d'un tampon, en hexadécimal
    /// </summary>
    public class ControlIntegrite
    {
        public static string CalculHashBuf(byte[] tampon)
        {
            StringBuilder empreinte = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(tampon))
                {
                    empreinte.Append(b.ToString("X2"));
                }
            }
            return empreinte.ToString();
        }
    }
}
