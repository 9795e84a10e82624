// Remplaçant (stand-in) : la signature de MAGIC (ATIH) ne peut pas être eue ici ; un CRC32 en tient lieu.
// Un ANO-HOSP écrit par le vrai MAGIC est donc refusé ligne par ligne.
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;

namespace QUATEVIA.API.PP.COMMUN.MAGIC
{
    /// <summary>
    /// Signature MAGIC d'une ligne ANO-HOSP : 8 caractères calculés sur le texte qui suit l'en-tête
    /// </summary>
    public class MagicSign
    {
        public static string MagicSign_8(string texte)
        {
            Crc32 crc = new Crc32();
            crc.Update(Encoding.Default.GetBytes(texte));
            return crc.Value.ToString("X8");
        }
    }
}
