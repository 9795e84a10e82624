/*
 * Checks the chaining of anonymised RPS sequences against an ANO-HOSP file and a HOSP-PMSI file
 * that pairs stay numbers with administrative numbers. Chainer runs the steps in their required
 * order: preliminary pass, generation of an HOSP-PMSI from the RPS when the given file is missing,
 * anonymisation, then Chainer_RPS. Tests read chainage.ano.txt at fixed offsets, along with the
 * AnoLog tables and the chaining report. LigneAnoHosp builds signed ANO-HOSP lines so a test can
 * set its own patients and administrative numbers.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Pivoine.Tests
{
    /// <summary>Chaînage des séjours avec l'ANO-HOSP et le HOSP-PMSI (TraitementRPS.Chainer_RPS)</summary>
    public class ChainageTests
    {
        /// <summary>Préliminaire, anonymisation puis chaînage, comme frmPivoine.Traitement</summary>
        private static TraitementRPS Chainer(string fichierHospPmsi, string fichierAnoHosp)
        {
            TraitementRPS trt = Contexte.TraitementRPS(fichierHospPmsi);
            // Overrides the shared anohosp.txt that Contexte.TraitementRPS always sets.
            trt.FichierAnoHosp = fichierAnoHosp;
            trt.Tt_Preli_RPS();
            // The HOSP-PMSI is generated only when the given file does not exist. Another test
            // shows FichierHospPmsi then points at the generated file in Wks.
            if (!File.Exists(fichierHospPmsi))
            {
                trt.Creer_HOSP_PMSI();
            }
            trt.Anonymiser_RPS();
            trt.Chainer_RPS();
            return trt;
        }

        [Fact]
        public void Chainer_RPS_ecrit_une_ligne_ANO_par_sequence_avec_ses_codes_retour()
        {
            Contexte.NouveauTravail();
            TraitementRPS trt = Chainer(Contexte.Donnee("hosppmsi.txt"), Contexte.Donnee("anohosp.txt"));

            string[] ano = Contexte.Lignes("chainage.ano.txt");
            // Moteur keeps the path of the chaining output written in Wks.
            Assert.Equal(Rep.Wks + "chainage.ano.txt", Moteur.FichierAno);
            // FINESS, format, mois et année d'entrée, codes retour, identifiant anonyme, numéro de séjour, dates
            Assert.Equal(new[] { "ANO007012026000000:ANOPATIENT0000001:000001:0501202620022026",
                                 "ANO007012026000000:ANOPATIENT0000001:000001:0501202620022026",
                                 "ANO007022026102000:ANOPATIENT0000002:000002:10022026        ",
                                 "ANO006032026000000:ANOPATIENT0000003:000003:02032026        ",
                                 "ANO007012026000010:                 :000004:10012026        ",
                                 "ANO007012026000001:                 :000005:12012026        " },
                ano.Select(l => l.Substring(18, 18) + ":" + l.Substring(37, 17) + ":" + l.Substring(59, 6) + ":" + l.Substring(65, 16)));
            // Every line is 219 characters long and starts with both FINESS values.
            Assert.All(ano, l => Assert.True(l.StartsWith(Contexte.FINESS + Contexte.FINESS_GEO) && l.Length == 219));

            // la ligne au format 163 a reçu deux blancs au milieu de ses variables
            Assert.Equal("    01", ano[2].Substring(97, 6));
            // The record at the other format gets its variable at this offset without the two
            // inserted blanks.
            Assert.Equal("     9", ano[3].Substring(97, 6));

            // Error counts for controls 1 to 6: controls 1, 3, 5 and 6 each found one stay, and
            // the ERREUR rows below name those stays.
            var parControle = trt.AnoLog.TYPE_ERREUR.Rows.Cast<dsAno.TYPE_ERREURRow>().ToDictionary(t => t.NumControl, t => t.NbErreur);
            Assert.Equal(new[] { 1, 0, 1, 0, 1, 1 }, Enumerable.Range(1, 6).Select(c => parControle[c]));
            Assert.Equal(new[] { "1:SEJ0002", "3:SEJ0002", "5:SEJ0004", "6:SEJ0006" },
                trt.AnoLog.ERREUR.Rows.Cast<dsAno.ERREURRow>().Select(e => e.NumControl + ":" + e.NumSejour));
            Assert.True(File.Exists(Rep.Wks + "Ano.xml"));

            // First 8 characters of each report line, the tag of the ANO-HOSP line left out of
            // chaining.
            Assert.Equal(new[] { "AH000004", "AH000006" }, Lignes("ERREUR_ANO_HOSP_CHAINAGE_SEJOUR").Select(l => l.Substring(0, 8)));
            Assert.Equal(new[] { "SEJ0099" }, Lignes("ERREUR_HOSP_PMSI_CHAINAGE_SEJOUR"));
            string rapport = Contexte.Rapport("RAPPORT_CHAINAGE_SEJOUR");
            // One count line per input file: both read six lines, one file keeping 4 and the other
            // 3.
            Assert.Contains("Lignes lues : 6, retenues : 4, rejetées : 1", rapport);
            Assert.Contains("Lignes lues : 6, retenues : 3, rejetées : 2", rapport);
            Assert.Contains("  - ADM0009", rapport);
        }

        [Fact]
        public void Sans_HOSP_PMSI_le_numero_de_sejour_sert_de_numero_administratif()
        {
            Contexte.NouveauTravail();
            string anoHosp = Path.Combine(Rep.Travail, "anohosp.sejours.txt");
            File.WriteAllLines(anoHosp, new[] { LigneAnoHosp("ANOPATIENT0000001", "SEJ0001"), LigneAnoHosp("ANOPATIENT0000002", "SEJ0002") });
            TraitementRPS trt = Chainer(Path.Combine(Rep.Travail, "absent.txt"), anoHosp);

            // With no HOSP-PMSI, one is written in Wks where each stay number fills both
            // 20-character columns.
            Assert.Equal(Rep.Wks + Cst.Fichiers.hospPmsiAutogen, trt.FichierHospPmsi);
            Assert.Equal("SEJ0001             SEJ0001             ", File.ReadLines(trt.FichierHospPmsi).First());
            // Return code at 30: the three sequences of stays 1 and 2 chain with 000000. The other
            // stays, absent from the two-line ANO-HOSP, get 000010.
            Assert.Equal(new[] { "000000", "000000", "000000", "000010", "000010", "000010" },
                Contexte.Lignes("chainage.ano.txt").Select(l => l.Substring(30, 6)));
        }

        [Fact]
        public void Sans_aucune_ligne_ANO_HOSP_chainee_chaque_ligne_garde_sa_largeur()
        {
            Contexte.NouveauTravail();
            // le HOSP-PMSI construit à partir des RPS porte les numéros de séjour, l'ANO-HOSP des numéros administratifs
            Chainer(Path.Combine(Rep.Travail, "absent.txt"), Contexte.Donnee("anohosp.txt"));

            // Nothing chains because the numbers differ. Offset 18 shows the bare tag padded with
            // blanks, and the line keeps 219 characters.
            Assert.All(Contexte.Lignes("chainage.ano.txt"), l => Assert.True(l.Length == 219 && l.Substring(18, 6) == "ANO   ", l));
        }

        [Fact]
        public void Les_doublons_ne_sont_pas_chaines()
        {
            Contexte.NouveauTravail();
            string anoHosp = Path.Combine(Rep.Travail, "anohosp.doublons.txt");
            string hospPmsi = Path.Combine(Rep.Travail, "hosppmsi.doublons.txt");
            // ADM0001 porté par deux patients ; SEJ0002 lié à deux numéros administratifs
            File.WriteAllLines(anoHosp, new[] { LigneAnoHosp("ANOPATIENT0000001", "ADM0001"), LigneAnoHosp("ANOPATIENT0000009", "ADM0001"),
                                                LigneAnoHosp("ANOPATIENT0000002", "ADM0002"), LigneAnoHosp("ANOPATIENT0000002", "ADM0022") });
            // Each HOSP-PMSI line is the stay number padded to 20 characters, then the
            // administrative number.
            File.WriteAllLines(hospPmsi, new[] { "SEJ0001".PadRight(20) + "ADM0001", "SEJ0002".PadRight(20) + "ADM0002", "SEJ0002".PadRight(20) + "ADM0022" });
            Chainer(hospPmsi, anoHosp);

            string[] ano = Contexte.Lignes("chainage.ano.txt");
            // ADM0001 belongs to two patients, so stay 1 is left without an anonymous identifier.
            Assert.Equal(new string(' ', 17), ano[0].Substring(37, 17));
            // Stay 2, linked to two administrative numbers, is given a return code instead of
            // being chained.
            Assert.Equal("000001", ano[2].Substring(30, 6));
            string rapport = Contexte.Rapport("RAPPORT_CHAINAGE_SEJOUR");
            Assert.Contains("patients différents :" + Environment.NewLine + "  - ADM0001", rapport);
            Assert.Contains("(ôtés du chaînage) :" + Environment.NewLine + "  - SEJ0002", rapport);
        }

        private static string[] Lignes(string cle)
        {
            // Splits a report into its non-empty lines.
            return Contexte.Rapport(cle).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToArray();
        }

        /// <summary>Ligne ANO-HOSP signée : en-tête, signature MAGIC, puis format, codes retour, identifiant anonyme, numéro administratif, variables</summary>
        private static string LigneAnoHosp(string idAnonyme, string numeroAdministratif)
        {
            // Body: format 007, four zero return codes, the 17-character identifier, the number
            // padded to 20, then 126 zeros for the variables.
            string texte = "007" + "0000" + idAnonyme + numeroAdministratif.PadRight(20) + new string('0', 126);
            // The signature is computed on the body alone and placed between the AH000001 tag and
            // the body.
            return "AH000001" + QUATEVIA.API.PP.COMMUN.MAGIC.MagicSign.MagicSign_8(texte) + texte;
        }
    }
}
