using System;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;
using Quatevia.Pmsi.Pivoine.Metier.Versionnalisation;

// L'état du traitement (Rep, Moteur) est statique, comme dans le programme : un test à la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pivoine.Tests
{
    /// <summary>
    /// Prépare un répertoire de travail neuf comme frmPivoine.InitAppli le fait au démarrage,
    /// et les traitements comme frmPivoine.Traitement les crée (période : 1er trimestre 2026).
    /// </summary>
    public static class Contexte
    {
        public const string FINESS = "750000001";
        public const string FINESS_GEO = "750000002";

        public static string Base
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static string Donnee(string nom)
        {
            return Path.Combine(Base, "data", nom);
        }

        public static string NouveauTravail()
        {
            // A fresh GUID folder for each test keeps earlier runs' files out of the results.
            string travail = Path.Combine(Path.GetTempPath(), "pivoine-tests", Guid.NewGuid().ToString("N"));
            Rep.Demarrage = Base;
            Moteur.ChaineSignatureVersion = SignatureApplication.CalcCtlVersion();
            Rep.Travail = travail;
            Rep.Sauvegarde = Path.Combine(travail, "Sauvegarde");
            Utils.RepTrav = travail;
            Moteur.InitialiserRep();
            Moteur.NettoyageRepAvantTraitement();
            Moteur.ChaineNoFiness = FINESS;
            Moteur.ChaineNoFinessGeo = FINESS_GEO;
            return travail;
        }

        public static TraitementRPS TraitementRPS(string fichierHospPmsi)
        {
            TraitementRPS trt = new TraitementRPS();
            trt.FichierRPS = Donnee("rps.txt");
            trt.FichierAnoHosp = Donnee("anohosp.txt");
            trt.FichierHospPmsi = fichierHospPmsi;
            trt.Annee = 2026;
            // Index 0 selects the first quarter of 2026, the period the data files cover.
            trt.IndexCombo = 0;
            return trt;
        }

        public static TraitementRPA TraitementRPA()
        {
            TraitementRPA trt = new TraitementRPA();
            trt.RepTrav = Rep.Travail;
            trt.FichierRPA = Donnee("raa.txt");
            trt.Annee = 2026;
            trt.IndexComboTrimestre = 0;
            return trt;
        }

        /// <summary>btnTraiter_Click jusqu'à Moteur.Initialiser : paramètres de la période gardés, puis nom du traitement</summary>
        public static void InitMoteur()
        {
            Moteur.NettoyageRepAvantTraitement();
            int trimestre;
            // Combo index 0 gives quarter 1. Initialiser receives month = quarter × 3, so "3"
            // here, which appears in the archive name.
            Utils.CalcNoTrimestre(out trimestre, 0);
            Utils.SaveParams(trimestre, 2026);
            Moteur.Initialiser(Moteur.ChaineNoFiness, Utils.LireANNEE(), Convert.ToString(Convert.ToInt32(Utils.LireTRIMESTRE()) * 3));
        }

        /// <summary>Traitement des seuls RAA, jusqu'à l'archive de la période (Moteur.Lancer)</summary>
        public static void ArchiveDesRAA()
        {
            InitMoteur();
            TraitementRPA rpa = TraitementRPA();
            rpa.Tt_Preli_RPA();
            rpa.Anonymiser_RPA();
            Moteur.Lancer();
        }

        /// <summary>Texte d'un rapport du menu Visualiser, lu dans l'encodage où le programme l'écrit</summary>
        public static string Rapport(string cle)
        {
            // Reports are written in Encoding.Default. Reading them as UTF-8 would garble accented
            // text such as "différents".
            return File.ReadAllText(Rep.Log + ConfigurationManager.AppSettings[cle], System.Text.Encoding.Default);
        }

        public static string[] Lignes(string fichierTravail)
        {
            return File.ReadAllLines(Rep.Wks + fichierTravail, System.Text.Encoding.Default);
        }

        /// <summary>Ce que fait un clic : appelle le gestionnaire d'événement du contrôle</summary>
        public static void Cliquer(object fenetre, string gestionnaire)
        {
            // Handlers are private instance methods called with a null sender. Anything they throw
            // comes back wrapped in TargetInvocationException.
            fenetre.GetType().GetMethod(gestionnaire, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fenetre, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Quand une boîte modale T (de ce titre, s'il est donné) s'ouvre, l'utilisateur y fait ce que dit l'action (qui la ferme).
        /// Une boîte d'erreur inattendue est ainsi fermée au lieu de bloquer le test.
        /// </summary>
        public static Timer AuDialogue<T>(Action<T> action, string titre = null) where T : Form
        {
            // A Windows Forms timer ticks only while a message loop runs, and a modal ShowDialog
            // provides one. Polling happens every 100 ms.
            Timer minuterie = new Timer { Interval = 100 };
            minuterie.Tick += (s, e) =>
            {
                T dialogue = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (titre == null || f.Text == titre));
                if (dialogue != null)
                {
                    // The timer is stopped before the action runs, so the action runs at most
                    // once. Disposing the returned timer also stops it.
                    minuterie.Stop();
                    action(dialogue);
                }
            };
            minuterie.Start();
            return minuterie;
        }

        /// <summary>Premier enregistrement RPS du fichier de test, modifiable à un décalage donné</summary>
        public static string RPS(params object[] decalageTexte)
        {
            // Arguments alternate an int offset (0-based) and a string. Each text overwrites
            // characters in place, so the record keeps its length. An odd count or a swapped order
            // throws.
            char[] rps = File.ReadLines(Donnee("rps.txt")).First().ToCharArray();
            for (int i = 0; i < decalageTexte.Length; i += 2)
            {
                string texte = (string)decalageTexte[i + 1];
                texte.CopyTo(0, rps, (int)decalageTexte[i], texte.Length);
            }
            return new string(rps);
        }
    }
}
