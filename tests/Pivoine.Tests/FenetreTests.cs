/*
 * Drives frmPivoine and the screens it opens without a user. Handlers are invoked by reflection
 * through Contexte.Cliquer, private controls are read with Champ, and modal boxes are closed or
 * filled by Contexte.AuDialogue timers. The constructor points the XDG config and data variables
 * at a temporary folder unique to the instance, so the user folders the window reads are the
 * test's own; Dispose clears them again. Report and manual opening are observed through an
 * xdg-open script placed first in PATH that records the path it receives.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Quatevia.PIVOINE;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Commun.ParametrageRepertoire;
using Quatevia.Pmsi.Pivoine.Metier;
using Quatevia.ePOP3;
using Quatevia.ePOP3.Interface.Client;
using ParametresRepertoire = Quatevia.Commun.ParametrageRepertoire.Properties.Settings;

namespace Pivoine.Tests
{
    /// <summary>La fenêtre et les écrans qu'elle ouvre (sous Xvfb)</summary>
    public class FenetreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string _donneesUtilisateur = Path.Combine(Path.GetTempPath(), "pivoine-tests", Guid.NewGuid().ToString("N"));

        public FenetreTests()
        {
            // les dossiers de l'utilisateur (ApplicationData, LocalApplicationData) sont ceux du test
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_donneesUtilisateur, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_donneesUtilisateur, "data"));
        }

        public void Dispose()
        {
            // Cleared so later code resolves the user folders from the defaults again.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        }

        private static T Champ<T>(object objet, string nom)
        {
            // Reads a private instance field by name. An unknown name makes GetField return null,
            // and the call then throws NullReferenceException.
            return (T)objet.GetType().GetField(nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objet);
        }

        /// <summary>Chemin que le gestionnaire de frmPivoine passe à xdg-open (remplacé par un script qui le note)</summary>
        private static string OuvertParXdgOpen(string gestionnaire)
        {
            // Writes a shell script named xdg-open that records its first argument in ouvert.txt,
            // makes it executable, and puts its folder first in PATH.
            string bin = Directory.CreateDirectory(Path.Combine(Rep.Travail, "bin")).FullName;
            string ouvert = Path.Combine(Rep.Travail, "ouvert.txt");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + ouvert + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string chemin = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + chemin);
            // Any modal box that opens is closed, so an error dialog cannot block the click.
            using (Contexte.AuDialogue<Form>(boite => boite.Close()))
            using (frmPivoine fenetre = new frmPivoine())
            {
                Contexte.Cliquer(fenetre, gestionnaire);
            }
            // xdg-open may run after the handler returns, so this polls up to 50 × 100 ms = 5
            // seconds for the file.
            for (int i = 0; i < 50 && !File.Exists(ouvert); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // PATH is restored before reading. If the script never ran, ReadAllText throws.
            Environment.SetEnvironmentVariable("PATH", chemin);
            return File.ReadAllText(ouvert).Trim();
        }

        [Fact]
        public void Au_premier_demarrage_la_fenetre_remplit_les_periodes_et_reprend_les_derniers_choix()
        {
            // Empty directory settings make start-up fall back to ApplicationData/PIVOINE, which
            // is checked below.
            ParametresRepertoire.Default.RepertoireTravail = string.Empty;
            ParametresRepertoire.Default.RepertoireSauvegarde = string.Empty;
            string travail = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/PIVOINE";
            Directory.CreateDirectory(travail);
            Utils.RepTrav = travail;
            // Saves quarter 1 of 2026 and the last RPS and ANO-HOSP files for the window to
            // reload. Quarter 1 appears as index 0.
            Utils.SaveParams(1, 2026);
            Utils.SaveParamsRPS(Contexte.Donnee("rps.txt"));
            Utils.SaveParamsANOHOSP(Contexte.Donnee("anohosp.txt"));
            new EPOPClientConfiguration { DossierDepot = Path.Combine(_donneesUtilisateur, "depot") }.SaveToFile();

            using (frmPivoine fenetre = new frmPivoine())
            {
                fenetre.Show();
                // Processes pending window messages after Show, before the checks.
                Application.DoEvents();

                Assert.Equal(travail, Rep.Travail);
                Assert.True(Directory.Exists(Rep.Log) && Directory.Exists(Rep.Wks) && Directory.Exists(Rep.Sauvegarde));
                ComboBox mois = Champ<ComboBox>(fenetre, "cbxMoisTraitement");
                ComboBox annee = Champ<ComboBox>(fenetre, "cbxAnneeTraitement");
                // The period list holds five entries, and the year list includes 2026.
                Assert.Equal(5, mois.Items.Count);
                Assert.Contains("2026", annee.Items.Cast<string>());
                Assert.Equal(0, mois.SelectedIndex);
                Assert.Equal("2026", annee.SelectedItem);
                Assert.Equal(Contexte.Donnee("rps.txt"), Champ<TextBox>(fenetre, "txtFichierRPS").Text);
                Assert.Equal(Contexte.Donnee("anohosp.txt"), Champ<TextBox>(fenetre, "txtFichierAnoHosp").Text);
                Assert.Equal(Contexte.FINESS, Champ<TextBox>(fenetre, "txtFINESS").Text);
                // The title ends with the FINESS in brackets.
                Assert.EndsWith("[" + Contexte.FINESS + "]", fenetre.Text);
                fenetre.Close();
            }
        }

        [Fact]
        public void Un_fichier_du_dernier_traitement_deplace_n_arrete_pas_le_demarrage()
        {
            ParametresRepertoire.Default.RepertoireTravail = string.Empty;
            ParametresRepertoire.Default.RepertoireSauvegarde = string.Empty;
            Utils.RepTrav = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/PIVOINE").FullName;
            // The last RPS file saved points at a path that does not exist.
            Utils.SaveParamsRPS(Path.Combine(Utils.RepTrav, "deplace.txt"));
            string depot = Path.Combine(_donneesUtilisateur, "depot");
            new EPOPClientConfiguration { DossierDepot = depot }.SaveToFile();

            // Both possible boxes, matched by title, are closed if they appear; start-up must
            // still finish.
            using (Contexte.AuDialogue<Form>(erreur => erreur.Close(), "PIVOINE - Erreur"))
            using (Contexte.AuDialogue<Form>(echec => echec.Close(), "PIVOINE - Initialisation de l'application"))
            using (frmPivoine fenetre = new frmPivoine())
            {
                fenetre.Show();
                Application.DoEvents();

                // The missing file leaves the RPS field empty, while the deposit folder is still
                // loaded.
                Assert.Equal(string.Empty, Champ<TextBox>(fenetre, "txtFichierRPS").Text);
                Assert.Equal(depot, Champ<EPOPClientConfiguration>(fenetre, "_configclientepop").DossierDepot);
                fenetre.Close();
            }
        }

        [Fact]
        public void Un_rapport_du_menu_Visualiser_s_ouvre_par_xdg_open()
        {
            Contexte.NouveauTravail();
            // Writes the preliminary RPS report so the menu handler has a file to open.
            PivoineManager.RapportPreliminaireRPS("rapport");

            Assert.Equal(Path.Combine(Rep.Travail, "Log", "RapportPreliminaireRPS.txt"), OuvertParXdgOpen("mniRapportPreliminaireRPS_Click"));
        }

        [Fact]
        public void Le_manuel_livre_avec_le_programme_s_ouvre_par_xdg_open()
        {
            Contexte.NouveauTravail();

            string manuel = OuvertParXdgOpen("manuelDutilisationToolStripMenuItem_Click");

            // The manual is doc/pivoine.pdf beside the test binaries, and the %PDF header shows a
            // real PDF file was delivered.
            Assert.Equal(Path.Combine(Contexte.Base, "doc", "pivoine.pdf"), manuel);
            Assert.StartsWith("%PDF", File.ReadAllText(manuel));
        }

        [Fact]
        public void Un_fichier_au_FINESS_incorrect_est_refuse()
        {
            Contexte.NouveauTravail();
            string fichier = Path.Combine(Rep.Travail, "finess.txt");
            // Overwrites the first nine characters of the record with a FINESS ending in a letter.
            File.WriteAllText(fichier, Contexte.RPS(0, "75000000A"));

            using (frmPivoine fenetre = new frmPivoine())
            {
                MethodInfo getFiness = typeof(frmPivoine).GetMethod("GetFINESS", BindingFlags.NonPublic | BindingFlags.Instance);
                // Invoke wraps the exception thrown by GetFINESS in TargetInvocationException, so
                // the real one is InnerException.
                Exception refus = Assert.Throws<TargetInvocationException>(() => getFiness.Invoke(fenetre, new object[] { fichier })).InnerException;

                Assert.IsType<PivoineException>(refus);
                Assert.Contains("75000000A", refus.Message);
            }
        }

        [Fact]
        public void La_vue_des_rapports_montre_la_liste_CTLS_et_ses_totaux_meme_apres_un_redemarrage()
        {
            Contexte.NouveauTravail();
            TraitementRPS trt = Contexte.TraitementRPS(Contexte.Donnee("hosppmsi.txt"));
            trt.Tt_Preli_RPS();
            trt.Anonymiser_RPS();

            // Runs twice: first with this run's CtlsLog set in the window's field, then in a new
            // window where it is not set, so the view must find the list without it.
            foreach (bool redemarrage in new[] { false, true })
            {
                using (frmPivoine fenetre = new frmPivoine())
                {
                    if (!redemarrage)
                    {
                        // la liste que frmPivoine.Traitement garde du traitement qui vient de finir
                        typeof(frmPivoine).GetField("_CtlsLog", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fenetre, trt.CtlsLog);
                    }
                    Contexte.Cliquer(fenetre, "mniControleSequenceCTLS_Click");
                    // Single fails if the click opened no view or more than one.
                    frmReportView vue = Application.OpenForms.OfType<frmReportView>().Single();
                    Application.DoEvents();

                    // Six error rows and four total rows, the same counts CtlsLog holds after
                    // anonymising rps.txt.
                    Assert.Equal(6, Champ<DataGridView>(vue, "dgvErreurs").Rows.Count);
                    Assert.Equal(4, Champ<DataGridView>(vue, "dgvTotaux").Rows.Count);
                    vue.Close();
                }
            }
        }

        [Fact]
        public void L_ecran_des_options_enregistre_les_repertoires()
        {
            Contexte.NouveauTravail();
            string nouveau = Path.Combine(Rep.Travail, "nouveau");

            using (frmOptions options = new frmOptions())
            {
                options.RepAncien = Rep.Travail;
                options.AfficheParamEPop = true;
                Champ<TextBox>(options, "txtRepTravail").Text = nouveau;
                Champ<TextBox>(options, "txtRepSauvegarde").Text = Path.Combine(nouveau, "sauvegardes");
                Champ<TextBox>(options, "txtDossierDepot").Text = Path.Combine(nouveau, "depot");
                // OK is checked below to update Rep, Utils and the saved settings, create the Log
                // folder under the new path, and write the deposit folder to the client
                // configuration file.
                Contexte.Cliquer(options, "btnOK_Click");
            }

            Assert.Equal(nouveau, Rep.Travail);
            Assert.Equal(nouveau, Utils.RepTrav);
            Assert.Equal(nouveau, ParametresRepertoire.Default.RepertoireTravail);
            Assert.Equal(Path.Combine(nouveau, "sauvegardes"), ParametresRepertoire.Default.RepertoireSauvegarde);
            Assert.True(Directory.Exists(Rep.Log) && Rep.Log.StartsWith(nouveau));
            EPOPClientConfiguration configuration = new EPOPClientConfiguration();
            configuration.LoadFromFile();
            Assert.Equal(Path.Combine(nouveau, "depot"), configuration.DossierDepot);
        }

        [Fact]
        public void La_boite_A_propos_montre_les_deux_signatures()
        {
            Contexte.NouveauTravail();
            string[] textes = null;
            using (Contexte.AuDialogue<APropos>(aPropos =>
            {
                // Collects the texts of the box's controls and of their direct children only;
                // deeper nesting is not searched.
                textes = aPropos.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).Select(c => c.Text).ToArray();
                aPropos.Close();
            }))
            using (frmPivoine fenetre = new frmPivoine())
            {
                Contexte.Cliquer(fenetre, "aProposToolStripMenuItem_Click");
            }

            Assert.Contains(Basket.CalculateEpopSigning(), textes);
            Assert.Contains(System.Configuration.ConfigurationManager.AppSettings["SIGNATURE"], textes);
        }

        [Fact]
        public void Envoi_e_PMSI_livre_l_archive_dans_le_dossier_saisi_au_premier_demarrage()
        {
            Contexte.NouveauTravail();
            Contexte.ArchiveDesRAA();
            // Settings point at the current folders so start-up keeps this work folder and its
            // archive.
            ParametresRepertoire.Default.RepertoireTravail = Rep.Travail;
            ParametresRepertoire.Default.RepertoireSauvegarde = Rep.Sauvegarde;
            // Without the client configuration file, frmOptions opens during start-up. The first
            // timer types the deposit folder there and clicks OK.
            File.Delete(Path.Combine(Contexte.Base, EPOPClientConfiguration.NomFichier));
            string depot = Path.Combine(Rep.Travail, "depot");
            using (Contexte.AuDialogue<frmOptions>(options =>
            {
                Champ<TextBox>(options, "txtDossierDepot").Text = depot;
                Contexte.Cliquer(options, "btnOK_Click");
            }))
            using (Contexte.AuDialogue<Form>(erreur => erreur.Close(), "Erreur"))
            using (frmPivoine fenetre = new frmPivoine())
            {
                fenetre.Show();
                Application.DoEvents();
                Contexte.Cliquer(fenetre, "btnEnvoieEpmsi_Click");
                fenetre.Close();
            }

            string archive = Moteur.ChaineRacineNomTraitement + ".rimp.zip";
            // The archive built by ArchiveDesRAA arrives byte for byte in the folder typed in the
            // options.
            Assert.Equal(File.ReadAllBytes(Rep.Export + archive), File.ReadAllBytes(Path.Combine(depot, archive)));
        }

        [Fact]
        public void Fermer_ferme_la_fenetre()
        {
            Contexte.NouveauTravail();
            new EPOPClientConfiguration { DossierDepot = Path.Combine(_donneesUtilisateur, "depot") }.SaveToFile();

            using (frmPivoine fenetre = new frmPivoine())
            {
                fenetre.Show();
                Application.DoEvents();
                Contexte.Cliquer(fenetre, "btnFermer_Click");

                // The close handler leaves the window no longer visible.
                Assert.False(fenetre.Visible);
            }
        }

        [Fact]
        public void Les_parametres_exportes_se_reimportent()
        {
            string atih = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ATIH");
            // A user.config is written under the atih folder, which the export is expected to
            // collect.
            string reglages = Path.Combine(atih, "PIVOINE.exe_Url_test", "user.config");
            Directory.CreateDirectory(Path.GetDirectoryName(reglages));
            File.WriteAllText(reglages, "<configuration />");
            string archive = Path.Combine(_donneesUtilisateur, "export.zip");

            Assert.True(ParamRepertoire.ExporterParametre("PIVOINE", archive));
            // The folder is deleted so the import alone must put the file back with the same
            // content.
            Directory.Delete(atih, true);
            Assert.True(ParamRepertoire.ImporterParametre(archive, atih));

            Assert.Equal("<configuration />", File.ReadAllText(reglages));
        }
    }
}
