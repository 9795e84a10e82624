/*
 * Runs the preliminary RPS checks through the test helper Contexte in two ways: end to end on the
 * sample file hosppmsi.txt, and one check at a time on a TraitementPreli set up by hand. Every
 * test calls Contexte.NouveauTravail before anything else. The end-to-end tests then read back the
 * kept records, the reports and the static counters on Moteur. The unit tests assert the boolean
 * returned by a single verif method for one RPS.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Pivoine.Tests
{
    /// <summary>Contrôles préliminaires des RPS (TraitementRPS.Tt_Preli_RPS)</summary>
    public class PreliminaireTests
    {
        [Fact]
        public void Tt_Preli_RPS_garde_les_bons_RPS_et_rapporte_chaque_rejet()
        {
            Contexte.NouveauTravail();
            Contexte.TraitementRPS(Contexte.Donnee("hosppmsi.txt")).Tt_Preli_RPS();

            // Six records are kept out of the fourteen read, so eight are rejected; SEJ0001 is
            // expected twice, once for each of its kept lines. The value compared is characters 57
            // to 76 of each kept line, trimmed.
            Assert.Equal(new[] { "SEJ0001", "SEJ0001", "SEJ0002", "SEJ0003", "SEJ0004", "SEJ0006" },
                Contexte.Lignes("rps.ctrl.txt").Select(l => l.Substring(57, 20).Trim()));

            string rapport = Contexte.Rapport("RAPPORT_PRELIMINAIRE_RPS");
            // The per-reason counts add up to the eight rejections: five single rejections plus
            // three for an empty or ambiguous stay number.
            foreach (string compte in new[] { "lus : 14", "rejetés : 8", "longueur incorrecte : 1", "caractères non autorisés : 1",
                "format inconnu : 1", "FINESS incohérent : 1", "hors période : 1", "numéro de séjour vide ou ambigu : 3", "- SEJ0005" })
            {
                Assert.Contains(compte, rapport);
            }

            string[] liste = Contexte.Rapport("RAPPORT_LISTE_ERREUR_ENREGIST_PRE_RPS").Split('\n');
            foreach (string rejet in new[] { "Longueur incorrecte : *SEJ0007", "Caractère non autorisé, POSITION 25: *SEJ0008",
                "Format inconnu : *SEJ0009", "FINESS incohérent : *SEJ0010", "Séquence hors période : *SEJ0011",
                "Numéro de séjour vide ou ambigu : *IPP0012", "Numéro de séjour vide ou ambigu : *IPP0005", "Numéro de séjour vide ou ambigu : *IPP0055" })
            {
                // Each expected entry is split on '*' into the text a list line must start with
                // and the identifier that must appear somewhere in that same line.
                string[] parties = rejet.Split('*');
                Assert.Contains(liste, l => l.StartsWith(parties[0]) && l.Contains(parties[1]));
            }
            // These are static fields on Moteur, read directly after the run rather than parsed
            // from the report.
            Assert.Equal(8, Moteur.NB_RPS_ERRFORMAT);
            Assert.Equal(1, Moteur.NB_RPS_HORSPERIODE);
        }

        [Fact]
        public void La_periode_annuelle_garde_une_sequence_finie_en_avril()
        {
            Contexte.NouveauTravail();
            TraitementRPS trt = Contexte.TraitementRPS(Contexte.Donnee("hosppmsi.txt"));
            // With IndexCombo set to 4 before the run, SEJ0011 is kept, although the default run
            // rejects it as out of period, and the out-of-period counter stays at zero.
            trt.IndexCombo = 4;
            trt.Tt_Preli_RPS();

            Assert.Contains(Contexte.Lignes("rps.ctrl.txt"), l => l.Contains("SEJ0011"));
            Assert.Equal(0, Moteur.NB_RPS_HORSPERIODE);
        }

        [Theory]
        [InlineData("1", "31032026", true)]
        [InlineData("1", "31122025", false)]
        [InlineData("1", "3103AAAA", false)]
        public void La_fin_de_sequence_doit_tomber_dans_la_periode(string trimestre, string finSequence, bool attendu)
        {
            Contexte.NouveauTravail();
            TraitementPreli preli = new TraitementPreli { Annee = "2026", Trimestre = trimestre };

            // For quarter 1 of 2026, an end date of 31032026 is in period, 31122025 falls in the
            // previous year, and a non-numeric year such as AAAA gives false.
            Assert.Equal(attendu, preli.verifHorsPeriodeRPS(Contexte.RPS(116, finSequence), TraitementPreli.TypeControle.RPS));
        }

        [Theory]
        [InlineData("01", 8, true)]
        [InlineData("01", 0, false)]
        public void La_longueur_suit_le_nombre_de_diagnostics(string nombre, int tailleDiagnostics, bool attendu)
        {
            Contexte.NouveauTravail();
            TraitementPreli preli = new TraitementPreli { PosNbDiag = 148, TailleNbDiag = 2, TailleFixe = 150 };
            // The record is cut to the fixed 150 characters plus the diagnostics zone. With a
            // count of 01 at position 148, 158 characters pass and 150 fail, so one diagnostic is
            // expected to take 8 characters.
            string rps = Contexte.RPS(148, nombre).Substring(0, 150 + tailleDiagnostics);

            Assert.Equal(attendu, preli.verifLongeur(rps, TraitementPreli.TypeControle.RPS));
        }

        [Theory]
        [InlineData("1", "750000001", true)]
        [InlineData("1", "750000002", false)]
        public void Le_FINESS_juridique_du_fichier_doit_etre_celui_de_l_etablissement(string statut, string finess, bool attendu)
        {
            Contexte.NouveauTravail();
            TraitementPreli preli = new TraitementPreli { Statut = statut, FINESS = finess };

            // Of the two FINESS values given with status 1, only 750000001 is expected to match
            // the default record from Contexte.RPS().
            Assert.Equal(attendu, preli.verifFINESS(Contexte.RPS(), TraitementPreli.TypeControle.RPS));
        }

        [Theory]
        [InlineData("ipp-0001+", true)]
        [InlineData("IPPé0001", false)]
        public void Seuls_lettres_chiffres_plus_moins_et_espace_sont_admis(string ipp, bool attendu)
        {
            Contexte.NouveauTravail();

            // The value is given with offset 21. Hyphen, plus sign and lowercase letters are
            // accepted, while the accented letter in the second case makes the check fail.
            Assert.Equal(attendu, new TraitementPreli().verifCarUtil(Contexte.RPS(21, ipp), TraitementPreli.TypeControle.RPS));
        }
    }
}
