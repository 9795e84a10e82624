/*
 * Exercises the RPS format check and anonymisation on the shared data files. The first test runs
 * the preliminary pass and then Anonymiser_RPS, and inspects every output left in the work folder
 * and in CtlsLog. The other tests call single pieces directly: the fixed-width record check,
 * diagnosis lookup, IPP coding, the age and delay fields, and postcode conversion. Tests that
 * touch files first call Contexte.NouveauTravail, which points the static Rep and Moteur state at
 * a fresh temporary folder. Dates are written as ddMMyyyy strings and parsed by Date.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.Domaine;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Pivoine.Tests
{
    /// <summary>Contrôle de format et anonymisation des RPS (TraitementRPS.Anonymiser_RPS)</summary>
    public class AnonymisationRPSTests
    {
        [Fact]
        public void Anonymiser_RPS_ecrit_le_RPSA_et_la_liste_CTLS_des_sequences_en_erreur()
        {
            // Fresh work folder, so outputs from an earlier test cannot be counted here.
            Contexte.NouveauTravail();
            TraitementRPS trt = Contexte.TraitementRPS(Contexte.Donnee("hosppmsi.txt"));
            // The preliminary pass runs before anonymisation, in the same order Chainer uses in
            // ChainageTests.
            trt.Tt_Preli_RPS();
            trt.Anonymiser_RPS();

            string[] rpsa = Contexte.Lignes("rps.rpsa");
            // Six lines, one per sequence. Each starts with the 9-character FINESS, a 6-character
            // literal and the 9-character geographic FINESS, which is the 24 characters compared.
            Assert.Equal(6, rpsa.Length);
            Assert.All(rpsa, l => Assert.Equal(Contexte.FINESS + "P29P05" + Contexte.FINESS_GEO, l.Substring(0, 24)));
            // Stay number (6 characters at 59) followed by sequence number (3 at 76). Stay 1 has
            // two sequences and stays 2 to 5 have one each.
            Assert.Equal(new[] { "000001001", "000001002", "000002001", "000003001", "000004001", "000005001" },
                rpsa.Select(l => l.Substring(59, 6) + l.Substring(76, 3)));
            // séjour 1, séquence 2 : 27 jours après l'entrée, dernière séquence, fin en 02/2026, 20 jours, diagnostics F101 et Z004
            Assert.Equal("002721022026020", rpsa[1].Substring(79, 15));
            // The record ends with its diagnosis fields, here F200, then F101 and Z004.
            Assert.EndsWith("F200   2F101  Z004  ", rpsa[1]);
            // The raw IPP of the first patient must not appear in the anonymised record.
            Assert.DoesNotContain("IPP0001", rpsa[0]);
            // Both sequences of stay 1 carry the same 21 characters at 24, so the anonymous code
            // follows the patient rather than the sequence.
            Assert.Equal(rpsa[0].Substring(24, 21), rpsa[1].Substring(24, 21));
            // Only the fourth record (stay 3, with five format errors in the report below) carries
            // '1'. Stay 4, whose only error is 102.2, keeps '0'.
            Assert.Equal(new[] { '0', '0', '0', '1', '0', '0' }, rpsa.Select(l => l[110]));

            // Fields after the first four of each CTLS line are stay, sequence, error count, then
            // the codes: 5 codes for stay 3 and 1 for stay 4.
            Assert.Equal(new[] { "000003;001;5;23.1;30.1;32.1;6.1;7.1", "000004;001;1;102.2" },
                Contexte.Lignes("rps.ctls").Select(l => string.Join(";", l.Split(';').Skip(4))));
            Assert.Equal(6, Contexte.Lignes("sta.txt").Length);
            // Second line of tra.txt: stay 1, sequence 2, its stay number and four dates.
            Assert.Equal("000001;002;SEJ0001;05012026;20022026;01022026;20022026", Contexte.Lignes("tra.txt")[1]);

            dsCtls ctls = trt.CtlsLog;
            // Sorting by length and then by text puts 6.1 and 7.1 before the two-digit codes. A
            // plain string sort would put 23.1 before 6.1.
            Assert.Equal(new[] { "SEJ0003:6.1", "SEJ0003:7.1", "SEJ0003:23.1", "SEJ0003:30.1", "SEJ0003:32.1", "SEJ0004:102.2" },
                ctls.ERREUR.Rows.Cast<dsCtls.ERREURRow>().Select(e => e.NumSejour + ":" + e.CodeErreur).OrderBy(s => s.Length).ThenBy(s => s));
            Assert.All(ctls.ERREUR.Rows.Cast<dsCtls.ERREURRow>(), e => Assert.False(string.IsNullOrEmpty(e.Libelle)));
            // Totals are keyed by the number read from the Message resources, so the expected
            // values stay tied to those keys.
            var totaux = ctls.TYPE_ERR.Rows.Cast<dsCtls.TYPE_ERRRow>().ToDictionary(t => t.Numero, t => t.NbTotal);
            // NUM_TYPE_ERR_IDENT counts 2 and NUM_TYPE_ERR_MOR counts 4, which adds up to the six
            // ERREUR rows. The other two types are 0.
            Assert.Equal(new[] { "2", "0", "4", "0" },
                new[] { "NUM_TYPE_ERR_IDENT", "NUM_TYPE_ERR_VAR", "NUM_TYPE_ERR_MOR", "NUM_TYPE_ERR_FORMAT" }.Select(t => totaux[Message(t)]));
            Assert.True(File.Exists(Rep.Wks + "Ctls.xml"));
            // Report text is read from the log file whose name the app settings give for each key.
            Assert.Contains("Enregistrements en erreur : 1", Contexte.Rapport("RAPPORT_FORMAT_RPS"));
            Assert.Contains("Enregistrement 4, erreur(s) 6.1 7.1 23.1 30.1 32.1", Contexte.Rapport("ENREGISTREMENT_ERREUR_FORMAT_RPS"));
        }

        private static string Message(string cle)
        {
            // Looks the key up in the Message resources of the assembly holding AnoPsy. GetString
            // returns null for an unknown key, which would then fail the dictionary lookup.
            return new System.Resources.ResourceManager("Quatevia.PIVOINE.SERVICE.Message", typeof(AnoPsy).Assembly).GetString(cle);
        }

        /// <summary>
        /// Each case lists (offset, text) pairs written over the first RPS record, then the rule
        /// code expected. For example, 55 "02", 101 "75D00", 106 "3" changes three fields and
        /// expects only 8.2.
        /// </summary>
        [Theory]
        [InlineData(49, " ", "6.0")]
        [InlineData(41, "10012026", "10.2")]
        [InlineData(95, "  ", "13.0")]
        [InlineData(55, "02", 101, "75D00", 106, "3", "8.2")]
        [InlineData(101, "75D00", "16.2")]
        [InlineData(55, "04", 106, "3", "16.3")]
        [InlineData(130, "030", "22.2")]
        public void Le_controle_de_format_donne_le_code_de_la_regle_enfreinte(params object[] modificationsEtCode)
        {
            Contexte.NouveauTravail();
            // Drops the trailing code so Contexte.RPS receives only offset/text pairs.
            string rps = Contexte.RPS(modificationsEtCode.Take(modificationsEtCode.Length - 1).ToArray());
            CCtrlFmtFicSep ctl = new CCtrlFmtFicSep { ReferenceDir = Rep.Ref };
            MemoryStream erreurs = new MemoryStream();
            // Disposing the writer flushes it into the MemoryStream before the read. ToArray still
            // works on the closed stream.
            using (StreamWriter sw = new StreamWriter(erreurs))
            {
                // The check receives an 8-character record number followed by the first 150
                // characters, and writes each error as number|code.
                ctl.ValidFmtEnr("00000001" + rps.Substring(0, 150), sw, "rps", "fixe");
            }

            // Exactly one error line is expected, so a case also fails when a second rule fires.
            Assert.Equal(new[] { "00000001|" + modificationsEtCode.Last() }, Encoding.UTF8.GetString(erreurs.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void Un_diagnostic_n_est_valide_que_s_il_est_un_code_entier_de_la_table()
        {
            Contexte.NouveauTravail();
            CustomFunction cf = new CustomFunction();
            string table = Rep.Ref + "\\cim10psy.tab";

            // A code padded to six characters is found, while the prefix F2 and the empty string
            // are not, so matching is on whole codes.
            Assert.True(cf.ExistDiag("F20   ", table));
            Assert.False(cf.ExistDiag("F2", table));
            Assert.False(cf.ExistDiag("", table));
        }

        [Fact]
        public void Chaque_controle_garde_sa_propre_table_de_diagnostics()
        {
            Contexte.NouveauTravail();
            string autre = Path.Combine(Rep.Travail, "autre.tab");
            File.WriteAllText(autre, "X999  Autre code" + Environment.NewLine);
            CustomFunction cim = new CustomFunction();
            CustomFunction local = new CustomFunction();

            Assert.True(cim.ExistDiag("F20   ", Rep.Ref + "\\cim10psy.tab"));
            // The local table lacks F20, and asking cim again afterwards shows that loading one
            // instance's table does not replace the other's.
            Assert.False(local.ExistDiag("F20   ", autre));
            Assert.True(cim.ExistDiag("F20   ", Rep.Ref + "\\cim10psy.tab"));
        }

        [Fact]
        public void Le_code_de_l_IPP_depend_de_la_cle_secrete_du_poste()
        {
            Contexte.NouveauTravail();
            CryptIPP crypt = new CryptIPP();
            // The IPP is padded left to 20 characters, as in the record.
            string code = crypt.GetIPPCrypt("IPP0001".PadLeft(20));

            Assert.Equal(code, crypt.GetIPPCrypt("IPP0001".PadLeft(20)));
            Contexte.NouveauTravail();
            // The same instance gives a different code after a new work folder, so the result
            // depends on state reset by NouveauTravail rather than on construction.
            Assert.NotEqual(code, crypt.GetIPPCrypt("IPP0001".PadLeft(20)));
        }

        /// <summary>
        /// Six-character age: left-aligned years from one year up, right-aligned days under a year,
        /// blanks when birth follows entry. For example, 01/12/2025 to 15/01/2026 is 31 + 14 = 45
        /// days, and 01/01/2024 to 31/12/2024 is 365 days in a leap year.
        /// </summary>
        [Theory]
        [InlineData("15031980", "05012026", "046   ")]
        [InlineData("01122025", "15012026", "   045")]
        [InlineData("01012024", "31122024", "   365")]
        [InlineData("01012023", "01012024", "001   ")]
        [InlineData("06012026", "05012026", "      ")]
        public void L_age_est_en_annees_ou_en_jours_avant_un_an(string naissance, string entree, string attendu)
        {
            RPS rps = new RPS { DatNaiss = Date(naissance), DatEntSej = Date(entree) };

            Assert.Equal(attendu, new AnoPsy().Rec_RPSA_Ages(rps));
        }

        /// <summary>
        /// Four-character delay in days from entry to sequence start. A start on the entry day
        /// gives 0000 and flag '1', a start before entry gives blanks, and 1990 to 2026 exceeds
        /// four digits, giving 9999 with flag '2'.
        /// </summary>
        [Theory]
        [InlineData("05012026", "05012026", "0000", "1")]
        [InlineData("10012026", "05012026", "    ", " ")]
        [InlineData("01011990", "01012026", "9999", "2")]
        public void Le_delai_depuis_l_entree_situe_la_premiere_sequence(string entree, string debutSequence, string delai, string premiere)
        {
            RPS rps = new RPS { DatEntSej = Date(entree), DateDebSeq = Date(debutSequence) };

            Assert.Equal(delai, new AnoPsy().Rec_RPSA_DelaiDebSeqDatEnt(rps));
            Assert.Equal(premiere, new AnoPsy().Rec_RPSA_IndPremSeq(rps));
        }

        /// <summary>
        /// Codes come from codegeog.tab, and bCodeGeoOK reflects the last conversion. For example,
        /// 75001 gives 75101 and 20000 gives 2A004, while 96000, 99998 and the non-numeric 7500A
        /// give 99999 and false.
        /// </summary>
        [Theory]
        [InlineData("75001", "75101", true)]
        [InlineData("20000", "2A004", true)]
        [InlineData("75002", "75999", true)]
        [InlineData("99100", "99100", true)]
        [InlineData("96000", "99999", false)]
        [InlineData("99998", "99999", false)]
        [InlineData("7500A", "99999", false)]
        public void Le_code_postal_devient_un_code_geographique(string codePostal, string attendu, bool connu)
        {
            Contexte.NouveauTravail();
            CodeGeo codeGeo = new CodeGeo();

            Assert.Equal(attendu, codeGeo.CodePost2CodeGeo(codePostal, Rep.Ref + "\\codegeog.tab"));
            Assert.Equal(connu, codeGeo.bCodeGeoOK);
        }

        private static DateTime Date(string jjmmaaaa)
        {
            // Parses with the current culture; a string not in ddMMyyyy throws FormatException.
            return DateTime.ParseExact(jjmmaaaa, "ddMMyyyy", null);
        }
    }
}
