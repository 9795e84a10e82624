/*
 * Turns two input text files into one fixed-width result file and an error summary, using database
 * work tables as the meeting point. Importer_HOSP_PMSI and then Importer_ANO_HOSP check each input
 * line, write the accepted lines to temporary files and bulk-load those files into tables.
 * Supprimer_Doublons and Creer_ANO_PMSI then reshape those tables through queries, reporting the
 * rows they list. ExporterANO joins the results into the output file and fills the dsAno dataset.
 * NettoyerBase drops the work tables. CreerANO is the only public entry point: it runs these steps
 * in that fixed order over the shared GestionBase, using paths and codes that the caller must
 * first set through the properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Configuration;
using System.Data;
using QUATEVIA.API.PP.COMMUN.MAGIC;

using Quatevia.PIVOINE.Domaine;
using Quatevia.Pivoine.DAL;
using Quatevia.PIVOINE.COMMON;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>
    /// Keeps its settings in string fields that are set through public properties before CreerANO
    /// runs. Every database step goes through the one GestionBase instance, so tables created by
    /// one step are read by the next steps.
    /// </summary>
    public class ChainagePsy
    {
        /// <summary>
        /// Shared by every step: a table or index created here by one method is queried by a later
        /// one, so the steps depend on running on this same instance.
        /// </summary>
        private Quatevia.Pivoine.DAL.GestionBase _base = new Quatevia.Pivoine.DAL.GestionBase();
        private string _ficanohosp;
        private string _fichosppmsi;
        private string _cnxstr;
        private string _logfile;
        private string _outputdir;
        private string _refdir;
        private string _resultFile;
        private string _reptrav;
        private string _ficTra;
        private string _finessej;
        private string _finessgeo;
        /// <summary>
        /// Stays null until ExporterANO gets past its table and query setup; each export replaces
        /// it with a new dataset.
        /// </summary>
        private dsAno _dsAno;

        /// <summary>
        /// Returns null if CreerANO has not been run yet or failed before ExporterANO built the
        /// dataset.
        /// </summary>
        public dsAno AnoLog
        {
            get { return _dsAno; }
        }

        /// <summary>
        /// Prefix of the Ano.xml path: ExporterANO appends the REP_FICHIERS app setting and the
        /// file name to it directly, with no separator added.
        /// </summary>
        public string chaineRepTrav
        {
            get
            {
                return _reptrav;
            }
            set
            {
                _reptrav = value;
            }
        }

        /// <summary>
        /// Written at the start of every output line, padded right to 9 characters; PadRight never
        /// truncates, so a longer value widens every line.
        /// </summary>
        public string chaineFINESS_EJ
        {
            get
            {
                return _finessej;
            }
            set
            {
                _finessej = value;
            }
        }

        /// <summary>
        /// Written as the second field of every output line, padded right to 9 characters in the
        /// same way as chaineFINESS_EJ.
        /// </summary>
        public string chaineFINESS_GEO
        {
            get
            {
                return _finessgeo;
            }
            set
            {
                _finessgeo = value;
            }
        }

        public string chaineReferenceDir
        {
            get
            {
                return _refdir;
            }
            set
            {
                _refdir = value;
            }
        }

        public string chaineLogFile
        {
            get
            {
                return _logfile;
            }
            set
            {
                _logfile = value;
            }
        }

        public string chaineOutputDir
        {
            get
            {
                return _outputdir;
            }
            set
            {
                _outputdir = value;
            }
        }

        /// <summary>
        /// Importer_ANO_HOSP checks that this path exists before it reads anything, but only after
        /// the HOSP-PMSI import has already loaded its table.
        /// </summary>
        public string AnoHosp_File
        {
            get
            {
                return _ficanohosp;
            }
            set
            {
                _ficanohosp = value;
            }
        }

        /// <summary>
        /// Checked for existence by Importer_HOSP_PMSI, the first import step, before any temporary
        /// file is written.
        /// </summary>
        public string chaineHospPMSI_File
        {
            get
            {
                return _fichosppmsi;
            }
            set
            {
                _fichosppmsi = value;
            }
        }

        public string accesBD
        {
            get
            {
                return _cnxstr;
            }
            set
            {
                _cnxstr = value;
            }
        }

        /// <summary>
        /// ExporterANO deletes and rewrites this file, then publishes the same path to
        /// Moteur.FichierAno once the export has succeeded.
        /// </summary>
        public string chaineResultFile
        {
            get
            {
                return _resultFile;
            }
            set
            {
                _resultFile = value;
            }
        }

        public string chaineFicTra
        {
            get
            {
                return _ficTra;
            }
            set
            {
                _ficTra = value;
            }
        }

        /// <summary>
        /// A line passes only if it is exactly 163 or 186 characters long and characters 8 to 15
        /// equal MagicSign_8 of everything from index 16 on. The &amp;&amp; evaluates the length
        /// test first, so both Substring calls stay in range.
        /// </summary>
        private Boolean VerifCRC(string buf)
        {
            return ((buf.Length == 163 || buf.Length == 186) && QUATEVIA.API.PP.COMMUN.MAGIC.MagicSign.MagicSign_8(buf.Substring(16)) == buf.Substring(8, 8));
        }

        /// <summary>
        /// Used by Importer_ANO_HOSP on every non-empty line; for now it adds nothing beyond the
        /// signature and length test.
        /// </summary>
        private Boolean VerifAnoHosp(string anohosp)
        {
            return VerifCRC(anohosp);
        }

        // fonction d'import de l'ANO-HOSP
        private void Importer_ANO_HOSP()
        {
            string fichieranohosp;
            // Counters for the report: irempl counts empty lines, isup lines rejected by the
            // signature test, ip lines that passed it, and ilus every line read.
            int irempl;
            int isup;
            int ip;
            int ilus;
            string temp;
            StreamReader streamFichierANO = null;
            StreamWriter streamFichierSansCle = null;
            StreamReader streamFichierSansCleAvecIdDansBase = null;

            // Checked outside the try, so a missing file surfaces as FileNotFoundException rather
            // than being wrapped in PivoineException here.
            if (!(System.IO.File.Exists(this.AnoHosp_File)))
            {
                throw new System.IO.FileNotFoundException("Fichier ANO-HOSP introuvable", this.AnoHosp_File);
            }

            try
            {
                temp = System.IO.Path.GetTempPath();
                // Writes the heading for this part of the report before any line is read, so the
                // heading appears even if reading fails.
                PivoineManager.RapportChainageSejour(Log.RCS_P2_RAPPORT_CHAINAGE_SEJOUR);
                fichieranohosp = @temp + @"\anohosp.ok.txt";
                // The temporary file keeps the same name on every run; File.Delete does nothing if
                // the file is not there.
                File.Delete(fichieranohosp);

                string lignefichier = String.Empty;

                ilus = 0;
                ip = 0;
                isup = 0;
                irempl = 0;

                try
                {
                    // Both streams use the system ANSI code page, so the bytes of accepted lines
                    // are written back out unchanged.
                    streamFichierSansCle = new StreamWriter(fichieranohosp, false, System.Text.Encoding.Default);
                    streamFichierANO = new StreamReader(this.AnoHosp_File, System.Text.Encoding.Default);
                    while ((lignefichier = streamFichierANO.ReadLine()) != null)
                    {
                        ilus += 1;
                        // Empty lines are only counted in irempl and do not count as errors.
                        if (lignefichier.Length == 0)
                        {
                            irempl += 1;
                        }
                        else
                        {
                            // A line that fails the length or signature test is counted and
                            // reported, and reading goes on with the next line.
                            if (VerifAnoHosp(lignefichier))
                            {
                                ip += 1;
                                // Unlike a signature failure, a failed key check aborts the whole
                                // import; the outer catch wraps it in PivoineException.
                                if (!Verif_cleHashMAGIC(lignefichier))
                                {
                                    throw new Exception("Verif_cleHashMAGIC" + Environment.NewLine +
                                        "Vérification de la clé anonyme erronée, veuillez vous référer au chapitre \"Problèmes connus\" du manuel d'utilisation");
                                }
                                // Widens 163-character lines to 186 characters so that every line
                                // written to the temporary file has one layout.
                                if (lignefichier.Length == 163)
                                {
                                    lignefichier = TraitPrelANOHFMT5(lignefichier);
                                }
                                // Lines with this prefix pass the checks and count in ip, but they
                                // are not written to the temporary file.
                                if (!(lignefichier.StartsWith("68F69999_")))
                                {
                                    // Removes the 16-character header that holds the signature, so
                                    // a 186-character line becomes 170 characters, the total width
                                    // of the five Format fields below.
                                    lignefichier = lignefichier.Remove(0, 16);
                                    streamFichierSansCle.WriteLine(lignefichier);
                                }
                            }
                            else
                            {
                                isup += 1;
                                PivoineManager.ErreurAnoHospChainageSejour(lignefichier);
                            }
                        }
                    }

                    // The three counts are filled into the report template in this order: lines
                    // read, lines accepted, lines rejected.
                    PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P2_NB_RAPPORT_CHAINAGE_SEJOUR, ilus, ip, isup));
                    if (isup > 0)
                    {
                        PivoineManager.RapportChainageSejour(Log.RCS_P2_NBKO_RAPPORT_CHAINE_SEJOUR);
                    }
                    PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P2_NB_LIGNE_IGNORE_RAPPORT_CHAINE_SEJOUR, irempl));
                    PivoineManager.RapportChainageSejour(Log.FIN_RAPPORT);
                }
                finally
                {
                    // Both streams are closed here, before the temporary file is opened again for
                    // loading, so the writer has been flushed by then.
                    if (streamFichierSansCle != null)
                    {
                        streamFichierSansCle.Close();
                    }
                    if (streamFichierANO != null)
                    {
                        streamFichierANO.Close();
                    }
                }

                // Zero here means no line passed the signature test; the import stops before any
                // table is created.
                if (ip == 0)
                {
                    throw new Exception("Importer_ANO_HOSP" + Environment.NewLine +
                        "Le fichier ANO-HOSP ne contient aucun enregistrement correct");
                }

                // The table is created before each load; a false return aborts the import.
                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_ANO_HOSP))
                {
                    throw new Exception("Problème création table ANO-HOSP");
                }

                streamFichierSansCleAvecIdDansBase = new StreamReader(temp + @"\anohosp.ok.txt");
                List<Quatevia.Pivoine.DAL.Format> lst = new List<Quatevia.Pivoine.DAL.Format>();
                // Field widths 3 + 4 + 17 + 20 + 126 = 170, matching a 186-character line once its
                // 16-character header is removed.
                lst.Add(new Quatevia.Pivoine.DAL.Format("FORMATVH", 3, DbType.String, true));
                lst.Add(new Quatevia.Pivoine.DAL.Format("CODESTRET", 4, DbType.String));
                lst.Add(new Quatevia.Pivoine.DAL.Format("IDANO", 17, DbType.String, true));
                lst.Add(new Quatevia.Pivoine.DAL.Format("IDADMIN", 20, DbType.String, true));
                lst.Add(new Quatevia.Pivoine.DAL.Format("VAR_STC", 126, DbType.String));
                // Each line of the temporary file is split by the widths in lst and inserted with
                // INSERTION_ANO_HOSP; a false return aborts the import.
                if (!_base.InsertionParFichierParFormat(Requete.INSERTION_ANO_HOSP,
                    streamFichierSansCleAvecIdDansBase, lst))
                {
                    throw new Exception("Problème d'insertion du fichier ano hosp");
                }
                // Closed before the delete query runs; the finally block closes it again if the
                // insertion throws, and a second Close on a StreamReader has no further effect.
                streamFichierSansCleAvecIdDansBase.Close();
                if (!_base.Delete(Requete.DELETE_ANO_HOSP))
                {
                    throw new Exception("Problème delete ano-hosp");
                }
            }
            catch (Exception ex)
            {
                // Any failure after the existence check, including one raised by the checks above,
                // reaches the caller as a PivoineException tagged with this method name.
                throw new PivoineException(ex.Message, ex, "Importer_ANO_HOSP");
            }
            finally
            {
                if (streamFichierSansCleAvecIdDansBase != null)
                {
                    streamFichierSansCleAvecIdDansBase.Close();
                }
            }
        }

        //Traitement de vérif pour l'ANONYME
        private Boolean Verif_cleHashMAGIC(string Ano_Hosp)
        {
            // Only a line whose three characters at index 16 are "222" has its 17 characters from
            // index 20 compared with the fixed value; a line with any other value there passes.
            // Importer_ANO_HOSP calls it before the 163-character widening, so the offsets apply
            // to the line as read.
            string ft;
            string nri;

            try
            {
                ft = Ano_Hosp.Substring(16, 3);

                if (ft == "222")
                {
                    nri = Ano_Hosp.Substring(20, 17);
                    if (nri != "TPWB9RGYNYAZGYYQC")
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Verif_cleHashMAGIC");
            }
        }

        //Traitement des ANONYMES
        //string ano_hosp contenant le fichier en question
        //formatanoh contenant le format
        //return
        // string ano_hosp : contenant le fichier transformé
        private string TraitPrelANOHFMT5(string ANO_HOSP)
        {
            //TYPAS
            int ITYPAS = 16;
            //MODTS
            int IMODTS = 79;
            //FILLER
            int IFILLER = 18;

            // Worked widths: 163 characters, plus "006" inserted at index 16, plus two spaces at
            // index 79 of the widened string, plus 18 trailing spaces, gives 166, then 168, then
            // 186, the second length VerifCRC accepts.
            try
            {
                //on complete TYPAS
                ANO_HOSP = ANO_HOSP.Substring(0, ITYPAS) + "006" + ANO_HOSP.Substring(ITYPAS);

                //on complete MODTS
                ANO_HOSP = ANO_HOSP.Substring(0, IMODTS) + "".PadLeft(2) + ANO_HOSP.Substring(IMODTS);

                //on complete FILLER
                ANO_HOSP += "".PadLeft(IFILLER);

                return ANO_HOSP;
            }
            catch
            {
                // If an exception is thrown, returns 186 spaces. Such a line does not start with
                // the skipped prefix, so after its header is removed it is written as a blank
                // 170-character record.
                return "".PadLeft(186);
            }
        }

        private void Importer_HOSP_PMSI()
        {
            string fichierhosppmsi;
            int isup;
            int ip;
            // Counters for the report: ini counts empty lines, ip accepted lines, isup rejected
            // lines, ilus every line read.
            int ini;
            int ilus;
            string temp;

            // Checked outside the try, so a missing file reaches CreerANO as
            // FileNotFoundException, which that method then wraps.
            if (!(System.IO.File.Exists(this.chaineHospPMSI_File)))
            {
                throw new System.IO.FileNotFoundException("Fichier HOSP-PMSI introuvable", chaineHospPMSI_File);
            }

            try
            {
                temp = System.IO.Path.GetTempPath();

                PivoineManager.RapportChainageSejour(Log.RCS_P1_RAPPORT_CHAINAGE_SEJOUR);

                //Preparation du nouveau fichier dans le Repertoire, suppression doublon
                fichierhosppmsi = System.IO.Path.GetTempPath() + @"\hosp_pmsi.ok.txt";
                File.Delete(fichierhosppmsi);
                // These two streams are opened without a using or finally; they are closed only by
                // the explicit Close calls after the reading loop.
                StreamWriter fichierSortieHospPMSI = new StreamWriter(fichierhosppmsi, false, System.Text.Encoding.Default);

                StreamReader fichierHospPMSI = new StreamReader(this.chaineHospPMSI_File, System.Text.Encoding.Default);

                string lignefichier = String.Empty;

                ini = 0;
                ip = 0;
                isup = 0;
                ilus = 0;

                while ((lignefichier = fichierHospPMSI.ReadLine()) != null)
                {
                    ilus += 1;
                    if (lignefichier.Length == 0)
                    {
                        ini += 1;
                    }
                    else
                    {
                        // Accepts lines of 21 to 40 characters. Each is padded right to 40 and
                        // upper-cased to fit the two 20-character fields loaded below. Example: a
                        // 25-character line is written with 15 trailing spaces.
                        if (lignefichier.Length > 20 && lignefichier.Length < 41)
                        {
                            ip += 1;
                            fichierSortieHospPMSI.WriteLine(lignefichier.PadRight(40).ToUpper());
                        }
                        else
                        {
                            // A line of 20 characters or fewer, or of more than 40, is counted and
                            // reported, and reading continues.
                            isup += 1;
                            PivoineManager.ErreurHospPmsiChainageSejour(lignefichier);
                        }
                    }
                }
                // Counts are filled into the report template in the order read, accepted,
                // rejected, then the count of empty lines is reported separately.
                PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P1_NB_RAPPORT_CHAINAGE_SEJOUR, ilus, ip, isup));
                if (isup > 0)
                {
                    PivoineManager.RapportChainageSejour(Log.RCS_P1_NBKO_RAPPORT_CHAINE_SEJOUR);
                }
                PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P1_NB_LIGNE_IGNORE_RAPPORT_CHAINE_SEJOUR, ini));
                PivoineManager.RapportChainageSejour(Log.FIN_RAPPORT);

                // Closing the writer flushes the temporary file before it is reopened for the bulk
                // load.
                fichierSortieHospPMSI.Close();
                fichierHospPMSI.Close();

                // Stops the run when no line had an accepted length, before the table is created.
                if (ip == 0)
                {
                    throw new Exception("Importer_HOSP_PMSI" + Environment.NewLine +
                        "Le fichier HOSP-PMSI ne contient aucun enregistrement correct");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_HOSP_PMSI))
                {
                    throw new Exception("Problème création table hosp-pmsi");
                }

                StreamReader fichierHospPMSIaMAJ = new StreamReader(temp + @"\hosp_pmsi.ok.txt");
                List<Quatevia.Pivoine.DAL.Format> lst = new List<Quatevia.Pivoine.DAL.Format>();
                // Each 40-character line splits into NOSEJ (characters 0 to 19) and IDADMIN
                // (characters 20 to 39).
                lst.Add(new Quatevia.Pivoine.DAL.Format("NOSEJ", 20, DbType.String, true));
                lst.Add(new Quatevia.Pivoine.DAL.Format("IDADMIN", 20, DbType.String, true));
                if (!_base.InsertionParFichierParFormat(Requete.INSERT_HOSP_PMSI,
                    fichierHospPMSIaMAJ, lst))
                {
                    fichierHospPMSIaMAJ.Close();
                    throw new Exception("Problème insertion hosp-pmsi");
                }
                fichierHospPMSIaMAJ.Close();

                // The two updates and the delete run in this order after the load; each false
                // return aborts the import through the catch below.
                if (!_base.Update(Requete.UPDATE_HOSP_PMSI_TRIMIDADMIN))
                {
                    throw new Exception("Problème update hosp-pmsi trim idadmin");
                }
                if (!_base.Update(Requete.UPDATE_HOSP_PMSI_TRIMNOSEJ))
                {
                    throw new Exception("Problème update hosp-pmsi trim nosej");
                }
                if (!_base.Delete(Requete.DELETE_HOSP_PMSI_NOSEJ))
                {
                    throw new Exception("Problème delete hosp-pmsi nosej");
                }
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Importer_HOSP_PMSI");
            }
        }

        /// <summary>
        /// Parses the text with the current culture and returns the month padded to two digits
        /// followed by the year padded to four, six characters in all. Example: month 7 gives "07"
        /// followed by the four-digit year. Text that does not parse gives six spaces, so the
        /// output field keeps its width.
        /// </summary>
        private String MoisAnDateEnt(string datent)
        {
            String sMoisAnDateEnt = String.Empty;
            try
            {
                DateTime dtDate = DateTime.Parse(datent);

                sMoisAnDateEnt = dtDate.Month.ToString().PadLeft(2, '0') + dtDate.Year.ToString().PadLeft(4, '0');
            }
            catch
            {
                sMoisAnDateEnt = "".PadLeft(6);
            }

            return sMoisAnDateEnt;
        }

        /// <summary>
        /// Always returns exactly 6 characters: a shorter result is padded with leading spaces, so
        /// "1234" becomes "  1234", and a longer one keeps only its first 6. ExporterANO relies on
        /// this width when it splits the value into its first five characters and its sixth.
        /// </summary>
        private String RetourneIDSejCR(string IPP, DateTime DateRef)
        {
            try
            {
                return Utils.calcidsej(IPP, DateRef).PadLeft(6).Substring(0, 6);
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "CalcIDSejCR");
            }
        }

        /// <summary>
        /// Scans the rows in order and returns column 1 of the first row whose column 0, as a
        /// string, equals sCle. If no row matches it returns 20 '@' characters, a value that
        /// ExporterANO checks for.
        /// </summary>
        private String RetourneSejCourant(List<List<object>> TabCorr, string sCle)
        {
            string sRetourneSejCourant;
            try
            {
                foreach (List<object> curritem in TabCorr)
                {
                    if (curritem[0].ToString() == sCle)
                    {
                        return curritem[1].ToString();
                    }
                }

                sRetourneSejCourant = string.Empty.PadLeft(20, '@');
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "RetourneSejCourant");
            }
            return sRetourneSejCourant;
        }

        private void ExporterANO()
        {
            StreamWriter fichierSortieANO = null;
            string numSejCourant = String.Empty;
            string idSej = String.Empty;
            // One counter per control number, 1 to 6, counting only the return codes the switches
            // below recognise.
            int ierr1 = 0;
            int ierr2 = 0;
            int ierr3 = 0;
            int ierr4 = 0;
            int ierr5 = 0;
            int ierr6 = 0;
            try
            {
                // Deletes the result file and recreates it before any table is built, so if a
                // later step fails the file holds only the lines written before that step.
                File.Delete(this.chaineResultFile);
                fichierSortieANO = new StreamWriter(this.chaineResultFile, false, System.Text.Encoding.Default);

                // Order matters here: the table and the two indexes come first, then both inserts
                // fill the table, and only after that is the index on it created.
                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_ANO_FINAL))
                {
                    throw new Exception("Impossible de créer la table ano final");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_INFOSEJ))
                {
                    throw new Exception("Impossible de créer l'index infosej");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_ANO_PMSI_NOSEJ))
                {
                    throw new Exception("Impossible de créer l'index anopmsinosej");
                }

                if (!_base.Insertion(Requete.INSERT_ANO_FINAL))
                {
                    throw new Exception("Impossible insertion ano final");
                }

                if (!_base.Insertion(Requete.INSERT_ANO_FINAL2))
                {
                    throw new Exception("Impossible insertion ano final 2");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_ANOFIN))
                {
                    throw new Exception("Impossible de créer l'index anofin");
                }

                // Columns of each row as used below: 0 is an identifier, 1 and 2 are the entry and
                // exit dates, 3 is a code string of at least six characters, 4 is the lookup key,
                // 5 is a text of up to 126 characters, 6 is a suffix to FORMATANO.
                List<List<object>> lstres1 = _base.Selection(Requete.SELECT_ANO_FINAL);

                // Lookup table for RetourneSejCourant: column 0 holds the key and column 1 the
                // value written to NumSejour.
                List<List<object>> lstres2 = _base.Selection(Requete.SELECT_CORR_NOSEJ_NOSEQ);

                _dsAno = new dsAno();

                // The six type rows are created here but are added to the table only after the
                // loop, once their NbErreur counts are known.
                dsAno.TYPE_ERREURRow typeerr1 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr1.NumControl = 1;
                typeerr1.LibType = Message.LIB_TYPE1;

                dsAno.TYPE_ERREURRow typeerr2 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr2.NumControl = 2;
                typeerr2.LibType = Message.LIB_TYPE2;

                dsAno.TYPE_ERREURRow typeerr3 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr3.NumControl = 3;
                typeerr3.LibType = Message.LIB_TYPE3;

                dsAno.TYPE_ERREURRow typeerr4 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr4.NumControl = 4;
                typeerr4.LibType = Message.LIB_TYPE4;

                dsAno.TYPE_ERREURRow typeerr5 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr5.NumControl = 5;
                typeerr5.LibType = Message.LIB_TYPE5;

                dsAno.TYPE_ERREURRow typeerr6 = _dsAno.TYPE_ERREUR.NewTYPE_ERREURRow();
                typeerr6.NumControl = 6;
                typeerr6.LibType = Message.LIB_TYPE6;

                foreach (List<object> curritem in lstres1)
                {
                    // A single missing key aborts the whole export; the finally block still closes
                    // the result file with the lines already written.
                    numSejCourant = RetourneSejCourant(lstres2, curritem[4].ToString());
                    if (numSejCourant == string.Empty.PadLeft(20, '@'))
                    {
                        throw new Exception("Au moins un séjour non trouvé dans la génération du rapport d'erreur, veuillez contacter l'QUATEVIA");
                    }
                    // The identifier is padded left to 17 and the entry date is used as the
                    // reference date; the 6-character result is split into two output fields
                    // below.
                    idSej = RetourneIDSejCR(curritem[0].ToString().PadLeft(17), Convert.ToDateTime(curritem[1]));

                    DateTime dteent = Convert.ToDateTime(curritem[1]);
                    DateTime dtesor = Convert.ToDateTime(curritem[2]);
                    // Entry date written as DDMMYYYY, eight characters.
                    string sEntreeT = dteent.Day.ToString().PadLeft(2, '0') + dteent.Month.ToString().PadLeft(2, '0') + dteent.Year.ToString().PadLeft(4, '0');
                    string sSortieT = String.Empty;
                    // Convert.ToDateTime returns default(DateTime) for a null reference; such an
                    // exit date is written as eight spaces.
                    if (dtesor == default(DateTime))
                    {
                        sSortieT = "        ";
                    }
                    else
                    {
                        sSortieT = dtesor.Day.ToString().PadLeft(2, '0') + dtesor.Month.ToString().PadLeft(2, '0') + dtesor.Year.ToString().PadLeft(4, '0');
                    }
                    // A text shorter than 126 characters is replaced entirely by 126 spaces, so
                    // the Substring calls on it below stay in range.
                    if (curritem[5].ToString().Length < 126)
                    {
                        curritem[5] = string.Empty.PadLeft(126);
                    }
                    // Field widths in order: 9, 9, FORMATANO plus 3, 6, 6, 1, 17, 5, 6, 8, 8, 16,
                    // 4 blanks, 66, 42 blanks and 10. That makes 216 characters plus the length of
                    // FORMATANO when each value fits its width. Characters 16 to 19 and 86 to 115
                    // of the 126-character text are not copied.
                    fichierSortieANO.WriteLine("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}",
                    chaineFINESS_EJ.PadRight(9), chaineFINESS_GEO.PadRight(9),
                    ConfigurationManager.AppSettings["FORMATANO"] + curritem[6].ToString().PadRight(3),
                    MoisAnDateEnt(curritem[1].ToString()), curritem[3].ToString().PadLeft(6, '0'),
                    idSej.Substring(5, 1), curritem[0].ToString().PadLeft(17, ' '),
                    idSej.Substring(0, 5).PadLeft(5), curritem[4].ToString().PadLeft(6, '0'),
                    sEntreeT, sSortieT,
                    curritem[5].ToString().Substring(0, 16).PadRight(16, ' '),
                    string.Empty.PadLeft(4, ' '),
                    curritem[5].ToString().Substring(20, 66).PadRight(66, ' '),
                    string.Empty.PadLeft(42, ' '),
                    curritem[5].ToString().Substring(116, 10).PadRight(10, ' ')
                    );

                    // Each of the first six characters of column 3 is the return code of control 1
                    // to 6; "0" means no error. Example: "010900" adds two ERREUR rows, one for
                    // control 2 with code 1 and one for control 4 with code 9.
                    string codeRetour = curritem[3].ToString().Substring(0, 1);
                    dsAno.ERREURRow typeerreur;
                    // Control 1 recognises codes 1, 2, 3 and 9. Any other non-zero character still
                    // adds a row with only NumSejour set, and no counter is increased.
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_11;
                                typeerreur.NumControl = 1;
                                ierr1 += 1;
                                break;
                            case "2":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_12;
                                typeerreur.NumControl = 1;
                                ierr1 += 1;
                                break;
                            case "3":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_13;
                                typeerreur.NumControl = 1;
                                ierr1 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 1;
                                ierr1 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }

                    // Control 2 recognises codes 1, 2 and 9.
                    codeRetour = curritem[3].ToString().Substring(1, 1);
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_21;
                                typeerreur.NumControl = 2;
                                ierr2 += 1;
                                break;
                            case "2":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_22;
                                typeerreur.NumControl = 2;
                                ierr2 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 2;
                                ierr2 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }

                    // Control 3 recognises codes 1, 2 and 9.
                    codeRetour = curritem[3].ToString().Substring(2, 1);
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_31;
                                typeerreur.NumControl = 3;
                                ierr3 += 1;
                                break;
                            case "2":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_32;
                                typeerreur.NumControl = 3;
                                ierr3 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 3;
                                ierr3 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }

                    // Control 4 recognises only codes 1 and 9.
                    codeRetour = curritem[3].ToString().Substring(3, 1);
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_41;
                                typeerreur.NumControl = 4;
                                ierr4 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 4;
                                ierr4 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }

                    // Control 5 recognises codes 1, 2, 3 and 9.
                    codeRetour = curritem[3].ToString().Substring(4, 1);
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_51;
                                typeerreur.NumControl = 5;
                                ierr5 += 1;
                                break;
                            case "2":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_52;
                                typeerreur.NumControl = 5;
                                ierr5 += 1;
                                break;
                            case "3":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_53;
                                typeerreur.NumControl = 5;
                                ierr5 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 5;
                                ierr5 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }

                    // Control 6 recognises only codes 1 and 9.
                    codeRetour = curritem[3].ToString().Substring(5, 1);
                    if (codeRetour != "0")
                    {
                        typeerreur = _dsAno.ERREUR.NewERREURRow();
                        typeerreur.NumSejour = numSejCourant;
                        switch (codeRetour)
                        {
                            case "1":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_61;
                                typeerreur.NumControl = 6;
                                ierr6 += 1;
                                break;
                            case "9":
                                typeerreur.LibCodeRetour = Message.CODE_RETOUR_9;
                                typeerreur.NumControl = 6;
                                ierr6 += 1;
                                break;
                        }
                        _dsAno.ERREUR.Rows.Add(typeerreur);
                    }
                }

                // Counts are set before the rows are added, and the rows are added in control
                // order 1 to 6.
                typeerr1.NbErreur = ierr1;
                typeerr2.NbErreur = ierr2;
                typeerr3.NbErreur = ierr3;
                typeerr4.NbErreur = ierr4;
                typeerr5.NbErreur = ierr5;
                typeerr6.NbErreur = ierr6;
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr1);
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr2);
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr3);
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr4);
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr5);
                _dsAno.TYPE_ERREUR.Rows.Add(typeerr6);
                // Writes the data without a schema to the working directory; the caller can also
                // read the same data in memory through AnoLog.
                _dsAno.WriteXml(this._reptrav + ConfigurationManager.AppSettings["REP_FICHIERS"] + "Ano.xml", System.Data.XmlWriteMode.IgnoreSchema);

                // Set only after the file and the XML have been written without error.
                Quatevia.Pmsi.Pivoine.Metier.Moteur.FichierAno = chaineResultFile;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "ExporterANO");
            }
            finally
            {
                if (fichierSortieANO != null)
                {
                    fichierSortieANO.Close();
                }
                numSejCourant = null;
            }
        }

        /// <summary>
        /// Rebuilds the ANO-HOSP table in several passes: the rows listed by SELECT_IDADMIN_SUP_1
        /// are reported, then the table is copied to a temporary table, emptied and refilled. After
        /// that, each NOSEJ value listed from HOSP-PMSI is reported and deleted row by row.
        /// </summary>
        private void Supprimer_Doublons()
        {
            int i = 0;
            try
            {
                PivoineManager.RapportChainageSejour(Log.RCS_P3_RAPPORT_CHAINAGE_SEJOUR);

                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_INFOSEJ))
                {
                    throw new Exception("Problème création table infosej");
                }

                if (!_base.Insertion(Requete.INSERTION_INFOSEJ_TABCOR))
                {
                    throw new Exception("Problème insertion infosej tabcor");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_NOSEJ))
                {
                    throw new Exception("Problème création index nosej");
                }

                i = 0;
                // This list is read before the ANO-HOSP table is rewritten, so the report shows
                // the rows as they were before the delete and the reinsertion.
                List<List<object>> lstres = _base.Selection(Requete.SELECT_IDADMIN_SUP_1);

                PivoineManager.RapportChainageSejour(Log.RCS_P3_ANOHOSP_NUMADM_PATIENTDIF);
                foreach (List<object> curritem in lstres)
                {
                    i += 1;
                    PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P3_LIGNE_ANOHOSP_NUMADM_PATIENTDIF, curritem[0].ToString()));
                }

                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_HOSPPMSI_IDADMIN))
                {
                    throw new Exception("Problème création index idadmin");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_HOSPPMSI_NOSEJ))
                {
                    throw new Exception("Problème création index nosej");
                }

                if (!_base.Delete(Requete.DELETE_ANOHOSP_IDADMIN))
                {
                    throw new Exception("Problème delete anohosp idadmin");
                }

                // The temporary table is created and filled before the original is emptied, then
                // the original is refilled by INSERT_ANO_HOSP_WO_DOUB; stopping between these
                // steps leaves the original table empty.
                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_ANO_HOSP_TMP))
                {
                    throw new Exception("Problème création table anohosp_tmp");
                }

                if (!_base.Insertion(Requete.INSERT_ANO_HOSP_TMP))
                {
                    throw new Exception("Problème insertion anohosp_tmp");
                }

                if (!_base.Delete(Requete.DELETE_ALL_ANO_HOSP))
                {
                    throw new Exception("Problème delete anohosp");
                }

                if (!_base.Insertion(Requete.INSERT_ANO_HOSP_WO_DOUB))
                {
                    throw new Exception("Problème insertion anohosp");
                }

                // Refers to the first list: if it had no rows, the report states that there was no
                // error for that part.
                if (i == 0)
                {
                    PivoineManager.RapportChainageSejour(Log.RCS_P3_AUCUNE_ERREUR);
                }
                i = 0;

                List<List<object>> lstres2 = _base.Selection(Requete.SELECT_NOSEJ_HOSP_PMSI);

                PivoineManager.RapportChainageSejour(Log.RCS_P3_HOSPPMSI_NUMSEJ_ADMDIF);
                // Every value is written to the report before any delete runs, so all of them are
                // reported even if one of the deletes then fails.
                foreach (List<object> curritem in lstres2)
                {
                    i += 1;
                    PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P3_LIGNEHOSPPMSI_NUMSEJ_ADMDIF, curritem[0].ToString()));
                }

                foreach (List<object> curritem in lstres2)
                {
                    // The value is put into the delete statement by string.Format, one statement
                    // per value; the first false return stops the remaining deletes.
                    if (!_base.Delete(string.Format(Requete.DELETE_HOSP_PMSI_PAR_NOSEJ, curritem[0].ToString())))
                    {
                        throw new Exception("Problème delete hosppmsi par nosej");
                    }
                }

                if (i == 0)
                {
                    PivoineManager.RapportChainageSejour(Log.RCS_P3_AUCUNE_ERREUR);
                }
                i = 0;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Supprimer_Doublons");
            }
        }

        /// <summary>
        /// Must run after Supprimer_Doublons: it builds the ANO-PMSI table from the deduplicated
        /// tables, and ExporterANO then indexes and queries that table.
        /// </summary>
        private void Creer_ANO_PMSI()
        {
            int i = 0;
            try
            {
                PivoineManager.RapportChainageSejour(Log.RCS_P4_NUMADM_NON_PRESENT_ANOHOSP);

                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_ANOPMSI))
                {
                    throw new Exception("Problème de création de la table anopmsi");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_ANOHOSP))
                {
                    throw new Exception("Problème de création de l'index anohosp");
                }

                if (!_base.Insertion(Requete.INSERT_ANO_PMSI))
                {
                    throw new Exception("Problème d'insertion ano pmsi");
                }

                List<List<object>> lstres = _base.Selection(Requete.SELECT_HOSP_PMSI);

                // Each row of SELECT_HOSP_PMSI is written as one report line; when there are none,
                // a single "no error" line is written instead.
                foreach (List<object> curritem in lstres)
                {
                    i += 1;
                    PivoineManager.RapportChainageSejour(string.Format(Log.RCS_P4_LIGNE_NUMADM_NON_PRESENT_ANOHOSP, curritem[0].ToString()));
                }

                if (i == 0)
                {
                    PivoineManager.RapportChainageSejour(Log.RCS_P4_AUCUNE_ERREUR);
                }
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Creer_ANO_PMSI");
            }
        }

        /// <summary>
        /// Drops eleven work tables in a fixed order, and the first failure stops the remaining
        /// drops. It runs only when every earlier step of CreerANO succeeded, so after a failure
        /// the work tables stay in the database.
        /// </summary>
        private void NettoyerBase()
        {
            //Tables temporaires ayant servi a la séance de traitements
            try
            {
                // alignment avec PSY: je supprime systematiquement les tables de travail car elles sont toujours régénérées à chaque éxécution
                if (!_base.Delete(Requete.DROP_TABLE_ANO_FINAL))
                {
                    throw new Exception("Problème drop table ano final");
                }
                if (!_base.Delete(Requete.DROP_TABLE_ANO_HOSP))
                {
                    throw new Exception("Problème drop table ano hosp");
                }
                if (!_base.Delete(Requete.DROP_TABLE_ANO_HOSP_TMP))
                {
                    throw new Exception("Problème drop table ano hosp tmp");
                }
                if (!_base.Delete(Requete.DROP_TABLE_ANO_PMSI))
                {
                    throw new Exception("Problème drop table ano pmsi");
                }
                if (!_base.Delete(Requete.DROP_TABLE_HOSP_PMSI))
                {
                    throw new Exception("Problème drop table hosp pmsi");
                }
                if (!_base.Delete(Requete.DROP_INFOSEJ))
                {
                    throw new Exception("Problème drop table infosej");
                }
                if (!_base.Delete(Requete.DROP_RPS))
                {
                    throw new Exception("Problème drop table rps");
                }
                if (!_base.Delete(Requete.DROP_ERR))
                {
                    throw new Exception("Problème drop table err");
                }
                if (!_base.Delete(Requete.DROP_VARERR))
                {
                    throw new Exception("Problème drop table var err");
                }
                if (!_base.Delete(Requete.DROP_VAR))
                {
                    throw new Exception("Problème drop table var");
                }
                if (!_base.Delete(Requete.DROP_TABLE_TABCOR))
                {
                    throw new Exception("Problème drop table tabcor");
                }
            }
            catch (Exception ex)
            {
                // The tag is "Clean_All", not this method's name, so error messages from this step
                // carry that name.
                throw new PivoineException(ex.Message, ex, "Clean_All");
            }
        }

        /// <summary>
        /// Runs the whole chain; each step relies on tables left by the one before it, so the order
        /// below must be kept. An exception from any step stops the run, and the steps after it do
        /// not run.
        /// </summary>
        public void CreerANO()
        {
            try
            {
                // The report heading records the current time in the local culture's default
                // format.
                PivoineManager.RapportChainageSejour(string.Format(Log.ENTETE_RAPPORT_CHAINAGE_SEJOUR,
                    System.DateTime.Now.ToString()));

                // HOSP-PMSI is loaded first, so if the ANO-HOSP file is missing, this table is
                // already loaded when the run stops.
                Importer_HOSP_PMSI();
                Importer_ANO_HOSP();
                Supprimer_Doublons();
                Creer_ANO_PMSI();
                ExporterANO();
                NettoyerBase();
            }
            catch (Exception ex)
            {
                // An exception that is already a PivoineException is wrapped again with the tag
                // "Creer_ANO", so the step's own exception becomes the InnerException.
                throw new PivoineException(ex.Message, ex, "Creer_ANO");
            }
        }
    }
}
