/*
 * Checks the format of an RPS or RAA file in steps that must run in order. Separer numbers each
 * record and splits it into a fixed-part file and a file with one line per diagnostic. A
 * CCtrlFmtFicSep pass checks each of these into an .ok file and an .err file. The .ok files are
 * then loaded into tables created just before, and the .err codes, grouped by record, go into the
 * ERR table and the two format reports. The record number (NOBS) links every intermediate file,
 * table row and report line, and every failure comes out as a PivoineException.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.Domaine;
using Quatevia.Pivoine.DAL;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>
    /// Contrôle de format d'un fichier RPS ou RAA déjà passé par les contrôles préliminaires :
    /// numérote les enregistrements, sépare la partie fixe des diagnostics associés, contrôle les deux,
    /// charge les tables RPS (ou RPA), VAR et ERR, et écrit les rapports de format.
    /// </summary>
    public class ControlRIM
    {
        /// <summary>
        /// One GestionBase serves every table creation and every insertion made by this instance.
        /// </summary>
        private GestionBase _base = new GestionBase();

        public string ConnectionString { get; set; }
        /// <summary>
        /// Read whole by Separer; its line order gives the NOBS numbers.
        /// </summary>
        public string FileToProcess { get; set; }
        /// <summary>
        /// Folder of every intermediate file: with type rps they are rps.fixe.txt, rps.fixe.ok.txt,
        /// rps.fixe.err.txt and the same three with var.
        /// </summary>
        public string OutputDir { get; set; }
        public string ReferenceDir { get; set; }

        public void ControlRPS()
        {
            // Column widths, NOBS included, add up to 65 + 93 = 158, which is the 8-character NOBS
            // plus the 150-character fixed part passed to Controler below.
            List<Format> colonnes = ColonnesIdentification();
            colonnes.Add(new Format("NOSEJ", 20, DbType.String, true));
            colonnes.Add(new Format("DATENTSEJ", 8, DbType.DateTime));
            colonnes.Add(new Format("MODENT", 1, DbType.String, true));
            colonnes.Add(new Format("PROV", 1, DbType.String, true));
            colonnes.Add(new Format("DATSOR", 8, DbType.DateTime));
            colonnes.Add(new Format("MODSOR", 1, DbType.String, true));
            colonnes.Add(new Format("DEST", 1, DbType.String, true));
            colonnes.Add(new Format("NOUM", 4, DbType.String, true));
            colonnes.Add(new Format("NOSECTEUR", 5, DbType.String, true));
            colonnes.Add(new Format("MODLEGSOINS", 1, DbType.String, true));
            colonnes.Add(new Format("INDSEQ", 1, DbType.String, true));
            colonnes.Add(new Format("DATDEBSEQ", 8, DbType.DateTime));
            colonnes.Add(new Format("DATFINSEQ", 8, DbType.DateTime));
            colonnes.Add(new Format("NBJPRES", 3, DbType.Int32));
            colonnes.Add(new Format("NBDEMJPRES", 3, DbType.Int32));
            colonnes.Add(new Format("NBJISOTHERA", 3, DbType.Int32));
            // Seven one-character fields, added in file order.
            foreach (string avq in new string[] { "AVQHAB", "AVQLOCO", "AVQALIM", "AVQCONTI", "AVQCOMPORT", "AVQCOM", "INDACCTHERA" })
            {
                colonnes.Add(new Format(avq, 1, DbType.String, true));
            }
            colonnes.Add(new Format("DP", 8, DbType.String, true));
            colonnes.Add(new Format("NBDIAG", 2, DbType.Int32));

            // 2 is the width of a diagnostic's order number, so RPS var lines are 8 + 2 + 8 = 18
            // characters, matching colonnesVar.
            Controler("rps", "RPS", 150, 2, Requete.CREATION_TABLE_RPS, Requete.INSERTION_RPS, colonnes);
        }

        public void ControlRPA()
        {
            // Here the widths add up to 65 + 34 = 99, the 8-character NOBS plus the 91-character
            // RAA fixed part.
            List<Format> colonnes = ColonnesIdentification();
            colonnes.Add(new Format("NOUM", 4, DbType.String, true));
            colonnes.Add(new Format("NOSECTEUR", 5, DbType.String, true));
            colonnes.Add(new Format("MODLEGSOINS", 1, DbType.String, true));
            colonnes.Add(new Format("DATACT", 8, DbType.DateTime));
            colonnes.Add(new Format("NATURACT", 1, DbType.String, true));
            colonnes.Add(new Format("LIEUACT", 3, DbType.String, true));
            colonnes.Add(new Format("CATPROFINT", 1, DbType.String, true));
            colonnes.Add(new Format("NBINTERV", 1, DbType.Int32));
            colonnes.Add(new Format("INACTIVLIB", 1, DbType.String, true));
            colonnes.Add(new Format("DP", 8, DbType.String, true));
            colonnes.Add(new Format("NBDIAG", 1, DbType.Int32));

            Controler("rpa", "RAA", 91, 1, Requete.CREATION_TABLE_RPA, Requete.INSERTION_RPA, colonnes);
        }

        /// <summary>
        /// Colonnes communes au RPS et au RAA, du numéro de ligne à la forme d'activité
        /// </summary>
        private static List<Format> ColonnesIdentification()
        {
            List<Format> colonnes = new List<Format>();
            colonnes.Add(new Format("NOBS", 8, DbType.Int32));
            colonnes.Add(new Format("FINESSJUR", 9, DbType.String, true));
            colonnes.Add(new Format("FINESSGEO", 9, DbType.String, true));
            colonnes.Add(new Format("NOFORMAT", 3, DbType.String, true));
            colonnes.Add(new Format("IPP", 20, DbType.String, true));
            colonnes.Add(new Format("DATNAISS", 8, DbType.DateTime));
            colonnes.Add(new Format("SEXE", 1, DbType.String, true));
            colonnes.Add(new Format("CODPOST", 5, DbType.String, true));
            colonnes.Add(new Format("FORMACT", 2, DbType.String, true));
            return colonnes;
        }

        /// <param name="type">rps ou rpa</param>
        /// <param name="libelle">nom des enregistrements dans les rapports</param>
        /// <param name="tailleFixe">longueur de la partie fixe</param>
        /// <param name="tailleOrdre">longueur du numéro d'ordre d'un diagnostic</param>
        private void Controler(string type, string libelle, int tailleFixe, int tailleOrdre, string creationTable, string insertion, List<Format> colonnes)
        {
            try
            {
                string prefixe = OutputDir + "\\" + type;
                // The raw records are kept so the error report can print each faulty record as
                // read.
                List<string> enregistrements = Separer(prefixe, tailleFixe, tailleOrdre);

                int nbLus = 0;
                // The fixed part is checked before the var part, and the .ok and .err files of
                // both must exist afterwards, since Charger and LireErreurs open them.
                foreach (string partie in new string[] { "fixe", "var" })
                {
                    CCtrlFmtFicSep ctl = new CCtrlFmtFicSep();
                    ctl.FileToProcess = prefixe + "." + partie + ".txt";
                    ctl.ResultFile = prefixe + "." + partie + ".ok.txt";
                    ctl.ErrorFile = prefixe + "." + partie + ".err.txt";
                    ctl.ReferenceDir = ReferenceDir;
                    ctl.ValidFic(type, partie);
                    ctl.FreeRes();
                    // Only the fixed pass is counted, because the fixed file has one line per
                    // record while the var file has one per diagnostic.
                    nbLus += partie == "fixe" ? ctl.NbLu : 0;
                }

                // Tables are created before any insertion into them.
                Creer(creationTable);
                Creer(Requete.CREATION_TABLE_VAR);
                Creer(Requete.CREATION_TABLE_ERR);
                Charger(insertion, prefixe + ".fixe.ok.txt", colonnes);

                List<Format> colonnesVar = new List<Format>();
                colonnesVar.Add(new Format("NOBS", 8, DbType.Int32));
                // NOSEQ width follows tailleOrdre, the width Separer used for the order number.
                colonnesVar.Add(new Format("NOSEQ", tailleOrdre, DbType.Int32));
                colonnesVar.Add(new Format("DIAG", 8, DbType.String, true));
                Charger(Requete.INSERTION_VAR, prefixe + ".var.ok.txt", colonnesVar);

                // Errors from both parts are merged by record number.
                SortedDictionary<int, List<string>> erreurs = LireErreurs(prefixe);
                List<Format> colonnesErr = new List<Format>();
                colonnesErr.Add(new Format("NOBS", 8, DbType.Int32));
                colonnesErr.Add(new Format("ERRCOD", 10, DbType.String, true));
                List<object> lignesErr = new List<object>();
                foreach (KeyValuePair<int, List<string>> err in erreurs)
                {
                    foreach (string code in err.Value)
                    {
                        // One ERR row per code, so a record with three codes gives three rows.
                        lignesErr.Add(new object[] { err.Key, code });
                    }
                }
                if (!_base.Insertion(Requete.INSERTION_ERR, lignesErr, colonnesErr))
                {
                    throw new Exception("Problème insertion err");
                }

                string cle = type.ToUpper();
                // Key is RAPPORT_FORMAT_RPS or RAPPORT_FORMAT_RPA, also for RAA files. Counts are
                // records read, records with no error, records with errors, and codes. Example:
                // with 100 read and codes on record 3 (two codes) and record 7 (one), the counts
                // are 100, 98, 2, 3.
                PivoineManager.Ecrire("RAPPORT_FORMAT_" + cle, string.Format(Log.RAPPORT_FORMAT, DateTime.Now.ToString(), libelle, nbLus, nbLus - erreurs.Count, erreurs.Count, lignesErr.Count));
                foreach (KeyValuePair<int, List<string>> err in erreurs)
                {
                    // NOBS starts at 1, so err.Key - 1 is the index of the original line.
                    PivoineManager.Ecrire("ENREGISTREMENT_ERREUR_FORMAT_" + cle, string.Format(Log.ENREGISTREMENT_ERREUR_FORMAT, err.Key, string.Join(" ", err.Value.ToArray()), enregistrements[err.Key - 1]));
                }
            }
            catch (Exception ex)
            {
                // Also wraps the plain Exceptions thrown by Creer, Charger and the ERR insertion;
                // Source becomes "Contrôle de format rps" or "Contrôle de format rpa".
                throw new PivoineException(ex.Message, ex, "Contrôle de format " + type);
            }
        }

        /// <summary>
        /// Numérote les enregistrements et écrit la partie fixe et une ligne par diagnostic associé
        /// </summary>
        private List<string> Separer(string prefixe, int tailleFixe, int tailleOrdre)
        {
            // The whole file is held in memory, read with the system default encoding like every
            // file here.
            List<string> enregistrements = new List<string>(File.ReadAllLines(FileToProcess, Encoding.Default));
            using (StreamWriter fixe = new StreamWriter(prefixe + ".fixe.txt", false, Encoding.Default))
            using (StreamWriter diags = new StreamWriter(prefixe + ".var.txt", false, Encoding.Default))
            {
                for (int i = 0; i < enregistrements.Count; i++)
                {
                    // i = 0 gives "00000001"; the same prefix starts the record's fixed line and
                    // each of its diagnostic lines.
                    string nobs = (i + 1).ToString().PadLeft(8, '0');
                    string ligne = enregistrements[i];
                    // Substring throws when a line is shorter than tailleFixe, and Controler turns
                    // this into a PivoineException.
                    fixe.WriteLine(nobs + ligne.Substring(0, tailleFixe));
                    // Takes whole 8-character diagnostics after the fixed part. With tailleFixe
                    // 150 and a 166-character line, d = 0 and d = 1 pass (158, 166 ≤ 166) and d =
                    // 2 stops (174). Fewer than 8 trailing characters are dropped, and a
                    // 150-character line gives no diagnostic.
                    for (int d = 0; tailleFixe + (d + 1) * 8 <= ligne.Length; d++)
                    {
                        // Example: record 1, second diagnostic, tailleOrdre 2 gives "00000001" +
                        // "02" + characters 158 to 165.
                        diags.WriteLine(nobs + (d + 1).ToString().PadLeft(tailleOrdre, '0') + ligne.Substring(tailleFixe + d * 8, 8));
                    }
                }
            }
            return enregistrements;
        }

        /// <summary>
        /// Codes d'erreur des deux contrôles (lignes NOBS|code), par enregistrement
        /// </summary>
        private SortedDictionary<int, List<string>> LireErreurs(string prefixe)
        {
            // Sorted so the ERR rows and report lines come in ascending record order, whichever
            // part reported them.
            SortedDictionary<int, List<string>> erreurs = new SortedDictionary<int, List<string>>();
            foreach (string partie in new string[] { "fixe", "var" })
            {
                foreach (string ligne in File.ReadAllLines(prefixe + "." + partie + ".err.txt", Encoding.Default))
                {
                    string[] champs = ligne.Split('|');
                    // A non-numeric or empty first field throws FormatException, and a line
                    // without '|' makes champs[1] throw; both end in a PivoineException.
                    int nobs = Convert.ToInt32(champs[0]);
                    // A record can appear several times, in either file or in both.
                    if (!erreurs.ContainsKey(nobs))
                    {
                        erreurs.Add(nobs, new List<string>());
                    }
                    erreurs[nobs].Add(champs[1]);
                }
            }
            return erreurs;
        }

        private void Creer(string requete)
        {
            // A false result becomes an exception that carries the query text.
            if (!_base.CreationNouvelleTable(requete))
            {
                throw new Exception("Problème création table : " + requete);
            }
        }

        private void Charger(string requete, string fichier, List<Format> colonnes)
        {
            using (StreamReader sr = new StreamReader(fichier, Encoding.Default))
            {
                // The reader is closed by using, even when the insertion throws.
                if (!_base.InsertionParFichierParFormat(requete, sr, colonnes))
                {
                    throw new Exception("Problème chargement de " + fichier);
                }
            }
        }
    }
}
