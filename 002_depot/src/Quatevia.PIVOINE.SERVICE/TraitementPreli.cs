/*
 * Runs preliminary checks on fixed-width records (RPS or RPA) and keeps only the lines that pass
 * them. A control method converts the input file to an ANSI temporary copy, reads it line by line,
 * and has each line checked against a list of method names invoked through reflection. The checks
 * stop at the first failure, and only lines that pass every check are written to ResultFile. Each
 * failing check increments its own counter and sends the line to a PivoineManager error list. For
 * RPS, a second pass over ResultFile removes every line whose stay number maps to more than one
 * record key, then a summary is reported. All configuration properties must be set before either
 * control method is called, because the checks read them for each line.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text;
using System.IO;
using QUATEVIA.API.PP.UTILS;
using Quatevia.PIVOINE.COMMON;
using System.Text.RegularExpressions;

namespace Quatevia.PIVOINE.SERVICE
{
    public class TraitementPreli
    {

        #region Déclaration de variables

        /// <summary>
        /// Zero-based offset of the three-character format code, so "P05" or "P07" is expected at
        /// indices 18 to 20.
        /// </summary>
        private const int OFS_FORMAT = 18;
        private const int LG_FORMAT = 3;

        /// <summary>
        /// Backing fields for the public properties. The verif methods read them for each line, so
        /// they must hold valid values before a run starts.
        /// </summary>
        private string ficlog;
        private string ficout;
        private string ficatt;
        private string annee;
        private string trimestre;
        private string finess;
        private int _posnbdiag;
        private int _taillenbdiag;
        private int _taillefixe;
        private string statut;
        private string errfile;

        /// <summary>
        /// Totals published by ControlePreliminaires_RPS only. An RPA run or a failed run leaves
        /// them unchanged.
        /// </summary>
        private int _nbRpsErr;
        private int _nbRpsHP;

        /// <summary>
        /// Per-check error counters. Each run resets them, and each verif method increments only
        /// its own counter.
        /// </summary>
        private int nbErrLg;
        private int nbErrCarIll;
        private int nbErrFormatInconnu;
        private int nbErrFINESS;
        private int nbErrHP;
        /// <summary>
        /// Incremented by SuppressionRPSErreur, once for each line it removes, while
        /// nbErrNumSejVide is incremented by verifNumSejVide.
        /// </summary>
        private int nbErrNumSej;
        private int nbErrNumSejVide;

        #endregion

        #region Propriétés
        public string LogFile { get { return ficlog; } set { ficlog = value; } }
        public string ResultFile { get { return ficout; } set { ficout = value; } }
        public string FileToProcess { get { return ficatt; } set { ficatt = value; } }
        public string Annee { get { return annee; } set { annee = value; } }
        public string Trimestre { get { return trimestre; } set { trimestre = value; } }
        public string FINESS { get { return finess; } set { finess = value; } }
        public int PosNbDiag { get { return _posnbdiag; } set { _posnbdiag = value; } }
        public int TailleNbDiag { get { return _taillenbdiag; } set { _taillenbdiag = value; } }
        public int TailleFixe { get { return _taillefixe; } set { _taillefixe = value; } }
        public string Statut { get { return statut; } set { statut = value; } }
        public string ErrorFile { get { return errfile; } set { errfile = value; } }
        /// <summary>
        /// Sum of every RPS error counter, including out-of-period lines and lines removed by the
        /// stay-number coherence pass.
        /// </summary>
        public int NB_RPS_ERRFORMAT { get { return _nbRpsErr; } }
        public int NB_RPS_HORSPERIODE { get { return _nbRpsHP; } }

        #endregion

        #region Control Préliminaires

        /// <summary>
        /// Method names resolved at runtime by ProcessControl_RPS. Each one must be a public
        /// instance method taking (string, TypeControle) and returning bool. Renaming a method
        /// without updating this array fails only at runtime. Order matters because checking stops
        /// at the first failure, so the length check guards the substring-based checks after it.
        /// </summary>
        private string[] PrelimFunctionRPS = { "verifLongeur", "verifCarUtil", "verifFormatRPS", "verifFINESS", "verifHorsPeriodeRPS",  "verifNumSejVide"};
        /// <summary>
        /// RPA checks follow the same order as the RPS list, with the RPA format and period checks
        /// and no empty stay-number check.
        /// </summary>
        private string[] PrelimFunctionRPA = { "verifLongeur", "verifCarUtil", "verifFormatRPA", "verifFINESS", "verifHorsPeriodeRPA"};

         /// <summary>
        /// Controles préliminaires Fichier PMSI 
        /// </summary>
        public void ControlePreliminaires_RPS()
        {
            // Resetting the counters keeps a reused instance from adding this run's errors to the
            // previous run's totals.
            nbErrLg = nbErrCarIll = nbErrFormatInconnu = nbErrFINESS = nbErrHP = nbErrNumSej = nbErrNumSejVide = 0;

            List<string> lstNoSejErr = null;
            // The temporary file collection supplies the temp base path. Registering the converted
            // copy with keepFile false lets tf.Delete in the finally block remove it.
            TempFileCollection tf = new TempFileCollection();
            tf.AddFile(tf.BasePath + "~rim.asc.tmp", false);

            if (File.Exists(ResultFile))
                File.Delete(ResultFile);

            //sortie du fichier RPS au format Pivoine après contrôles
            StreamWriter writeOutputFile = new StreamWriter(ResultFile, false, Encoding.Default);
            // Opening ErrorFile creates or truncates it. The rejected records themselves are
            // reported through PivoineManager.
            StreamWriter rejectOutputFile = new StreamWriter(ErrorFile, false, System.Text.Encoding.Default);

            string line = string.Empty;

            try
            {
                Any2ansi formatAnsi = new Any2ansi();
                // A non-OK conversion result aborts the run. The catch block below wraps the
                // exception in a PivoineException.
                if (formatAnsi.any2ansi(FileToProcess, tf.BasePath + "~rim.asc.tmp", true) != RetCode.RESULT_OK)
                {
                    throw new Exception(Message.ERR_ENCOD_ANSI);
                }

                StreamReader readInputFileErr = new StreamReader(tf.BasePath + "~rim.asc.tmp", Encoding.Default);
                // Counts every line read, rejected lines included, and is reported as the record
                // total.
                int i = 0;
                while ((line = readInputFileErr.ReadLine()) != null)
                {
                    i += 1;
                    ProcessControl_RPS(line, writeOutputFile, TypeControle.RPS);
                }
                readInputFileErr.Close();
                // The writer must be closed before ControleCoherenceNumSej reopens ResultFile to
                // read and rewrite it. Closing it again in finally has no further effect.
                writeOutputFile.Close();

                // Contrôle cohérence numéro séjour
                lstNoSejErr = ControleCoherenceNumSej(ResultFile);

                
                // Because checking stops at the first failure, each rejected or removed line
                // increments exactly one counter, so this sum equals the number of lines missing
                // from ResultFile.
                int nbErrTotal = nbErrLg + nbErrCarIll + nbErrFormatInconnu + nbErrFINESS + nbErrHP + nbErrNumSej + nbErrNumSejVide;

                // The last report argument merges removed-duplicate lines and empty-stay-number
                // lines into one figure.
                PivoineManager.RapportPreliminaireRPS(
                    string.Format(Log.CP_RPS_LOG,
					    DateTime.Now.ToString(),
                        i,
                        nbErrTotal,
                        nbErrLg,
                        nbErrCarIll,
                        nbErrFormatInconnu,
                        nbErrFINESS,
                        nbErrHP,
                        nbErrNumSej+nbErrNumSejVide
                        )
                    );

                // Flagged stay numbers are listed only when some lines were removed for
                // incoherence and that count differs from the empty-number count. For example, 3
                // removed and 0 empty prints the list.
                if (nbErrNumSej != 0 && nbErrNumSejVide != nbErrNumSej)
                {
                    PivoineManager.RapportPreliminaireRPS(Log.CP_RPS_LOG_LSTNOSEJ_ERR);
                    foreach (string noSej in lstNoSejErr)
                    {
                        PivoineManager.RapportPreliminaireRPS(string.Format(Log.CP_RPS_LOG_LSTNOSEJ_ERR_NOSEJ, noSej));
                    }
                }

                // The hint pointing to the detailed report is added only when at least one line
                // was rejected.
                if (nbErrTotal > 0)
                {
                    PivoineManager.RapportPreliminaireRPS(Environment.NewLine);
                    PivoineManager.RapportPreliminaireRPS(Log.RPRPS_CONSULT_RAPPORT);
                }

                _nbRpsErr = nbErrTotal;
                _nbRpsHP = nbErrHP;
            }
            catch (Exception ex)
            {
                // Any failure, including the ANSI conversion error, is rethrown with a context
                // label and the original exception as inner.
                throw new PivoineException(ex.Message, ex, "Contrôles préliminaires RPS");
            }
            finally
            {
                // Runs on success and on error, so the temporary copy is removed and both writers
                // are closed either way.
                tf.Delete();
                if (writeOutputFile != null) writeOutputFile.Close();
                rejectOutputFile.Close();
            }

            return;

        }

        /// <summary>
        /// Controles préliminaires Fichier RPA
        /// </summary>
        public void ControlePreliminaires_RPA()
        {
            // Only the counters used by the RPA checks are reset, so the two stay-number counters
            // keep their previous values.
            nbErrLg = nbErrCarIll = nbErrFormatInconnu = nbErrFINESS = nbErrHP = 0;

            TempFileCollection tf = new TempFileCollection();
            tf.AddFile(tf.BasePath + "~rim.asc.tmp", false);

            if (File.Exists(ResultFile))
                File.Delete(ResultFile);

            //sortie du fichier RPA au format Pivoine après contrôles
            StreamWriter writeOutputFile = new StreamWriter(ResultFile, false, Encoding.Default);
            StreamWriter rejectOutputFile = new StreamWriter(ErrorFile, false, System.Text.Encoding.Default);
            string line = string.Empty;

            try
            {
                Any2ansi formatAnsi = new Any2ansi();
                // Same conversion step as the RPS path, and a failure here aborts the run in the
                // same way.
                if (formatAnsi.any2ansi(FileToProcess, tf.BasePath + "~rim.asc.tmp", true) != RetCode.RESULT_OK)
                {
                    throw new Exception(Message.ERR_ENCOD_ANSI);
                }

                StreamReader readInputFileErr = new StreamReader(tf.BasePath + "~rim.asc.tmp", Encoding.Default);

                // Counts every line read, accepted or not, for the summary.
                int i = 0;
                while ((line = readInputFileErr.ReadLine()) != null)
                {
                    i += 1;
                    ProcessControl_RPA(line, writeOutputFile, TypeControle.RPA);
                }

                readInputFileErr.Close();

                // Equals the number of lines left out of ResultFile, since each rejected line
                // stops at its first failing check.
                int nbErrTotal = nbErrLg + nbErrCarIll + nbErrFormatInconnu + nbErrFINESS + nbErrHP;
                
                PivoineManager.RapportPreliminaireRPA(
                     string.Format(Log.CP_RPA_LOG,
                        DateTime.Now.ToString(),
                        i,
                        nbErrTotal,
                        nbErrLg,
                        nbErrCarIll,
                        nbErrFormatInconnu,
                        nbErrFINESS,
                        nbErrHP));

                 // Only added when at least one line was rejected.
                 if (nbErrTotal > 0)
                 {
                     PivoineManager.RapportPreliminaireRPA(Log.RPRPA_CONSULT_RAPPORT);
                 }


            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Contrôles préliminaires RPA");
            }
            finally
            {
                // Deletes the temporary copy and closes both writers, whether the run succeeded or
                // failed.
                tf.Delete();
                writeOutputFile.Close();
                rejectOutputFile.Close();
            }


            return;

        }

        /// <summary>
        /// Verification de la longueur de chaque enregistrement.
        /// La longueur doit être :
        /// TailleFixe + nombre de diagnostics * 8
        /// </summary>
        public bool verifLongeur(string String2Control, TypeControle type)
        {
            int NbDiag = 0;
            bool result = true;

            try
            {
                // The diagnosis count is read from PosNbDiag over TailleNbDiag characters. For
                // example, with TailleFixe 150 and a count field of "03", the line must be exactly
                // 174 characters long.
                NbDiag = Convert.ToInt32(String2Control.Substring(PosNbDiag, TailleNbDiag));
                result = String2Control.Length.Equals(TailleFixe + NbDiag * 8);
            }
            catch
            {
                // A line too short to hold the count field, or a non-numeric count, is treated as
                // a length error rather than thrown.
                result = false;
            }

            if (!result)
            {
                nbErrLg++;
                // The type argument only chooses which PivoineManager list receives the message.
                if (type == TypeControle.RPA)
                    PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_LONGUEUR, String2Control) + Environment.NewLine);
                else
                    PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_LONGUEUR, String2Control) + Environment.NewLine);
            }

            return result;
        }

        /// <summary>
        /// Vérification des caractères utilisés dans le RPS.
        /// Seuls les caractères alphanumériques et les -,+ et espace sont autorisés.
        /// C'est le fonctionnement attendu par la DIM hormis pour le cas des majuscules
        /// accentuées.
        /// </summary>
        /// <returns>false si erreur detectée</returns>
        public bool verifCarUtil(string String2Control, TypeControle type)
        {
            // Matches the first character that is not an ASCII digit, an ASCII letter, plus, space
            // or hyphen. The hyphen is literal because it is last in the class, so accented
            // letters are rejected.
            Regex reg = new Regex(@"[^0-9a-zA-Z+ -]");
            Match m = reg.Match(String2Control);

            if (m.Success)
            {
                nbErrCarIll++;
                if (type == TypeControle.RPA)
                    PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_CARACTERE, "POSITION " + (m.Captures[0].Index + 1) + ": " + String2Control) + Environment.NewLine);
                else
                    PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_CARACTERE, "POSITION " + (m.Captures[0].Index + 1) + ": " + String2Control) + Environment.NewLine);
            }
            
            // Returns true only when the whole line contains no illegal character.
            return !m.Success;
        }


        /// <summary>
        /// Verification du type du RPS :
        /// OFS_FORMAT (INDE en base 1) = P05 pour RPS
        /// </summary>
        public bool verifFormatRPS(string String2Control, TypeControle type)
        {

            // Case-insensitive comparison of three characters from index 18. It runs after
            // verifLongeur, so only lines whose length has already been accepted reach it.
            bool result = (string.Compare(String2Control, OFS_FORMAT, "P05", 0, LG_FORMAT, true) == 0);
            if (!result)
            {
                nbErrFormatInconnu++;
                // Always logged to the RPS list, whatever the type argument says.
                PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_FORMAT_INCONNU, String2Control) + Environment.NewLine);
            }

            return result;
        }
        /// <summary>
        /// Verification du type du RPA :
        /// OFS_FORMAT (INDE en base 1) = P07 pour RPA
        /// </summary>
        public bool verifFormatRPA(string String2Control, TypeControle type)
        {

            // Same comparison as verifFormatRPS, but against "P07", and always logged to the RPA
            // list.
            bool result = (string.Compare(String2Control, OFS_FORMAT, "P07", 0, LG_FORMAT, true) == 0);
            if (!result)
            {
                nbErrFormatInconnu++;
                PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_FORMAT_INCONNU, String2Control) + Environment.NewLine);
            }

            return result;
        }


        /// <summary>
        /// Verification du FINESS :
        /// 2 cas
        ///		publique :	 récupère dans le RPS 9 premiers carac et compare au FINESS de chargt
        ///		privé :		 récupère dans le RPS les 9 caractères qui font suite aux 9 premiers
        ///					 et compare au FINESS de chargment
        /// </summary>
        public bool verifFINESS(string String2Control, TypeControle type)
        {
            int FINESS_OFFSET;
            // Only the exact value "1" selects the public layout. Any other value, null included,
            // reads the FINESS at offset 9.
            if (Statut == "1") 	//Etabt public
            {
                FINESS_OFFSET = 0;
            }
            else	//Etabt privé
            {
                FINESS_OFFSET = 9;
            }
            // Case-sensitive comparison of nine characters. With a Statut of "2", indices 9 to 17
            // of the line are compared with the FINESS property.
            bool result = string.Compare(String2Control, FINESS_OFFSET, FINESS, 0, 9) == 0;
            if (!result)
            {
                nbErrFINESS++;
                if (type == TypeControle.RPA)
                    PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_FINESS_INCOHERENT, String2Control) + Environment.NewLine);
                else
                    PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_FINESS_INCOHERENT, String2Control) + Environment.NewLine);

            }
            return result;
        }

        /// <summary>
        /// Contrôle la valeur de la date de sortie du RPS par rapport à l'année et au trimestre du rapport calculé par l'utilisateur.
        /// Une valeur hors période_ne bloque pas le chargement des RPS (pas d'erreur bloquante)
        /// </summary>
        /// <param name="String2Control">chaine de caractère à controler</param>
        /// <param name="type">type de contrôle : RPA RPS</param>
        /// <returns>true si ok</returns>
        public bool verifHorsPeriodeRPS(string String2Control, TypeControle type)
        {
            bool result = false;
            string sdeb = "0101";
            string[] strFin = { "0331", "0630", "0930", "1231" };
            long dateDeb;
            int trim;
            long dateFin;
            long RPSdtSortie;

            dateDeb = 0;
            dateFin = 0;

            try
            {
                // "0" means the whole year, so the end date is 31 December. The start date is
                // always 1 January, which makes quarter 3 cover Annee+"0101" to Annee+"0930".
                if (Trimestre == "0")
                    trim = 4; //Annuel
                else
                    trim = Convert.ToInt32(Trimestre);

                dateDeb = Convert.ToInt64(Annee + sdeb);
                // A Trimestre outside 0 to 4, or one that is not numeric, throws here, and the
                // catch block counts the line as out of period.
                dateFin = Convert.ToInt64(Annee + strFin[trim - 1]);

                //Récupération de la date de sortie du RPS
                RPSdtSortie = Convert.ToInt64(String2Control.Substring(120, 4).Trim() + String2Control.Substring(118, 2).Trim() + String2Control.Substring(116, 2).Trim());

                // The exit date is rebuilt as yyyyMMdd from indices 120-123, 118-119 and 116-117,
                // so numeric order matches date order. A blank day field shortens the number to
                // six digits, which falls below dateDeb and is rejected.
                result = RPSdtSortie >= dateDeb && RPSdtSortie <= dateFin;

                // An out-of-period date returns false, so the line stops here and is not written
                // to ResultFile.
                if (!result)
                {
                    nbErrHP++;
                    PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_RPS_HORS_PERIODE, String2Control) + Environment.NewLine);
                }

                return result;

            }
            catch
            {
                // Any parsing or substring failure is counted and logged exactly like an
                // out-of-period date.
                nbErrHP++;
                PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_RPS_HORS_PERIODE, String2Control) + Environment.NewLine);
                return false;
            }

        }
        /// <summary>
        /// RPA variant of the period check: the date is read as year at 71-74, month at 69-70 and
        /// day at 67-68, with the same bounds and failure handling as verifHorsPeriodeRPS.
        /// </summary>
        public bool verifHorsPeriodeRPA(string String2Control, TypeControle type)
        {
            bool result = false;
            string sdeb = "0101";
            string[] strFin = { "0331", "0630", "0930", "1231" };
            long dateDeb;
            int trim;
            long dateFin;
            long dateActe;

            dateDeb = 0;
            dateFin = 0;

            try
            {
                if (Trimestre == "0")
                    trim = 4; //Annuel
                else
                    trim = Convert.ToInt32(Trimestre);

                dateDeb = Convert.ToInt64(Annee + sdeb);
                dateFin = Convert.ToInt64(Annee + strFin[trim - 1]);

                //Récupération de la date de l'enregistrement
                dateActe = Convert.ToInt64(String2Control.Substring(71, 4).Trim() + String2Control.Substring(69, 2).Trim() + String2Control.Substring(67, 2).Trim());

                // Inclusive bounds, so both the first and the last day of the period are accepted.
                result = dateActe >= dateDeb && dateActe <= dateFin;

                if (!result)
                {
                    nbErrHP++;
                    PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_RPA_HORS_PERIODE, String2Control));
                }

                return result;

            }
            catch
            {
                nbErrHP++;
                PivoineManager.ListeErreurEnregistPreRPA(string.Format(Log.LOG_RPA_HORS_PERIODE, String2Control));
                return false;
            }

        }

        /// <summary>
        /// Contrôle de la valeur du champ numéro séjour qui se trouve entre la position 58 et 77 du RPS
        /// </summary>
        /// <param name="String2Control">RPS à verifier</param>
        /// <param name="type">type de contrôle : RPA RPS</param>
        /// <returns>true si ok</returns>
        public bool verifNumSejVide(string String2Control, TypeControle type)
        {
            try
            {
                // The stay number occupies indices 57 to 76. A field of only spaces fails the
                // check, and a line shorter than 77 characters fails through the catch block.
                bool result = !(string.Compare(String2Control.Substring(57, 20).Trim(), string.Empty) == 0);

                if (!result)
                {
                    nbErrNumSejVide++;
                    PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_DONNEES_AMBIGUES, String2Control) + Environment.NewLine);
                }

                return result;
            }
            catch
            {
                nbErrNumSejVide++;
                PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_DONNEES_AMBIGUES, String2Control) + Environment.NewLine);
                return false;
            }

        }

        #endregion

        #region Process RPS RPA
        /// <summary>
        /// Runs on ResultFile after the first pass. Flagged stay numbers must be collected over the
        /// whole file before any line is removed.
        /// </summary>
        private List<string> ControleCoherenceNumSej(string fichierRPS)
        {
            try
            {
                List<string> lstNoSejErr = DeterminationNoSejErreur(fichierRPS);
                SuppressionRPSErreur(fichierRPS, lstNoSejErr);

                return lstNoSejErr;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "ControleCoherenceNumSej");
            }

        }

        /// <summary>
        /// Maps each trimmed stay number to the key of its first line. A later line with the same
        /// number but a different key flags that number once. For example, keys k1, k1 and k2 under
        /// the same number flag it, and all three lines are removed later.
        /// </summary>
        private List<string> DeterminationNoSejErreur(string fichierRPS)
        {
            string line = string.Empty;
            List<string> lstNoSejErr = null;
            StreamReader reader = null;
            Hashtable htRpsReference = null;
                
            try
            {
                htRpsReference = new Hashtable();
                lstNoSejErr = new List<string>();
                reader = new StreamReader(fichierRPS, System.Text.Encoding.Default);

                while ((line = reader.ReadLine()) != null)
                {
                    string noSejourRPS = line.Substring(57, 20).Trim();

                    if (!htRpsReference.ContainsKey(noSejourRPS))
                    {
                        htRpsReference.Add(noSejourRPS, RenvoiCleUniqueRPS(line));
                    }
                    else
                    {
                        // Lines whose key equals the stored one are accepted repeats and flag
                        // nothing.
                        if (htRpsReference[noSejourRPS].ToString() != RenvoiCleUniqueRPS(line))
                        {
                            if (!lstNoSejErr.Contains(noSejourRPS))
                            {
                                lstNoSejErr.Add(noSejourRPS);
                            }
                        }
                    }
                }
                return lstNoSejErr;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "DeterminationNoSejErreur");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Rewrites the file through a temporary copy, dropping every line whose stay number is
        /// flagged. nbErrNumSej therefore counts lines, not stay numbers.
        /// </summary>
        private void SuppressionRPSErreur(string fichierRPS, List<string> lstNoSejErr)
        {
            // The temporary copy sits next to the RPS file and overwrites it once all lines have
            // been read.
            string fichierTemporaire = fichierRPS + ".tmp.txt";
            string line = string.Empty;
            StreamReader reader = null;
            StreamWriter writer = null;

            try
            {
                reader = new StreamReader(fichierRPS, System.Text.Encoding.Default);
                writer = new StreamWriter(fichierTemporaire, false, System.Text.Encoding.Default);

                while ((line = reader.ReadLine()) != null)
                {
                    string noSejourRPS = line.Substring(57, 20).Trim();

                    if (lstNoSejErr.Contains(noSejourRPS))
                    {
                        // Each removed line is logged in full so it can be traced in the detailed
                        // report.
                        nbErrNumSej++;
                        PivoineManager.RapportListeErreurEnregistPreRPS(string.Format(Log.LOG_DONNEES_AMBIGUES, line) + Environment.NewLine);
                    }
                    else
                    {
                        writer.WriteLine(line);
                    }

                }
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "SuppressionRPSErreur");
            }
            finally 
            {
                if (reader != null)
                {
                    reader.Close();
                }

                if (writer != null)
                {
                    writer.Close();
                }

                //Mettre à jour fichier source, au cas ou il y aurait des RPS à supprimer 
                System.IO.File.Copy(fichierTemporaire, fichierRPS, true);

                // Removes the temporary copy once its content has been copied back over the RPS
                // file.
                if (File.Exists(fichierTemporaire))
                {
                    File.Delete(fichierTemporaire);
                }

            }
        }

        /// <summary>
        /// The key is 29 characters from index 21 plus 28 characters from index 57, which covers
        /// the stay-number field and the 8 characters after it. A line shorter than 85 characters
        /// throws here.
        /// </summary>
        private string RenvoiCleUniqueRPS(string RPS)
        {
            return RPS.Substring(21, 29) + RPS.Substring(57, 28);
        }

        /// <summary>
        /// Process the Control.
        /// </summary>
        /// <param name="String2Control">The line to be treated.</param>
        private void ProcessControl_RPA(string String2Control, StreamWriter swOut, TypeControle type)
        {
            //Call each control function by using reflexion.
            Type t = this.GetType();
            int i = 0;
            //Returns false in the case where one control function returns false.
            //So processControl doesn't call other control function.
            bool result = true;
            try
            {
                // Stops at the first check that returns false, so at most one error counter is
                // incremented per line.
                for (; result && (i < PrelimFunctionRPA.Length); i++)
                {
                    // InvokeMember finds the public instance method by name on this object and
                    // passes the line and the type. Its bool result decides whether checking
                    // continues.
                    result = Convert.ToBoolean( t.InvokeMember(PrelimFunctionRPA[i], System.Reflection.BindingFlags.InvokeMethod, null, this, new object[] {String2Control, type} ));
                }
                if (result) 
                {
                    // Only lines that pass every check are written to the output.
                    swOut.WriteLine(String2Control);
                }
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "ProcessControlRPA");
            }

        }

        /// <summary>
        /// Process the Control.
        /// </summary>
        /// <param name="String2Control">The line to be treated.</param>
        private void ProcessControl_RPS(string String2Control, StreamWriter swOut, TypeControle type)
        {
            //Call each control function by using reflexion.
            Type t = this.GetType(); 
            int i = 0;
            //Returns false in the case where one control function returns false.
            //So processControl doesn't call other control function.
            bool result = true;
            try
            {
                for (; result && (i < PrelimFunctionRPS.Length); i++)
                {
                    // Same dispatch as the RPA path, using the RPS list of method names.
                    result = Convert.ToBoolean( t.InvokeMember(PrelimFunctionRPS[i], System.Reflection.BindingFlags.InvokeMethod, null, this, new object[] {String2Control, type} ));
                }
                if (result)
                {
                    swOut.WriteLine(String2Control);
                }
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "ProcessControlRPS");
            }
        }

        #endregion

        #region Enumération
        /// <summary>
        /// Passed to each check to choose between the RPA and RPS error lists in PivoineManager.
        /// </summary>
        public enum TypeControle
        {
            RPA,
            RPS
        }
        #endregion

    }
}
