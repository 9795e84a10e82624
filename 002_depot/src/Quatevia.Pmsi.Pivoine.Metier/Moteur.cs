/*
 * Holds the static state of one processing run and the steps around it. InitialiserRep builds the
 * log, work, export and reference paths from Rep.Travail and Rep.Demarrage and creates the
 * folders, and NettoyageRepAvantTraitement empties the log and work folders. Initialiser sets the
 * archive root name and marks the run as valid. Lancer zips the listed work files that exist, plus
 * a file of their hashes, into the export folder and copies the archive to the backup folder.
 * InitialiserRep must run first because the other methods use the paths it sets, and Lancer
 * returns false unless Initialiser has run.
 */
using System;
using System.IO;
using System.Text;
using System.Configuration;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using UtilPOP;

namespace Quatevia.Pmsi.Pivoine.Metier
{
    /// <summary>
    /// Etat du traitement en cours et étapes qui l'entourent : répertoires, archive, export
    /// </summary>
    public class Moteur
    {
        /// <summary>
        /// Lancer looks for these names in Rep.Wks and hashes and archives only those present, in
        /// this order.
        /// </summary>
        private static readonly string[] FICHIERS_ANONYMES = { "rps.rpsa", "sta.txt", "rps.ctls", "chainage.ano.txt", "rpa.r3a", "rpa.ctla" };

        public static string ChaineNoFiness { get; set; }
        public static string ChaineNoFinessGeo { get; set; }
        public static string ChaineRacineNomTraitement { get; set; }
        public static string ChaineSignatureVersion { get; set; }
        public static int NB_RPS_ERRFORMAT { get; set; }
        public static int NB_RPS_HORSPERIODE { get; set; }
        public static string FichierRPS { get; set; }
        public static string FichierRPA { get; set; }
        public static string FichierAnoHosp { get; set; }
        public static string FichierHospPmsi { get; set; }
        public static string FichierAno { get; set; }
        public static bool BoolTraitementOk { get; set; }
        public static bool BoolTraitementRPS { get; set; }
        public static bool BoolTraitementRPA { get; set; }

        /// <summary>
        /// Place les répertoires sous le répertoire de travail et les crée
        /// </summary>
        public static bool InitialiserRep()
        {
            try
            {
                char sep = Path.DirectorySeparatorChar;
                Rep.Log = Rep.Travail + sep + "Log" + sep;
                // Nothing is inserted between Rep.Travail and the setting, and Lancer appends file
                // names directly to Rep.Wks, so the REP_FICHIERS value must carry its own leading
                // and trailing separators.
                Rep.Wks = Rep.Travail + ConfigurationManager.AppSettings["REP_FICHIERS"];
                Rep.Export = Rep.Travail + sep + "Export" + sep;
                Rep.Ref = Rep.Demarrage + sep + "ref";
                // CreateDirectory leaves existing folders alone, so repeated calls work.
                // Rep.Sauvegarde must already be set, and Rep.Ref is not created here.
                foreach (string rep in new string[] { Rep.Travail, Rep.Sauvegarde, Rep.Log, Rep.Wks, Rep.Export })
                {
                    Directory.CreateDirectory(rep);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure becomes a PivoineException, so the method never returns false.
                throw new PivoineException(ex.Message, ex, "InitialiserRep");
            }
        }

        /// <summary>
        /// Vide les rapports et les fichiers de travail du traitement précédent
        /// </summary>
        public static void NettoyageRepAvantTraitement()
        {
            // Only top-level files are deleted; subfolders stay. GetFiles throws if a folder is
            // missing, so InitialiserRep must have run.
            foreach (string rep in new string[] { Rep.Log, Rep.Wks })
            {
                foreach (string fichier in Directory.GetFiles(rep))
                {
                    File.Delete(fichier);
                }
            }
            // BoolTraitementOk is not reset here, so a run already marked valid stays valid.
            BoolTraitementRPS = false;
            BoolTraitementRPA = false;
        }

        /// <summary>
        /// Prépare un traitement : nom de l'archive d'après le FINESS et la période
        /// </summary>
        public static bool Initialiser(string finess, string annee, string mois)
        {
            if (string.IsNullOrEmpty(finess))
            {
                throw new PivoineException("Aucun FINESS : choisissez un fichier RPS ou RAA.", null, "Initialiser");
            }
            // For finess F, annee A and mois M, the root is "F.A.M" and Lancer writes
            // "F.A.M.rimp.zip".
            ChaineRacineNomTraitement = finess + "." + annee + "." + mois;
            BoolTraitementOk = true;
            return true;
        }

        /// <summary>
        /// Après un traitement valide : archive des fichiers anonymes avec leur signature, et sa sauvegarde
        /// </summary>
        public static bool Lancer()
        {
            if (!BoolTraitementOk)
            {
                return false;
            }
            try
            {
                List<string> fichiers = new List<string>();
                // The signature starts with a version line, then adds one "name;hash" line per
                // file found. If no file exists, the archive holds only the signature file.
                StringBuilder signature = new StringBuilder(ChaineSignatureVersion + Environment.NewLine);
                foreach (string nom in FICHIERS_ANONYMES)
                {
                    if (File.Exists(Rep.Wks + nom))
                    {
                        fichiers.Add(Rep.Wks + nom);
                        signature.AppendLine(nom + ";" + ControlIntegrite.CalculHashBuf(File.ReadAllBytes(Rep.Wks + nom)));
                    }
                }
                // The signature file is written after all the hashes and is added as the last
                // archive entry.
                File.WriteAllText(Rep.Wks + Cst.Fichiers.sgndatim, signature.ToString(), Encoding.Default);
                fichiers.Add(Rep.Wks + Cst.Fichiers.sgndatim);

                string archive = ChaineRacineNomTraitement + ".rimp.zip";
                // Disposing the stream finishes the zip and closes the file before it is copied.
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(Rep.Export + archive)))
                {
                    foreach (string fichier in fichiers)
                    {
                        byte[] contenu = File.ReadAllBytes(fichier);
                        // Entries keep only the file name, so archive entries have no folders.
                        zip.PutNextEntry(new ZipEntry(Path.GetFileName(fichier)));
                        zip.Write(contenu, 0, contenu.Length);
                    }
                }
                // An older backup with the same run name is overwritten.
                File.Copy(Rep.Export + archive, Path.Combine(Rep.Sauvegarde, archive), true);
                return true;
            }
            catch (Exception ex)
            {
                throw new PivoineException(Cst.Msg.Alertes.finTraitement + ex.Message, ex, "Lancer");
            }
        }

        /// <summary>
        /// Copie l'archive du traitement dans le dossier choisi
        /// </summary>
        public static bool GenererFichierExport(string dossier, string racine)
        {
            // racine is expected to be the root set by Initialiser, so this rebuilds the path
            // Lancer wrote.
            string archive = Rep.Export + racine + ".rimp.zip";
            if (!File.Exists(archive))
            {
                throw new FileNotFoundException("Aucune archive à exporter pour le traitement " + racine, archive);
            }
            // dossier must already exist, and an existing archive there is replaced.
            File.Copy(archive, Path.Combine(dossier, racine + ".rimp.zip"), true);
            return true;
        }
    }
}
