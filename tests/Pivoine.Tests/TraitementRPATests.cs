/*
 * Runs the RAA processing in TraitementRPA end to end through Contexte: preliminary checks, then
 * anonymisation. The test then checks the preliminary report, the R3A file, the CTLA list and its
 * error log. A separate theory checks how AnoPsy.Rec_R3A_Ages formats the age at the act.
 */
using System;
using System.Linq;
using Xunit;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.Domaine;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Pivoine.Tests
{
    /// <summary>Contrôles et anonymisation des RAA (TraitementRPA)</summary>
    public class TraitementRPATests
    {
        [Fact]
        public void TraitementRPA_ecrit_le_R3A_et_la_liste_CTLA()
        {
            Contexte.NouveauTravail();
            TraitementRPA trt = Contexte.TraitementRPA();
            trt.Tt_Preli_RPA();
            // Both steps run on the same TraitementRPA before any assertion.
            trt.Anonymiser_RPA();

            string rapport = Contexte.Rapport("RAPPORT_PRELIMINAIRE_RPA");
            foreach (string compte in new[] { "lus : 8", "rejetés : 4", "longueur incorrecte : 1", "format inconnu : 1", "FINESS incohérent : 1", "hors période : 1" })
            {
                Assert.Contains(compte, rapport);
            }
            // The four rejections, one each for length, format, FINESS and period, are counted as
            // list lines containing "P0".
            Assert.Equal(4, Contexte.Rapport("LISTE_ERREUR_ENREGIST_PRE_RPA").Split('\n').Count(l => l.Contains("P0")));

            string[] r3a = Contexte.Lignes("rpa.r3a");
            // Four R3A lines remain: the eight records read minus the four rejected.
            Assert.Equal(4, r3a.Length);
            Assert.All(r3a, l => Assert.Equal(Contexte.FINESS + "P30P07" + Contexte.FINESS_GEO, l.Substring(0, 24)));
            // âge, sexe, code géographique, forme d'activité, secteur, mode légal, numéro d'ordre, mois de l'acte, caractéristiques de l'acte
            Assert.Equal("046   17510130" + "75I011" + "00000001" + "012026" + "EL01M1 ", r3a[0].Substring(45, 41));
            // Here the age is in the last three characters, meaning 45 days, the form used for
            // ages under one year.
            Assert.Equal("   045", r3a[3].Substring(45, 6));
            Assert.Equal(new[] { "0F200  1Z004  ", "0F200  0", "1F999  0", "0F432  0" }, r3a.Select(l => l.Substring(86)));

            // After the fourth field come the record number, the count of codes and the codes
            // themselves; record 3 lists three codes.
            Assert.Equal(new[] { "00000001;1;100.2", "00000002;1;100.2", "00000003;3;12.1;13.1;17.1" },
                Contexte.Lignes("rpa.ctla").Select(l => string.Join(";", l.Split(';').Skip(4))));
            Assert.Equal(new[] { "IPP0001 15/01/2026 100.2", "IPP0001 15/01/2026 100.2", "IPP0021 20/02/2026 12.1", "IPP0021 20/02/2026 13.1", "IPP0021 20/02/2026 17.1" },
                trt.CtlaLog.ERREUR.Rows.Cast<dsCtla.ERREURRow>().Select(e => e.Ipp + " " + e.DateActe + " " + e.CodeErreur));
            // The totals 2 and 3 add up to the five ERREUR rows checked just above.
            Assert.Equal(new[] { "Type 3:0", "Type 4:2", "Type 1:3", "Type 6:0" },
                trt.CtlaLog.TYPE_ERR.Rows.Cast<dsCtla.TYPE_ERRRow>().Select(t => t.Numero.Substring(0, 6) + ":" + t.NbTotal));
            Assert.True(System.IO.File.Exists(Rep.Wks + "Ctla.xml"));
            Assert.Contains("Enregistrement 3, erreur(s) 12.1 13.1 17.1", Contexte.Rapport("ENREGISTREMENT_ERREUR_FORMAT_RPA"));
            Assert.Contains("Enregistrements en erreur : 1", Contexte.Rapport("RAPPORT_FORMAT_RPA"));
        }

        [Theory]
        [InlineData("29022024", "28022025", "001   ")]
        [InlineData("01022024", "31012025", "   365")]
        [InlineData("16012026", "15012026", "      ")]
        public void L_age_a_l_acte_est_en_annees_ou_en_jours_avant_un_an(string naissance, string acte, string attendu)
        {
            // 29022024 to 28022025 counts as one full year. 01022024 to 31012025 is 365 days,
            // because 2024 is a leap year, so it stays in days. An act dated before the birth
            // gives six spaces.
            RPA rpa = new RPA { DateNaiss = DateTime.ParseExact(naissance, "ddMMyyyy", null), DatAct = DateTime.ParseExact(acte, "ddMMyyyy", null) };

            Assert.Equal(attendu, new AnoPsy().Rec_R3A_Ages(rpa));
        }
    }
}
