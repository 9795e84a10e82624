/*
 * Runs the whole chain as the main window's buttons do: Moteur initialisation, RPS and RAA
 * processing, Moteur.Lancer building the period archive, export to a folder, then dispatch to the
 * deposit folder read from the client configuration. Assertions compare the archive's entries and
 * its bytes across the export, backup and deposit copies. A third test checks that Moteur refuses
 * a null FINESS and that a run marked failed produces no archive.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ICSharpCode.SharpZipLib.Zip;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;
using Quatevia.PIVOINE;
using Quatevia.ePOP3.Interface.Client;
using UtilPOP;

namespace Pivoine.Tests
{
    /// <summary>Traiter, Exporter puis Envoi e-PMSI, par les appels que font les boutons de frmPivoine, dans leur ordre</summary>
    public class ChaineCompleteTests
    {
        [Fact]
        public void Traiter_Exporter_et_Envoyer_livrent_l_archive_de_la_periode()
        {
            string travail = Contexte.NouveauTravail();
            Contexte.InitMoteur();
            TraitementRPS rps = Contexte.TraitementRPS(Contexte.Donnee("hosppmsi.txt"));
            rps.Tt_Preli_RPS();
            rps.Anonymiser_RPS();
            rps.Chainer_RPS();
            TraitementRPA rpa = Contexte.TraitementRPA();
            rpa.Tt_Preli_RPA();
            rpa.Anonymiser_RPA();
            // Builds the archive in Export, named FINESS.year.month. Contexte.InitMoteur passes
            // quarter 1 × 3 = month 3.
            Moteur.Lancer();

            string archive = Rep.Export + "750000001.2026.3.rimp.zip";
            string[] anonymes = { "rps.rpsa", "sta.txt", "rps.ctls", "chainage.ano.txt", "rpa.r3a", "rpa.ctla" };
            using (ZipFile zip = new ZipFile(archive))
            {
                // Entries come in this exact order: the anonymised files, then the signature file
                // last.
                Assert.Equal(anonymes.Concat(new[] { Cst.Fichiers.sgndatim }), zip.Cast<ZipEntry>().Select(e => e.Name));
            }
            string[] signature = Contexte.Lignes(Cst.Fichiers.sgndatim);
            Assert.Equal(System.Configuration.ConfigurationManager.AppSettings["SIGNATURE"], signature[0]);
            // After the signature line, there is one line per anonymised file in the form
            // name;hash of its bytes in Wks.
            Assert.Equal(anonymes.Select(f => f + ";" + ControlIntegrite.CalculHashBuf(File.ReadAllBytes(Rep.Wks + f))), signature.Skip(1));
            // A copy of the archive also goes to the backup folder.
            Assert.True(File.Exists(Path.Combine(Rep.Sauvegarde, "750000001.2026.3.rimp.zip")));

            // btnExporter_Click
            string dossierExport = Directory.CreateDirectory(Path.Combine(travail, "export")).FullName;
            Moteur.GenererFichierExport(dossierExport, Moteur.ChaineRacineNomTraitement);
            Assert.Equal(File.ReadAllBytes(archive), File.ReadAllBytes(Path.Combine(dossierExport, "750000001.2026.3.rimp.zip")));

            // btnEnvoieEpmsi_Click, le dossier de dépôt gardé dans epop.config
            string depot = Path.Combine(travail, "depot");
            // The saved configuration supplies the deposit folder to the dispatch handler.
            new EPOPClientConfiguration { DossierDepot = depot }.SaveToFile();
            // Any box titled Erreur is closed by the timer, so a modal dialog cannot stop the
            // handler from returning.
            using (Contexte.AuDialogue<System.Windows.Forms.Form>(erreur => erreur.Close(), "Erreur"))
            using (frmPivoine fenetre = new frmPivoine())
            {
                Contexte.Cliquer(fenetre, "btnEnvoieEpmsi_Click");
            }
            Assert.Equal(File.ReadAllBytes(archive), File.ReadAllBytes(Path.Combine(depot, "750000001.2026.3.rimp.zip")));
        }

        [Fact]
        public void Un_traitement_des_seuls_RAA_archive_les_seuls_fichiers_RAA()
        {
            Contexte.NouveauTravail();
            Contexte.ArchiveDesRAA();

            // The name comes from Moteur.ChaineRacineNomTraitement set during initialisation.
            using (ZipFile zip = new ZipFile(Rep.Export + Moteur.ChaineRacineNomTraitement + ".rimp.zip"))
            {
                Assert.Equal(new[] { "rpa.r3a", "rpa.ctla", Cst.Fichiers.sgndatim }, zip.Cast<ZipEntry>().Select(e => e.Name));
            }
        }

        [Fact]
        public void Le_moteur_refuse_un_traitement_sans_FINESS_non_valide_ou_jamais_archive()
        {
            Contexte.NouveauTravail();
            // A null FINESS is refused at initialisation.
            Assert.Throws<PivoineException>(() => Moteur.Initialiser(null, "2026", "3"));

            Contexte.InitMoteur();
            // A run marked failed makes Lancer return false and leaves Export empty, so the export
            // then finds no archive to copy.
            Moteur.BoolTraitementOk = false;
            Assert.False(Moteur.Lancer());
            Assert.Empty(Directory.GetFiles(Rep.Export));
            Assert.Throws<FileNotFoundException>(() => Moteur.GenererFichierExport(Rep.Travail, Moteur.ChaineRacineNomTraitement));
        }
    }
}
