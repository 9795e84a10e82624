/*
 * Each call opens its own SQLite connection on pivoine.db3 in Rep.Travail and disposes it before
 * returning. Action queries go through Executer, which returns false after tracing the query and
 * the error message. Selection and SelectionScalar let exceptions through to the caller. Bulk
 * inserts share Inserer, which binds one parameter per Format and runs the query once per row
 * inside a single transaction. Inserer is fed either by Enumerer, for values already in memory, or
 * by Decouper, for fixed-width lines cut by the Format lengths and converted.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using Quatevia.PIVOINE.COMMON;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Quatevia.Pivoine.DAL
{
    /// <summary>
    /// Accès à la base de travail : un fichier SQLite dans le répertoire de travail.
    /// Les requêtes d'action rendent faux quand elles échouent ; la cause va dans la trace.
    /// </summary>
    public class GestionBase
    {
        private const string NOM_BASE = "pivoine.db3";

        private string Fichier
        {
            // When Rep.Travail is null, the path is just the file name, so the base is looked for
            // in the process's current directory.
            get { return Path.Combine(Rep.Travail ?? string.Empty, NOM_BASE); }
        }

        private SqliteConnection Ouvrir()
        {
            SqliteConnection cnx = new SqliteConnection("Data Source=" + Fichier);
            cnx.Open();
            return cnx;
        }

        public bool VerificationBaseExist()
        {
            return File.Exists(Fichier);
        }

        public void CreationBase()
        {
            // This creates the empty file that VerificationBaseExist later finds. Tables are added
            // afterwards through CreationNouvelleTable.
            SqliteConnection.CreateFile(Fichier);
        }

        /// <summary>
        /// These four methods make the same call under different names. Each returns false instead
        /// of throwing when the statement fails.
        /// </summary>
        public bool CreationNouvelleTable(string requete)
        {
            return Executer(requete);
        }

        public bool Delete(string requete)
        {
            return Executer(requete);
        }

        public bool Update(string requete)
        {
            return Executer(requete);
        }

        public bool Insertion(string requete)
        {
            return Executer(requete);
        }

        /// <summary>
        /// Insère chaque ligne (un tableau de valeurs dans l'ordre du format)
        /// </summary>
        public bool Insertion(string requete, List<object> lignes, List<Format> format)
        {
            // Each item of lignes must be an object[]. Any other item makes the cast in Enumerer
            // throw, and Inserer catches this and returns false.
            return Inserer(requete, format, Enumerer(lignes, format));
        }

        /// <summary>
        /// Insère chaque ligne du fichier, découpée selon les longueurs du format
        /// </summary>
        public bool InsertionParFichierParFormat(string requete, StreamReader fichier, List<Format> format)
        {
            // Inserer reads the file to its end inside its transaction. The caller still owns the
            // reader and disposes it.
            return Inserer(requete, format, Decouper(fichier, format));
        }

        public List<List<object>> Selection(string requete)
        {
            // Every row is loaded into memory before the method returns. NULL cells come back as
            // DBNull, which TransformType maps.
            List<List<object>> lignes = new List<List<object>>();
            using (SqliteConnection cnx = Ouvrir())
            using (SqliteCommand cmd = new SqliteCommand(requete, cnx))
            using (SqliteDataReader lecteur = cmd.ExecuteReader())
            {
                while (lecteur.Read())
                {
                    List<object> ligne = new List<object>();
                    for (int i = 0; i < lecteur.FieldCount; i++)
                    {
                        ligne.Add(lecteur.GetValue(i));
                    }
                    lignes.Add(ligne);
                }
            }
            return lignes;
        }

        public object SelectionScalar(string requete)
        {
            using (SqliteConnection cnx = Ouvrir())
            using (SqliteCommand cmd = new SqliteCommand(requete, cnx))
            {
                // Returns the first column of the first row, or null when the query returns no
                // rows.
                return cmd.ExecuteScalar();
            }
        }

        private bool Executer(string requete)
        {
            try
            {
                using (SqliteConnection cnx = Ouvrir())
                using (SqliteCommand cmd = new SqliteCommand(requete, cnx))
                {
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The failing statement is traced together with the message, so it can be found in
                // the trace.
                PivoineManager.trace(requete + Environment.NewLine + ex.Message);
                return false;
            }
        }

        private bool Inserer(string requete, List<Format> format, IEnumerable<object[]> lignes)
        {
            try
            {
                // All rows share one transaction. If any row fails, Commit is skipped and
                // disposing the transaction rolls back every row inserted so far, so a load lands
                // entirely or not at all.
                using (SqliteConnection cnx = Ouvrir())
                using (SqliteTransaction tr = cnx.BeginTransaction())
                using (SqliteCommand cmd = new SqliteCommand(requete, cnx, tr))
                {
                    foreach (Format f in format)
                    {
                        // Parameters are created once, in format order, and the query must name
                        // each one @Nom. Values are then assigned by position, so the order of
                        // values in each row must match the format order.
                        cmd.Parameters.Add(new SqliteParameter("@" + f.Nom, f.Type));
                    }
                    foreach (object[] ligne in lignes)
                    {
                        for (int i = 0; i < format.Count; i++)
                        {
                            cmd.Parameters[i].Value = ligne[i];
                        }
                        cmd.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                PivoineManager.trace(requete + Environment.NewLine + ex.Message);
                return false;
            }
        }

        private static IEnumerable<object[]> Enumerer(List<object> lignes, List<Format> format)
        {
            // This yields one array per input row lazily, so the work runs while Inserer
            // enumerates, inside its try.
            foreach (object[] ligne in lignes)
            {
                object[] valeurs = new object[format.Count];
                for (int i = 0; i < format.Count; i++)
                {
                    // An input row with fewer values than the format throws
                    // IndexOutOfRangeException here, which ends the whole load.
                    string texte = ligne[i] as string;
                    // A string cell is trimmed only when its Format asks for it. Otherwise the
                    // cell is kept as is, with null replaced by DBNull.Value. For example, "  AB "
                    // gives "AB" with Trim true and stays "  AB " with Trim false.
                    valeurs[i] = texte != null && format[i].Trim ? texte.Trim() : ligne[i] ?? DBNull.Value;
                }
                yield return valeurs;
            }
        }

        private static IEnumerable<object[]> Decouper(StreamReader fichier, List<Format> format)
        {
            string ligne;
            while ((ligne = fichier.ReadLine()) != null)
            {
                object[] valeurs = new object[format.Count];
                int position = 0;
                for (int i = 0; i < format.Count; i++)
                {
                    // A short line gives shorter or empty fields instead of throwing. For example,
                    // with a 5-character line and lengths 3 then 4, the first field is characters
                    // 0 to 2, the second is characters 3 to 4, and any later field is empty.
                    string champ = position < ligne.Length ? ligne.Substring(position, Math.Min(format[i].Longueur, ligne.Length - position)) : string.Empty;
                    // The position advances by the declared length even when the field was cut
                    // short, so every field stays at its format offset.
                    position += format[i].Longueur;
                    valeurs[i] = Convertir(format[i].Trim ? champ.Trim() : champ, format[i].Type);
                }
                yield return valeurs;
            }
        }

        /// <summary>
        /// Valeur d'un champ de fichier : les dates sont au format JJMMAAAA ;
        /// une date ou un nombre illisible devient NULL.
        /// </summary>
        private static object Convertir(string champ, DbType type)
        {
            int entier;
            DateTime date;
            switch (type)
            {
                case DbType.Int32:
                    // The text is trimmed before parsing, whatever the Format says. Empty or
                    // non-numeric text gives DBNull.
                    return int.TryParse(champ.Trim(), out entier) ? (object)entier : DBNull.Value;
                case DbType.DateTime:
                    // The field must be exactly eight digits as day, month and year, with no
                    // separators. Surrounding spaces, an empty field or an impossible day for the
                    // month give DBNull.
                    return DateTime.TryParseExact(champ, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (object)date : DBNull.Value;
                default:
                    // For any other DbType the text is kept as it is, trimmed or not as the Format
                    // said.
                    return champ;
            }
        }
    }
}
