using System;
using System.IO;
using System.Linq;
using System.Configuration;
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

        /// <summary>Texte d'un rapport du menu Visualiser</summary>
        public static string Rapport(string cle)
        {
            return File.ReadAllText(Rep.Log + ConfigurationManager.AppSettings[cle]);
        }

        public static string[] Lignes(string fichierTravail)
        {
            return File.ReadAllLines(Rep.Wks + fichierTravail);
        }

        /// <summary>Premier enregistrement RPS du fichier de test, modifiable à un décalage donné</summary>
        public static string RPS(params object[] decalageTexte)
        {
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
