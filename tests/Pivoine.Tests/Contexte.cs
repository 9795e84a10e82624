using System;
using System.IO;
using Xunit;
using Quatevia.PIVOINE.COMMON;
using Quatevia.Pmsi.Pivoine.Metier;

// L'état du traitement (Rep, Moteur) est statique, comme dans le programme : un test à la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pivoine.Tests
{
    /// <summary>
    /// Prépare un répertoire de travail neuf comme frmPivoine.InitAppli le fait au démarrage
    /// </summary>
    public static class Contexte
    {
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
            Rep.Travail = travail;
            Rep.Sauvegarde = Path.Combine(travail, "Sauvegarde");
            Utils.RepTrav = travail;
            Moteur.InitialiserRep();
            Moteur.NettoyageRepAvantTraitement();
            return travail;
        }
    }
}
