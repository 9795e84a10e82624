using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Quatevia.Commun.ParametrageRepertoire
{
    /// <summary>
    /// Paramétrage des répertoires de l'utilisateur, et export / import de ses réglages
    /// </summary>
    public class ParamRepertoire
    {
        /// <summary>Dossier, sous les données locales d'application, où sont gardés les réglages des applications ATIH</summary>
        public const string DOSSIER_EDITEUR = "ATIH";

        /// <summary>
        /// Garde les répertoires de travail et de sauvegarde dans les réglages de l'utilisateur
        /// </summary>
        public static void SaveParamRepertoire(string travail, string sauvegarde)
        {
            // A null path is stored as an empty string, the same value the setting has by default.
            Properties.Settings.Default.RepertoireTravail = travail ?? string.Empty;
            Properties.Settings.Default.RepertoireSauvegarde = sauvegarde ?? string.Empty;
            // Without Save, the values last only until the program exits.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Archive dans fichierZip les dossiers de réglages de l'application : ceux qui, sous
        /// LocalApplicationData/ATIH, commencent par le nom de l'application
        /// </summary>
        /// <returns>faux en cas d'échec, ou s'il n'y a aucun réglage à exporter</returns>
        public static bool ExporterParametre(string application, string fichierZip)
        {
            try
            {
                // Missing arguments give false rather than an exception.
                if (string.IsNullOrEmpty(application) || string.IsNullOrEmpty(fichierZip))
                {
                    return false;
                }
                string racine = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DOSSIER_EDITEUR);
                if (!Directory.Exists(racine))
                {
                    return false;
                }

                int nbFichiers = 0;
                // The path is converted before File.Create, so a path with backslashes also works
                // on Unix.
                fichierZip = CheminLocal(fichierZip);
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(fichierZip)))
                {
                    // SharpZipLib levels run from 0 (store) to 9 (smallest); 6 is the usual
                    // deflate compromise.
                    zip.SetLevel(6);
                    foreach (string dossier in Directory.GetDirectories(racine))
                    {
                        // This is a case-insensitive prefix match: for "PIVOINE", both "Pivoine"
                        // and "PIVOINE_Tests" are exported.
                        if (!Path.GetFileName(dossier).StartsWith(application, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        foreach (string fichier in Directory.GetFiles(dossier, "*", SearchOption.AllDirectories))
                        {
                            // chemin relatif à ATIH, pour que l'import remette chaque fichier à sa place
                            ZipEntry entree = new ZipEntry(ZipEntry.CleanName(fichier.Substring(racine.Length + 1)));
                            // Each entry keeps the file's modification time, so extracted files
                            // get it back.
                            entree.DateTime = File.GetLastWriteTime(fichier);
                            zip.PutNextEntry(entree);
                            byte[] contenu = File.ReadAllBytes(fichier);
                            zip.Write(contenu, 0, contenu.Length);
                            zip.CloseEntry();
                            nbFichiers++;
                        }
                    }
                }
                // An archive with no entries is deleted, so "nothing to export" leaves no empty
                // zip behind.
                if (nbFichiers == 0)
                {
                    File.Delete(fichierZip);
                    return false;
                }
                return true;
            }
            catch
            {
                // Any I/O or archive error becomes false, and the caller gets no detail.
                return false;
            }
        }

        /// <summary>
        /// Extrait dans dossier une archive faite par ExporterParametre
        /// </summary>
        /// <returns>faux en cas d'échec</returns>
        public static bool ImporterParametre(string fichierZip, string dossier)
        {
            try
            {
                if (string.IsNullOrEmpty(fichierZip) || string.IsNullOrEmpty(dossier))
                {
                    return false;
                }
                fichierZip = CheminLocal(fichierZip);
                // Entries hold paths relative to the ATIH folder, so extracting into that folder
                // puts each file back where it was exported from.
                dossier = CheminLocal(dossier);
                if (!File.Exists(fichierZip))
                {
                    return false;
                }
                // This does nothing if the folder already exists.
                Directory.CreateDirectory(dossier);
                // A null filter extracts every entry.
                new FastZip().ExtractZip(fichierZip, dossier, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sous Unix, les chemins bâtis par le programme avec des barres obliques inverses
        /// (SelectedPath + "\\export.zip") prennent le séparateur du système
        /// </summary>
        private static string CheminLocal(string chemin)
        {
            // Only on systems whose separator is '/'. For example, "dir\export.zip" becomes
            // "dir/export.zip". On Windows the path comes back unchanged.
            if (Path.DirectorySeparatorChar == '/')
            {
                return chemin.Replace('\\', '/');
            }
            return chemin;
        }
    }
}
