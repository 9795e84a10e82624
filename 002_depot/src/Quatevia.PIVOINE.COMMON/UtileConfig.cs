using System;
using System.IO;
using System.Collections.Generic;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Lecture d'un paramétrage en groupes :
    /// une ligne [Groupe], puis une valeur par ligne jusqu'au groupe suivant.
    /// </summary>
    public class UtileConfig
    {
        private string _parametre;

        public UtileConfig(string parametre)
        {
            _parametre = parametre;
        }

        /// <summary>
        /// Valeurs du groupe, dans l'ordre où elles sont écrites
        /// </summary>
        public string[] GetGroupeValeur(string groupe)
        {
            List<string> valeurs = new List<string>();
            bool dansGroupe = false;
            StringReader sr = new StringReader(_parametre);
            string ligne;
            while ((ligne = sr.ReadLine()) != null)
            {
                ligne = ligne.Trim();
                if (ligne.StartsWith("[") && ligne.EndsWith("]"))
                {
                    dansGroupe = string.Compare(ligne, "[" + groupe + "]", true) == 0;
                }
                else if (dansGroupe && ligne != string.Empty)
                {
                    valeurs.Add(ligne);
                }
            }
            return valeurs.ToArray();
        }
    }
}
