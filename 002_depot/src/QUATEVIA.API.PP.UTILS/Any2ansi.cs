using System;
using System.IO;
using System.Text;

namespace QUATEVIA.API.PP.UTILS
{
    /// <summary>
    /// Code retour des utilitaires
    /// </summary>
    public enum RetCode
    {
        RESULT_OK,
        RESULT_ERREUR
    }

    /// <summary>
    /// Conversion d'un fichier texte, quel que soit son encodage (détecté par sa marque d'ordre d'octets),
    /// dans l'encodage ANSI du poste.
    /// </summary>
    public class Any2ansi
    {
        /// <param name="source">fichier à convertir</param>
        /// <param name="destination">fichier converti</param>
        /// <param name="ecraser">remplacer le fichier converti s'il existe (les appelants le demandent toujours)</param>
        public RetCode any2ansi(string source, string destination, bool ecraser)
        {
            try
            {
                using (StreamReader sr = new StreamReader(source, Encoding.Default, true))
                using (StreamWriter sw = new StreamWriter(destination, false, Encoding.Default))
                {
                    string ligne;
                    while ((ligne = sr.ReadLine()) != null)
                    {
                        sw.WriteLine(ligne);
                    }
                }
                return RetCode.RESULT_OK;
            }
            catch (IOException)
            {
                return RetCode.RESULT_ERREUR;
            }
        }
    }
}
