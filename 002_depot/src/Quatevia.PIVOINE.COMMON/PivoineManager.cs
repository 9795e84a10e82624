using System;
using System.IO;
using System.Text;
using System.Configuration;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Ecriture des rapports que le menu Visualiser ouvre, et de la trace du traitement.
    /// Chaque rapport est le fichier Rep.Log + la valeur de sa clé dans les AppSettings.
    /// </summary>
    public class PivoineManager
    {
        public static void trace(string message)
        {
            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString() + " " + message);
        }

        public static void RapportPreliminaireRPS(string texte)
        {
            Ecrire("RAPPORT_PRELIMINAIRE_RPS", texte);
        }

        public static void RapportListeErreurEnregistPreRPS(string texte)
        {
            Ecrire("RAPPORT_LISTE_ERREUR_ENREGIST_PRE_RPS", texte);
        }

        public static void RapportPreliminaireRPA(string texte)
        {
            Ecrire("RAPPORT_PRELIMINAIRE_RPA", texte);
        }

        public static void ListeErreurEnregistPreRPA(string texte)
        {
            Ecrire("LISTE_ERREUR_ENREGIST_PRE_RPA", texte);
        }

        public static void RapportChainageSejour(string texte)
        {
            Ecrire("RAPPORT_CHAINAGE_SEJOUR", texte);
        }

        public static void ErreurAnoHospChainageSejour(string texte)
        {
            Ecrire("ERREUR_ANO_HOSP_CHAINAGE_SEJOUR", texte);
        }

        public static void ErreurHospPmsiChainageSejour(string texte)
        {
            Ecrire("ERREUR_HOSP_PMSI_CHAINAGE_SEJOUR", texte);
        }

        /// <summary>
        /// Ajoute une ligne au rapport nommé par la clé AppSettings
        /// </summary>
        internal static void Ecrire(string cle, string texte)
        {
            File.AppendAllText(Rep.Log + ConfigurationManager.AppSettings[cle], texte + Environment.NewLine, Encoding.Default);
        }
    }
}
