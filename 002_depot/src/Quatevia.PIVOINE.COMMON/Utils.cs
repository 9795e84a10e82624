// calcidsej est un remplaçant (stand-in) : le calcul de l'identifiant de séjour de l'ATIH ne peut pas être eu ici ;
// il est tiré ici de l'empreinte MD5 de l'IPP et de la date.
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using UtilPOP;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Fonctions communes : période, identifiant de séjour, et paramètres de l'utilisateur
    /// gardés dans le répertoire de travail d'une séance à l'autre.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Digit table for base 36: the index of each character is its value, 0 to 35.
        /// </summary>
        private const string BASE36 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Appended directly to RepTrav, so RepTrav is expected without a trailing backslash.
        /// </summary>
        private const string FICHIER_PARAMS = "\\pivoine.param";

        private static string _repTrav;

        /// <summary>
        /// Répertoire de travail où sont gardés les paramètres
        /// </summary>
        public static string RepTrav
        {
            get { return _repTrav; }
            set { _repTrav = value; }
        }

        /// <summary>
        /// Numéro du trimestre d'après l'index de la liste des périodes :
        /// 0 à 3 donnent les trimestres 1 à 4, 4 (annuel) donne 0.
        /// </summary>
        public static void CalcNoTrimestre(out int trimestre, int indexCombo)
        {
            // Example: index 2 gives trimestre 3; index 4, -1 or 5 gives 0.
            trimestre = indexCombo >= 0 && indexCombo < 4 ? indexCombo + 1 : 0;
        }

        /// <summary>
        /// Identifiant de séjour calculé sur l'IPP crypté et une date :
        /// 5 caractères suivis d'un caractère de contrôle.
        /// </summary>
        public static string calcidsej(string IPP, DateTime DateRef)
        {
            // The bytes come from Encoding.Default, so an IPP with non-ASCII characters hashes
            // according to the platform's default encoding. The date is always 8 digits, yyyyMMdd.
            string empreinte = ControlIntegrite.CalculHashBuf(Encoding.Default.GetBytes(IPP + DateRef.ToString("yyyyMMdd")));
            // Ten hex digits give at most 40 bits, which always fits in a long. The hash text must
            // start with at least 10 hex characters.
            long valeur = Convert.ToInt64(empreinte.Substring(0, 10), 16);
            StringBuilder id = new StringBuilder();
            int controle = 0;
            // Only the five lowest base-36 digits are kept, 36^5 = 60,466,176 values. Each digit
            // is inserted at the front, so the most significant digit comes first. Example: valeur
            // 37 gives "00011", digit sum 2, result "000112".
            for (int i = 0; i < 5; i++)
            {
                int chiffre = (int)(valeur % 36);
                id.Insert(0, BASE36[chiffre]);
                controle += chiffre;
                valeur /= 36;
            }
            // The control character is the digit sum modulo 36, so the result is always 6
            // characters.
            return id.ToString() + BASE36[controle % 36];
        }

        #region Paramètres de l'utilisateur

        public static void SaveParams(int trimestre, int annee)
        {
            Ecrire("TRIMESTRE", trimestre.ToString());
            Ecrire("ANNEE", annee.ToString());
        }

        public static void SaveParamsRPS(string fichier) { Ecrire("RPS", fichier); }
        public static void SaveParamsRPA(string fichier) { Ecrire("RPA", fichier); }
        public static void SaveParamsANOHOSP(string fichier) { Ecrire("ANOHOSP", fichier); }
        public static void SaveParamsHOSPPMSI(string fichier) { Ecrire("HOSPPMSI", fichier); }

        public static string LireTRIMESTRE() { return Lire("TRIMESTRE"); }
        public static string LireANNEE() { return Lire("ANNEE"); }
        public static string LireRPS() { return Lire("RPS"); }
        public static string LireRPA() { return Lire("RPA"); }
        public static string LireANOHOSP() { return Lire("ANOHOSP"); }
        public static string LireHOSPPMSI() { return Lire("HOSPPMSI"); }

        /// <summary>
        /// Clé secrète du codage de l'IPP, tirée au hasard à la première lecture puis gardée avec les paramètres
        /// </summary>
        public static byte[] LireCleIPP()
        {
            // Lire never returns null: a missing key comes back as an empty string.
            string cle = Lire("CLE_IPP");
            // A new random 32-byte key is made only when no key is stored. Removing the entry or
            // the whole file therefore yields a new key on the next call.
            if (cle == string.Empty)
            {
                byte[] octets = new byte[32];
                using (RandomNumberGenerator alea = RandomNumberGenerator.Create())
                {
                    alea.GetBytes(octets);
                }
                cle = Convert.ToBase64String(octets);
                // The key is written before it is returned, so later calls read the same key back.
                Ecrire("CLE_IPP", cle);
            }
            return Convert.FromBase64String(cle);
        }

        private static Dictionary<string, string> LireTout()
        {
            Dictionary<string, string> valeurs = new Dictionary<string, string>();
            if (File.Exists(RepTrav + FICHIER_PARAMS))
            {
                foreach (string ligne in File.ReadAllLines(RepTrav + FICHIER_PARAMS, Encoding.Default))
                {
                    int i = ligne.IndexOf('=');
                    // Lines without '=', or starting with '=', are skipped. The value is
                    // everything after the first '=', so values may contain '='. With duplicate
                    // keys the last line wins.
                    if (i > 0)
                    {
                        valeurs[ligne.Substring(0, i)] = ligne.Substring(i + 1);
                    }
                }
            }
            return valeurs;
        }

        private static string Lire(string cle)
        {
            string valeur;
            return LireTout().TryGetValue(cle, out valeur) ? valeur : string.Empty;
        }

        /// <summary>
        /// Every write rereads the whole file and rewrites all entries, so skipped malformed lines
        /// disappear. A key containing '=' or a value containing a line break would not read back
        /// intact.
        /// </summary>
        private static void Ecrire(string cle, string valeur)
        {
            Dictionary<string, string> valeurs = LireTout();
            valeurs[cle] = valeur;
            List<string> lignes = new List<string>();
            foreach (KeyValuePair<string, string> kv in valeurs)
            {
                lignes.Add(kv.Key + "=" + kv.Value);
            }
            File.WriteAllLines(RepTrav + FICHIER_PARAMS, lignes.ToArray(), Encoding.Default);
        }

        #endregion
    }
}
