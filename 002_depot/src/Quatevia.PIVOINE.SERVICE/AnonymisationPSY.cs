/*
 * Builds anonymised output files for two record kinds, RPS and RPA, from data that ControlRIM has
 * already checked and loaded into a database. For RPS, AnonymiserRPS creates the database if
 * needed and runs ControlRPS. Generer_RPSA then writes one positional line per record to rps.rpsa,
 * a correspondence file tra.txt and the tabcor table. ExporterSta derives sta.txt hash lines from
 * rps.rpsa, Generer_CTLS writes grouped error lines to rps.ctls, and Generer_CTLS_Log fills
 * CtlsLog and saves it as XML. For RPA, AnonymiserRPA runs ControlRPA and then writes rpa.r3a,
 * rpa.ctla and the CtlaLog XML the same way. Each record line is the concatenation of Rec_*
 * results in a set order, so each field's width decides where every later field starts, and the
 * static séjour and sequence counters are state shared between the Generer_RPSA loop and two of
 * those formatters.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

using System.Configuration;
using System.Collections.Generic;
using System.Text;
using Quatevia.PIVOINE.COMMON;
using System.Data;
using Quatevia.PIVOINE.Domaine;
using Quatevia.Pivoine.DAL;
using UtilPOP;

namespace Quatevia.PIVOINE.SERVICE
{
    public class AnoPsy
    {
        /// <summary>
        /// Backing fields for the public properties further down. The constructor sets ficrim and
        /// cnxstr to empty strings, while the folder, log-file and identification fields stay null
        /// until a caller assigns them. OutputDir and ReferenceDir therefore need values before any
        /// file is built, because every output path and the codegeog.tab path are made by plain
        /// string concatenation with them.
        /// </summary>
        private string ficrim;
        private string cnxstr;
        private string refdir;
        private string outputdir;
        private string logfilectl;
        private string logfilectla;

        /// <summary>
        /// trimestre, annee, finessj and finessg are written only as the first four columns of each
        /// rps.ctls and rpa.ctla line. The anonymised records themselves take their FINESS values
        /// from each record's own FinessJur and FinessGeo fields, not from these.
        /// </summary>
        private string trimestre;
        private string annee;
        private string finessj;
        private string finessg;

        /// <summary>
        /// Database gateway used by every query in this class except Init_DB_R3A, which opens its
        /// own BDLib on ConnectionString. Each boolean result from it is checked, and a false
        /// result is turned into an exception whose message names the failing step, which stops the
        /// sequence at that point.
        /// </summary>
        GestionBase _base = new GestionBase();

        string[] RPSA_AnonymiserFunction = { "Rec_RPSA_entete_RPSA",
                                                "Rec_RIM_IPP_Crypto",
                                                "Rec_RPSA_IDSejour",
                                                "Rec_RPSA_Ages",
                                                "Rec_RIM_Sexe",
                                                "Rec_RIM_CodeGeo",
                                                "Rec_RIM_FormActivite",
                                                "Rec_RPSA_NoSejour",
                                                "Rec_RPSA_InfoMvt",
                                                "Rec_RPSA_NoSequence",
                                                "Rec_RPSA_DelaiDebSeqDatEnt",
                                                "Rec_RPSA_IndPremSeq",
                                                "Rec_RPSA_IndDerSeq" ,
                                                "Rec_RPSA_MoisAnFinSeq",
                                                "Rec_RPSA_NbjSeq",
                                                "Rec_RPSA_NbjPres",
                                                "Rec_RPSA_DemJPres",
                                                "Rec_RPSA_NbJIsoTher",
                                                "Rec_RPSA_AVQ",
                                                "Rec_RPSA_IndAccThera",
                                                "Rec_RIM_DP",
                                                "Rec_RPSA_NbDiag",
                                                "Rec_RIM_LstDiag",
                                                    };

        string[] R3A_AnonymiserFunction = { "Rec_R3A_entete_R3A",
                                                "Rec_RIM_IPP_Crypto",
                                                "Rec_R3A_IDSejour",
                                                "Rec_R3A_Ages",
                                                "Rec_RIM_Sexe",
                                                "Rec_RIM_CodeGeo",
                                                "Rec_RIM_FormActivite",
                                                "Rec_R3A_NoSect",
                                                "Rec_R3A_NoOrdre",
                                                "Rec_R3A_MoisAnDatAct",
                                                "Rec_R3A_AutInfo",
                                                "Rec_RIM_DP",
                                                "Rec_R3A_NbDiag",
                                                "Rec_RIM_LstDiag",
                                                    };

        /// <summary>
        /// Static, so shared by every AnoPsy instance. Generer_RPSA resets both to zero and
        /// advances them once per RPS row. Rec_RPSA_NoSejour and Rec_RPSA_NoSequence only format
        /// whatever values the counters hold when they are called, so calling them outside that
        /// loop returns the values left by the most recent run.
        /// </summary>
        static int noSejour;
        static int noSequence;

        /// <summary>
        /// Error datasets rebuilt from scratch by Generer_CTLA_Log and Generer_CTLS_Log on each run
        /// and exposed through CtlaLog and CtlsLog. They stay null until the matching run reaches
        /// its log step.
        /// </summary>
        private dsCtla _CtlaLog;
        private dsCtls _CtlsLog;

        /// <summary>
        /// Types d'erreur
        /// </summary>
        public enum TypeErreur
        {
            Identification = 0,
            Variable = 1,
            Morbidite = 2,
        }
        /// <summary>
        /// Only the input file and the connection string get defaults here, both empty strings.
        /// Every other setting has to be assigned through its property before AnonymiserRPS or
        /// AnonymiserRPA is called.
        /// </summary>
        public AnoPsy()
        {
            FileToProcess = string.Empty;
            ConnectionString = string.Empty;
        }

        /// <summary>
        /// The log steps replace the field with a new dataset, so a reference a caller took earlier
        /// keeps the previous run's content rather than seeing the new rows.
        /// </summary>
        public dsCtla CtlaLog { get => _CtlaLog; set => _CtlaLog = value; }
        public dsCtls CtlsLog { get => _CtlsLog; set => _CtlsLog = value; }

        public string Trimestre { get => trimestre; set => trimestre = value; }

        public string Annee { get => annee; set => annee = value; }

        public string FINESS_EJ { get => finessj; set => finessj = value; }

        public string FINESS_GEO { get => finessg; set => finessg = value; }
        public string LogFileCTL { get => logfilectl; set => logfilectl = value; }
        public string LogFileCTLA { get => logfilectla; set => logfilectla = value; }
        /// <summary>
        /// Target folder for rps.rpsa, tra.txt, sta.txt, rps.ctls, rpa.r3a and rpa.ctla. Each path
        /// is built by appending a backslash and the file name to this value, and
        /// CreerFicAnonymesRPS and CreerFicAnonymesR3A create the folder when it does not exist
        /// yet.
        /// </summary>
        public string OutputDir { get => outputdir; set => outputdir = value; }
        /// <summary>
        /// Folder holding codegeog.tab, which Rec_RIM_CodeGeoRPS and Rec_RIM_CodeGeoRPA pass to
        /// Transcod_CP for every record. The value is also handed to ControlRIM by both entry
        /// points.
        /// </summary>
        public string ReferenceDir { get => refdir; set => refdir = value; }
        public string FileToProcess { get => ficrim; set => ficrim = value; }
        public string ConnectionString { get => cnxstr; set => cnxstr = value; }


        /// <summary>
        /// Keeps the first five characters of Utils.calcidsej for the given key and date. A result
        /// shorter than five characters makes Substring throw, and that is rewrapped as a
        /// PivoineException tagged CalcIDSej. Both identifier fields rely on this five-character
        /// width, because the columns after them are placed by position.
        /// </summary>
        string CalcIDSej(string IPP, DateTime DateRef)
        {
            try
            {
                return Utils.calcidsej(IPP, DateRef).Substring(0,5);
            }
            catch(Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "CalcIDSej");
            }
        }


        /// <summary>
        /// Looks the postal code up in the given reference file through a new CodeGeo and returns
        /// the resulting code unchanged. Any lookup failure is rewrapped as PivoineException. The
        /// anonymised records carry this value in place of the postal code, and its length moves
        /// every later column of the line.
        /// </summary>
        public String Transcod_CP(string FicRefCodeGeo, string CodePostal )
        {
            try
            {

             CodeGeo oCodeGeo = new CodeGeo();
             return oCodeGeo.CodePost2CodeGeo(CodePostal, FicRefCodeGeo);

      
            }
            catch(Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Transcod_CP");
            }
        }

        /// <summary>
        /// Runs the same lookup as Transcod_CP but discards the returned code. It reports instead
        /// the bCodeGeoOK flag that the lookup leaves on the CodeGeo instance.
        /// </summary>
        public bool Verif_CP(string FicRefCodeGeo, string CodePostal)
        {
            try
            {
                CodeGeo oCodeGeo = new CodeGeo();
                oCodeGeo.CodePost2CodeGeo(CodePostal, FicRefCodeGeo);
                return oCodeGeo.bCodeGeoOK;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Transcod_CP");
            }
        }

        /// <summary>
        /// Prepares the database for Generer_RPSA. It removes the rows matched by
        /// DELETE_VAR_NOBSISNULL, creates the tabcor table that receives the correspondence rows at
        /// the end of Generer_RPSA, then builds the indexes on the RPS, VAR and tabcor columns. The
        /// steps run in order, and the first one reporting false stops the rest with a message
        /// naming it.
        /// </summary>
        void Init_DB_RPSA()
        {
            try
            {
                if(!_base.Delete(Requete.DELETE_VAR_NOBSISNULL))
                {
                    throw new Exception("Erreur delete var nobs is null");
                }
                if(!_base.CreationNouvelleTable(Requete.CREATE_TABLE_TABCOR))
                {
                    throw new Exception("Erreur création table tabcor");
                }

                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_RPSNOSEJ))
                {
                    throw new Exception("Erreur création index rpsnosej");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_RPSNOBS))
                {
                    throw new Exception("Erreur création index rpsnobs");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_VARNOBS))
                {
                    throw new Exception("Erreur création index varnobs");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_VARNOSEQ))
                {
                    throw new Exception("Erreur création index varnoseq");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_TABCORNOBS))
                {
                    throw new Exception("Erreur création index tabcornobs");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_TABCORNOSEJ))
                {
                    throw new Exception("Erreur création index tabcornosej");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_TABCORNOSEJNOSEQ))
                {
                    throw new Exception("Erreur création index tabcornosejnoseq");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_TABCORNOSEQ))
                {
                    throw new Exception("Erreur création index tabcornoseq");
                }
            }
            catch(Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Init_DB_RPSA");
            }
        }
        /// <summary>
        /// Reads all RPS rows and writes one anonymised line per row to rps.rpsa and one clear-text
        /// line to tra.txt. It also collects the matching tabcor rows and inserts them in a single
        /// call after the loop. ExporterSta reads rps.rpsa and Generer_CTLS joins on tabcor, so
        /// both depend on this method finishing. Both writers are closed in finally, even when an
        /// exception is rewrapped.
        /// </summary>
        void Generer_RPSA()
        {
            StreamWriter file = null;
            StreamWriter filetra = null;
            StringBuilder ligne = new StringBuilder();
            // Room for one record line. The same builder is reused for every record and emptied
            // after each write.
            ligne.EnsureCapacity(1024);

            try
            {
                // delete old file
                File.Delete(OutputDir + "\\rps.rpsa");
                File.Delete(OutputDir + "\\tra.txt");

                // write from reference
                file = new StreamWriter(OutputDir + "\\rps.rpsa", false, Encoding.Default);
                // Both outputs use Encoding.Default, the system ANSI code page. ExporterSta
                // reopens rps.rpsa with the same encoding, so the bytes it hashes are the bytes
                // written here.
                filetra = new StreamWriter(OutputDir + "\\tra.txt", false, Encoding.Default);


                // création des tables
                Init_DB_RPSA();

                // recuperation des données

                TransformType transform = new TransformType();
                // Loads every RPS row into memory before any line is written. The séjour numbering
                // below treats consecutive rows with the same NoSej as one séjour, so it depends
                // on SELECT_RPS returning the rows of a séjour next to each other. Their order
                // inside that run becomes their sequence numbers.
                List<RPS> liste = transform.TransformIListEnListRPS(_base.Selection(Requete.SELECT_RPS));
                // Numbering restarts for each run, because the counters are static and would
                // otherwise carry over from an earlier call or another instance.
                noSejour = noSequence = 0;
                // Twenty '@' characters stand in as the previous NoSej before the first row. The
                // first row therefore opens séjour 1, unless its NoSej is exactly that string.
                string ipp = string.Empty.PadLeft(20, '@');

                int cpt = 0;

                PivoineManager.trace("debut traitement par objet anonymisation");

                List<object> params_INSERT_TABCOR = new List<object>();

                foreach (RPS rps in liste)
                {
                    cpt++;

                    #region calculNoSejour

                    // A new séjour starts whenever NoSej differs from the previous row's. For
                    // example, NoSej values A, A, B, A produce the pairs (séjour, sequence) (1,1),
                    // (1,2), (2,1), (3,1). A séjour whose rows arrive in two separate runs
                    // therefore gets two numbers.
                    if (string.Compare(rps.NoSej, ipp)!=0)
                    {
                        noSejour++;
                        // The limit matches the six digits written by Rec_RPSA_NoSejour and read
                        // by ExporterSta at offset 59. The 1,000,000th séjour throws, leaving
                        // rps.rpsa with the lines written so far and inserting no tabcor rows.
                        if (noSejour > 999999)
                            throw new Exception("Nombre de séjours trop élevé : " + noSejour.ToString());

                        // The increment below makes the first row of each new séjour sequence 1.
                        noSequence = 0;
                        ipp = rps.NoSej;
                    }

                    noSequence++;
                    // The sequence number is written with three digits, so the 1000th sequence
                    // inside one séjour throws and stops the whole file.
                    if (noSequence > 999)
                        throw new Exception("Nombre de séquences trop élevé pour un même séjour (plus de 999) : N° de séjour = " + ipp);

                    // table des correspondances
                    params_INSERT_TABCOR.Add(new object[]{rps.NoBs, rps.NoSej,noSejour, noSequence, rps.DatEntSej, rps.DatSor});
 
                    #endregion

                    // The call order is the record layout and has to stay in step with
                    // ExporterSta's offsets. With the minimum widths (24 header, 16 IPP, 5
                    // identifier, 6 ages, 1 sex, a 5-character geographic code, 2 activity form),
                    // the séjour number starts at 59. After the 11-character movement block, the
                    // sequence number starts at 76. Fields built only with PadLeft or PadRight
                    // never truncate, so a longer value shifts every later field.
                    ligne.Append(Rec_RPSA_entete_RPSA(rps));
                    ligne.Append(Rec_RIM_IPP_CryptoRPS(rps));
                    ligne.Append(Rec_RPSA_IDSejour(rps));
                    ligne.Append(Rec_RPSA_Ages(rps));
                    ligne.Append(Rec_RIM_SexeRPS(rps));
                    ligne.Append(Rec_RIM_CodeGeoRPS(rps));
                    ligne.Append(Rec_RIM_FormActivite(rps));
                    // Kept in locals because the same formatted numbers are written to tra.txt for
                    // this row.
                    string nosejour = Rec_RPSA_NoSejour();
                    ligne.Append(nosejour);
                    ligne.Append(Rec_RPSA_InfoMvt(rps));
                    string nosequence = Rec_RPSA_NoSequence();
                    ligne.Append(nosequence);
                    ligne.Append(Rec_RPSA_DelaiDebSeqDatEnt(rps));
                    ligne.Append(Rec_RPSA_IndPremSeq(rps));
                    ligne.Append(Rec_RPSA_IndDerSeq(rps));
                    ligne.Append(Rec_RPSA_MoisAnFinSeq(rps));
                    ligne.Append(Rec_RPSA_NbjSeq(rps));
                    ligne.Append(Rec_RPSA_NbjPres(rps));
                    ligne.Append(Rec_RPSA_DemJPres(rps));
                    ligne.Append(Rec_RPSA_NbJIsoTher(rps));
                    ligne.Append(Rec_RPSA_AVQ(rps));
                    ligne.Append(Rec_RPSA_IndAccThera(rps));
                    // Queries the error tables by NoBs once per row. The result sits between
                    // Rec_RPSA_IndAccThera and Rec_RIM_DP in the line.
                    ligne.Append(Rec_RPSA_IndicateurAno(rps, noSequence));
                    ligne.Append(Rec_RIM_DP(rps));
                    ligne.Append(Rec_RPSA_NbDiag(rps));
                    ligne.Append(Rec_RIM_LstDiag(rps));

                    // Ecriture de la ligne dans le fichier
                    file.WriteLine(ligne.ToString());

                    // Empties the builder for the next record. Without this, each line would
                    // repeat all the previous ones.
                    ligne.Remove(0, ligne.Length);

                    //TRA

                    string sep = "        ";
                    // DateTime's default value formats as 01010001 with ddMMyyyy, so unset dates
                    // appear as eight spaces in tra.txt. An example line:
                    // 000001;001;S1;01032020;15032020;01032020;10032020.
                    string datentsej = rps.DatEntSej.ToString("ddMMyyyy") == "01010001" ? sep : rps.DatEntSej.ToString("ddMMyyyy");
                    string datsor = rps.DatSor.ToString("ddMMyyyy") == "01010001" ? sep : rps.DatSor.ToString("ddMMyyyy");
                    string datdebseq = rps.DateDebSeq.ToString("ddMMyyyy") == "01010001" ? sep : rps.DateDebSeq.ToString("ddMMyyyy");
                    string datfinseq = rps.DateFinSeq.ToString("ddMMyyyy") == "01010001" ? sep : rps.DateFinSeq.ToString("ddMMyyyy");
                    // tra.txt links each anonymised séjour and sequence number back to the source
                    // NoSej and its dates, with one line per RPS row in the same order as
                    // rps.rpsa.
                    filetra.WriteLine("{0};{1};{2};{3};{4};{5};{6}", nosejour, nosequence, rps.NoSej, datentsej,datsor, datdebseq, datfinseq);

                }//fin foreach

                PivoineManager.trace("fin traitement par objet anonymisation");

                {
                    // Column descriptors in the same order as the object arrays built in the loop:
                    // NoBs, NoSej, séjour counter, sequence counter, entry date and DatSor.
                    // Changing one list without the other would put values into the wrong tabcor
                    // columns.
                    List<Format> format = new List<Format>();
                    format.Add(new Format("NOBS", 0, DbType.Int32, true));
                    format.Add(new Format("NOSEJ", 0, DbType.String, true));
                    format.Add(new Format("NOSEQSEJ", 0, DbType.Int32, true));
                    format.Add(new Format("NOSEQ", 0, DbType.Int32, true));
                    format.Add(new Format("DATENTSEJ", 0, DbType.DateTime, true));
                    format.Add(new Format("DATEFINSEJ", 0, DbType.DateTime, true));
                    // All tabcor rows are inserted in one call at the end. A failure anywhere in
                    // the loop therefore leaves tabcor without this run's rows, even though
                    // rps.rpsa may already hold lines.
                    if (!_base.Insertion(Requete.INSERTION_TABCOR, params_INSERT_TABCOR, format))
                    {
                        throw new Exception("Problème insertion tabcor");
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure here, including the two counter limits and a false insertion
                // result, is rewrapped with the RPSA file tag.
                throw new PivoineException(ex.Message, ex, "Création du fichier RPSA");
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
                if (filetra != null)
                {
                    filetra.Close();
                }
            }
        }

        /// <summary>
        /// Reads rps.rpsa back and writes one sta.txt line per record. Each line holds the first
        /// nine characters, the six-character séjour number at offset 59, the three-character
        /// sequence number at offset 76, the literal FGABS, 20 characters of a hash of the line's
        /// first 118 characters, and 8 characters of a hash of FGABS plus that whole hash. This
        /// gives 51 characters per line. It must run after Generer_RPSA has closed rps.rpsa.
        /// </summary>
        void ExporterSta()
        {
            StreamWriter file = null;
            StreamReader fich_lire = null;

            string ligne = null;
            string li = string.Empty;
            String signature = String.Empty;


          
            try
            {
                // Throws when rps.rpsa cannot be opened, and the exception is rewrapped with the
                // STA tag.
                fich_lire = new StreamReader(OutputDir + "\\rps.rpsa", Encoding.Default);
                file = new StreamWriter(OutputDir + "\\sta.txt", false, Encoding.Default);

                // A line shorter than 118 characters makes Substring throw, which stops sta.txt at
                // that record. Lines built by Generer_RPSA at minimum widths reach 119 characters
                // before any diagnosis.
                while ((li = fich_lire.ReadLine()) != null)
                {
                    //recupérer les 9 premiers caractères de la ligne vitale
                    ligne = li.Substring(0, 9);

                    //récupération du n° de séjour
                    ligne += li.Substring(59, 6).PadLeft(6, '0');

                    //récupération du n° séquence
                    ligne += li.Substring(76, 3).PadLeft(3, '0');

                    //récupération de FGABS
                    ligne += "FGABS";

                    //calcul de la signature SMD5 /Hachage
                    signature = UtilPOP.ControlIntegrite.CalculHashBuf(Encoding.Default.GetBytes(li.Substring(0, 118)));
                    // Only 20 characters of the first hash go into the line, but the second hash
                    // below is computed over FGABS followed by the whole first hash string.
                    ligne += signature.Substring(0, 20);


                    // calcul de l'empreinte
                    ligne += UtilPOP.ControlIntegrite.CalculHashBuf(Encoding.Default.GetBytes("FGABS" + signature)).Substring(0,8);

                    //Ecriture de la ligne dans le fichier
                    file.WriteLine(ligne);


                }


            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Création du fichier STA");
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
                if (fich_lire != null)
                {
                    fich_lire.Close();
                }
            }
        }


        /// <summary>
        /// Builds rps.ctls from the error tables. It removes orphan error rows, creates indexes,
        /// adds the date-consistency errors, gathers every error into LST_ERR joined with tabcor,
        /// then writes one line per séjour and sequence pair. It needs the tabcor rows from
        /// Generer_RPSA. The writer is opened before the try, so a failure to open it propagates
        /// without reaching the finally block.
        /// </summary>
        void Generer_CTLS()
        {
            File.Delete(OutputDir + "\\rps.ctls");

            StreamWriter file = new StreamWriter(OutputDir + "\\rps.ctls", false, Encoding.Default);

            StringBuilder erreurs = new StringBuilder();
            erreurs.EnsureCapacity(200);
            

            try
            {
                // Order matters here. Orphan rows go first, then the indexes on the RPS dates and
                // IPP, then the ERR101 work table is created, filled by two insertions and
                // dropped. After that, five date checks add their errors. Each statement runs
                // separately and must report success before the next starts.
                if(!_base.Delete(Requete.DELETE_ERR_WHERE_RPS_ISNULL))
                {
                    throw new Exception("Problème delete err where rps is null");
                }
                if (!_base.Delete(Requete.DELETE_VARERR_WHERE_RPS_ISNULL))
                {
                    throw new Exception("Problème delete varerr where rps is null");
                }

                if(!_base.Delete(Requete.CREATE_INDEX_IDX_RPS_IPP))
                {
                    throw new Exception("Problème création index idx_rps_ipp");
                }
                if (!_base.Delete(Requete.CREATE_INDEX_IDX_RPS_DATNAISS))
                {
                    throw new Exception("Problème création index idx_rps_datnaiss");
                }
                if (!_base.Delete(Requete.CREATE_INDEX_IDX_RPS_DATENTSEJ))
                {
                    throw new Exception("Problème création index idx_rps_datentsej");
                }
                if (!_base.Delete(Requete.CREATE_INDEX_IDX_RPS_DATDEBSEQ))
                {
                    throw new Exception("Problème création index idx_rps_datdebseq");
                }
                if (!_base.Delete(Requete.CREATE_INDEX_IDX_RPS_DATFINSEQ))
                {
                    throw new Exception("Problème création index idx_rps_datfinseq");
                }
                if (!_base.Delete(Requete.CREATION_TABLE_ERR101))
                {
                    throw new Exception("Problème création err 101");
                }
                if (!_base.Insertion(Requete.INSERT_ERR101_IP_NOTNULL))
                {
                    throw new Exception("Problème insertion err101 ipp not null");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_101))
                {
                    throw new Exception("Problème insertion err101");
                }
                if (!_base.Delete(Requete.DROP_ERR_101))
                {
                    throw new Exception("Problème drop err 101");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_DATDEBSEQ_INF_DATENTSEJ))
                {
                    throw new Exception("Problème insertion err datedebseq inf datentsej");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_DATDEBSEQ_SUP_DATSOR))
                {
                    throw new Exception("Problème insertion err datedebseq sup datsor");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_DATFINSEQ_INF_DATENTSEJ))
                {
                    throw new Exception("Problème insertion err datefinseq sup datentsej");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_DATFINSEQ_SUP_DATSOR))
                {
                    throw new Exception("Problème insertion err datefinseq sup datesor");
                }
                if (!_base.Insertion(Requete.INSERT_ERR_DATFINSEQ_INF_DATDEBSEQ))
                {
                    throw new Exception("Problème insertion err datefinseq inf datedebseq");
                }

                // LST_ERR is built after every error insertion above, so it includes the error-101
                // rows and the date rows. Its indexes on NOBS and on the error code exist before
                // INSERT_LST_ERR fills it.
                if (!_base.CreationNouvelleTable(Requete.CREATION_TABLE_LSTERR))
                {
                    throw new Exception("Problème création table LST_ERR");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATION_INDEX_ERR_NOBS))
                {
                    throw new Exception("Problème création index errnobs");
                }
                if(!_base.CreationNouvelleTable(Requete.CREATION_INDEX_ERRCOD))
                {
                    throw new Exception("Problème création index errcod");
                }

                if(! _base.Insertion(Requete.INSERT_LST_ERR))
                {
                    throw new Exception("Problème insertion lst_err");
                }

                // Each row is read as séjour number, sequence number and error code. The
                // zero-padded pair is the grouping key, so 12 and 3 give 000012;003. Rows for one
                // pair must arrive together to end up on a single line.
                List<List<Object>> selectsejour = _base.Selection(Requete.SELECT_LSTERR_INNER_TABCOR);
                string filiere_mere = string.Empty;
                int nberr = 0;
                foreach (List<object> param in selectsejour)
                {
                    string sej = string.Concat(param[0].ToString().PadLeft(6, '0'), ';', param[1].ToString().PadLeft(3, '0'));
                    // On a key change the previous group is written first. With rows (12,3,4.0),
                    // (12,3,7.1), (13,1,30.0), the line
                    // FINESS_EJ;FINESS_GEO;Trimestre;Annee;000012;003;2;4.0;7.1 is written when 13
                    // arrives, and Substring drops the trailing semicolon. The nberr test skips
                    // the write on the first row, when no group exists yet.
                    if (string.Compare(sej,filiere_mere)!=0)
                    {
                        if (nberr > 0)
                        {
                            file.WriteLine("{0};{1};{2};{3};{4};{5};{6}", FINESS_EJ, FINESS_GEO, Trimestre, Annee, filiere_mere, nberr, erreurs.ToString().Substring(0, erreurs.Length -1));
                        }
                        nberr = 0;
                        filiere_mere = sej;
                        erreurs.Remove(0, erreurs.Length);
                    }
                        
                    nberr++;
                    // Codes are appended in the order the query returns them, each followed by a
                    // semicolon that becomes the field separator.
                    erreurs.Append(param[2].ToString() + ";");
                    
                }//fin foreach

                // LST_ERR is dropped and tabcor is updated before the last group is written. That
                // group comes from the in-memory builder, so these statements do not change it.
                if (!_base.Delete(Requete.DROP_LSTERR))
                {
                    throw new Exception("Problème drop lsterr");
                }

                if(! _base.Update(Requete.UPDATE_TABCOR_TRIM_NOSEJ))
                {
                    throw new Exception("Problème update tabcor trim nosej");
                }   

                // Writes the final group, 000013;001;1;30.0 in the example above. With no error
                // rows nothing is written, and rps.ctls is left as an empty file.
                if (erreurs.Length > 0) 
                    file.WriteLine("{0};{1};{2};{3};{4};{5};{6}", FINESS_EJ, FINESS_GEO, Trimestre, Annee, filiere_mere, nberr, erreurs.ToString().Substring(0, erreurs.Length - 1));

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs whether the try finished or threw, so rps.ctls is closed even after a
                // failed statement.
                file.Close();
                erreurs.Remove(0, erreurs.Length);
                erreurs = null;
            }
        }

        /// <summary>
        /// Turns the rows of SELECT_ERREUR_CTLS into the CtlsLog dataset and saves it as Ctls.xml
        /// in the workspace folder. Each listed code becomes an ERREUR row with a category number
        /// and a label built from Message constants. The four TYPE_ERR rows get their per-category
        /// totals once the loop ends. Codes outside the switch are neither stored nor counted.
        /// </summary>
        void Generer_CTLS_Log()
        {
            try
            {
                List<List<object>> select_erreurs = _base.Selection(Requete.SELECT_ERREUR_CTLS);

                // A new dataset on every run; whatever CtlsLog held before is replaced.
                this._CtlsLog = new dsCtls();
                
                //Type format
                dsCtls.TYPE_ERRRow typeFormat = this._CtlsLog.TYPE_ERR.NewTYPE_ERRRow();
                // The four category rows are filled here but attached only after the loop, once
                // their totals are known. They are added in the order identification, variable,
                // morbidity, format.
                typeFormat.Libelle = Message.TYPE_ERR_FORMAT;
                typeFormat.Numero = Message.NUM_TYPE_ERR_FORMAT;

                //Type identification
                dsCtls.TYPE_ERRRow typeIdent = this._CtlsLog.TYPE_ERR.NewTYPE_ERRRow();
                typeIdent.Libelle = Message.TYPE_ERR_IDENT;
                typeIdent.Numero = Message.NUM_TYPE_ERR_IDENT;

                //Type variable
                dsCtls.TYPE_ERRRow typeVar = this._CtlsLog.TYPE_ERR.NewTYPE_ERRRow();
                typeVar.Libelle = Message.TYPE_ERR_VAR;
                typeVar.Numero = Message.NUM_TYPE_ERR_VAR;

                //Type morbidité
                dsCtls.TYPE_ERRRow typeMor = this._CtlsLog.TYPE_ERR.NewTYPE_ERRRow();
                typeMor.Libelle = Message.TYPE_ERR_MOR;
                typeMor.Numero = Message.NUM_TYPE_ERR_MOR;


                int nbErrIdent = 0;
                int nbErrVar = 0;
                int nbErrMor = 0;
                int nbErrFormat = 0;


                foreach (List<object> param in select_erreurs)
                {
                    dsCtls.ERREURRow erreur = this._CtlsLog.ERREUR.NewERREURRow();
                    // This query returns the séjour in column 0, the code in column 1 and the
                    // sequence in column 2, which is a different column order from the rps.ctls
                    // query.
                    string codeErreur = param[1].ToString();

                    #region majObjEnCours
      
                    erreur.NumSejour = param[0].ToString();
                    erreur.NumSequence = param[2].ToString();
                    erreur.CodeErreur = codeErreur;

                    // The check runs before the current row is added, so the table stops at 65,000
                    // rows. At that count, one comment row is added and the loop ends, and the
                    // current row and all later rows are left out of the table and the totals.
                    if (this._CtlsLog.ERREUR.Count >= 65000)
                    {
                        dsCtls.COMMENTSRow rowComments = this._CtlsLog.COMMENTS.NewCOMMENTSRow();
                        rowComments.Commentaires = "Le nombre d'erreurs maximale a été atteint. Seuls les 65 000 premières erreurs seront affichées et exportables";
                        this._CtlsLog.COMMENTS.Rows.Add(rowComments);
                        break;
                    }

                    // Codes 1.x to 3.x count as format errors, 4.x to 7.x as identification, 8.x
                    // to 22.x as variables, and 23.1 upward, including 101.2 to 106.2, as
                    // morbidity. Most labels join a variable name with a message such as missing
                    // or non-conforming format. Codes 8.2, 10.2, 16.2, 16.3, 22.2 and 101.2 to
                    // 106.2 use a dedicated message instead.
                    switch (codeErreur)
                    {
                        /*** Format ***/
                        case "1.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FINJUR + Message.ERR_MANQUANT;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "1.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FINJUR + Message.ERR_FMTNONCONF;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "2.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FINGEO + Message.ERR_MANQUANT;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "2.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FINGEO + Message.ERR_FMTNONCONF;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "3.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FORMAT + Message.ERR_MANQUANT;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "3.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                            erreur.Libelle = Message.VAR_COMMUNE_FORMAT + Message.ERR_VALEURNONAUTO;
                            nbErrFormat++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;

                        /*** Identification ***/
                        case "4.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_IPP + Message.ERR_MANQUANT;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "4.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_IPP + Message.ERR_FMTNONCONF;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "5.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_DATENAIS + Message.ERR_MANQUANT;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "5.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_DATENAIS + Message.ERR_FMTNONCONFDATE;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "6.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_SEXE + Message.ERR_MANQUANT;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "6.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_SEXE + Message.ERR_VALEURNONAUTO;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "7.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_CPOSTAL + Message.ERR_MANQUANT;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "7.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                            erreur.Libelle = Message.VAR_COMMUNE_CPOSTAL + Message.ERR_FMTNONCONFCPOSTAL;
                            nbErrIdent++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;

                        /*** Variables ***/
                        case "8.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_FORMACT + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "8.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_FORMACT + Message.ERR_VALEURNONAUTO;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "8.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.ERR_RPS_8_2;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "9.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NUMSEJ + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "9.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NUMSEJ + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "10.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATENTSEJ + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "10.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATENTSEJ + Message.ERR_FMTNONCONFDATE;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "10.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.ERR_RPS_10_2;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "11.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_COMBI_ME_PROV + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "11.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_COMBI_ME_PROV + Message.ERR_VALEURNONAUTO;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "12.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATSORSEJ + Message.ERR_FMTNONCONFDATE;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "13.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_COMBI_MS_DEST + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "13.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_COMBI_MS_DEST + Message.ERR_VALEURNONAUTO;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "14.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_UM + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "14.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_UM + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "15.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_SECTEUR + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "16.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_MODLEGSOINS + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "16.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_COMMUNE_MODLEGSOINS + Message.ERR_VALEURNONAUTO;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "16.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.ERR_RPS_16_2;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "16.3":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.ERR_RPS_16_3;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "17.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_INDICSEQ + Message.ERR_VALEURNONAUTO;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "18.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATDEBSEQ + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "18.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATDEBSEQ + Message.ERR_FMTNONCONFDATE;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "19.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATFINSEQ + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "19.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_DATFINSEQ + Message.ERR_FMTNONCONFDATE;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "20.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NBJOURSPRES + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "20.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NBJOURSPRES + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "21.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NBDEMJOURSPRES + Message.ERR_MANQUANT;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "21.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NBDEMJOURSPRES + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "22.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.VAR_RPS_NBJOURSISOLEMENT + Message.ERR_FMTNONCONF;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "22.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_VAR;
                            erreur.Libelle = Message.ERR_RPS_22_2;
                            nbErrVar++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;

                        /*** Morbidite ***/
                        case "23.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_HAB + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "24.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_DEPL + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "25.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_ALIM + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "26.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_CONTINENCE + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "27.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_COMPT + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "28.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_SCORE_COMM + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "29.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_RPS_INDICTHERMILSCOL + Message.ERR_VALEURNONAUTO;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "30.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_COMMUNE_DP + Message.ERR_MANQUANT;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "30.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_COMMUNE_DP + Message.ERR_DIAGNONEXIST;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "31.0":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_COMMUNE_NBDIAG + Message.ERR_MANQUANT;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "31.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_COMMUNE_NBDIAG + Message.ERR_FMTNONCONF;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "32.1":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.VAR_COMMUNE_DIAG + Message.ERR_DIAGNONEXIST;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "101.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_101;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "102.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_102;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "103.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_103;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "104.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_104;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "105.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_105;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        case "106.2":
                            erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                            erreur.Libelle = Message.ERR_RPS_106;
                            nbErrMor++;
                            this._CtlsLog.ERREUR.Rows.Add(erreur);
                            break;
                        // Unlisted codes skip Rows.Add and every counter, so they appear neither
                        // in the XML nor in any total.
                        default:
                            break;
                    }

                    #endregion majObjEnCours
                }//fin foreach

                // Totals count only the rows stored above, so once the 65,000-row cap is reached
                // they cover just those rows.
                typeIdent.NbTotal = nbErrIdent.ToString();
                typeVar.NbTotal = nbErrVar.ToString();
                typeMor.NbTotal = nbErrMor.ToString();
                typeFormat.NbTotal = nbErrFormat.ToString();
                this._CtlsLog.TYPE_ERR.Rows.Add(typeIdent);
                this._CtlsLog.TYPE_ERR.Rows.Add(typeVar);
                this._CtlsLog.TYPE_ERR.Rows.Add(typeMor);
                this._CtlsLog.TYPE_ERR.Rows.Add(typeFormat);

                // Saved under the folder given by Rep.Wks. IgnoreSchema writes only the data,
                // without the dataset schema.
                this._CtlsLog.WriteXml(Quatevia.Pmsi.Pivoine.Metier.Rep.Wks + "Ctls.xml", XmlWriteMode.IgnoreSchema);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Entry point for RPS. It passes the connection string, input file and both folders to
        /// ControlRIM, creates the database when VerificationBaseExist returns false, runs
        /// ControlRPS and then builds the anonymised files. FINESS_EJ, FINESS_GEO, Trimestre and
        /// Annee are not passed to ControlRIM and only reach the rps.ctls lines.
        /// </summary>
        public void AnonymiserRPS()
        {
            try
            {
                ControlRIM oCtlRim = new ControlRIM();
                // ControlRIM receives the current values of the four settings. Changing these
                // properties after this point does not change what the control step uses.
                oCtlRim.ConnectionString = this.ConnectionString;
                oCtlRim.FileToProcess = this.FileToProcess;
                oCtlRim.OutputDir = this.OutputDir;
                oCtlRim.ReferenceDir = this.ReferenceDir;

                // créer la base s'elle n'existe pas
                if(!_base.VerificationBaseExist())
                {
                    _base.CreationBase();
                }

                oCtlRim.ControlRPS();

                CreerFicAnonymesRPS();
            }
            catch (Exception e)
            {
                throw new PivoineException(e.Message, e, "Anonymisation des RPS");
            }
        }


        void CreerFicAnonymesRPS()
        {
            try
            {
                // Creates the output folder, including any absent parent folders, before any
                // writer opens a file there.
                if (!Directory.Exists(this.OutputDir))
                {
                    Directory.CreateDirectory(this.OutputDir);
                }

                // The order follows each step's inputs. Generer_RPSA writes rps.rpsa and tabcor,
                // ExporterSta reads rps.rpsa, Generer_CTLS joins the errors with tabcor, and
                // Generer_CTLS_Log builds the XML. A failure stops the later steps and is wrapped
                // again with the tag below.
                Generer_RPSA();
                ExporterSta();
                Generer_CTLS();
                Generer_CTLS_Log();
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Création des fichiers anonymes de RPS");
            }
        }


        /// <summary>
        /// Prepares RIM_FIX, RIM_FIX_ERR and RIM_VAR directly through BDLib with inline SQL. It
        /// removes error rows whose NOBS has no RIM_FIX row, then replaces each NULL column of
        /// RIM_FIX with as many spaces as that field's width, and ends by recreating idx6 on
        /// RIM_VAR(NOBS).
        /// </summary>
        void Init_DB_R3A()
        {
            try
            {
                QUATEVIA.API.PP.UTILS.BD.BDLib oBDLib = new QUATEVIA.API.PP.UTILS.BD.BDLib(this.ConnectionString);
                oBDLib.doREQ_ACT("DELETE FROM RIM_FIX_ERR WHERE NOBS IN (SELECT RIM_FIX_ERR.NOBS FROM RIM_FIX_ERR LEFT JOIN RIM_FIX ON RIM_FIX_ERR.NOBS = RIM_FIX.NOBS WHERE (RIM_FIX.NOBS IS NULL))");
                oBDLib.doREQ_ACT("DELETE FROM RIM_VAR_ERR WHERE NOBS IN (SELECT RIM_VAR_ERR.NOBS FROM RIM_VAR_ERR LEFT JOIN RIM_FIX ON RIM_VAR_ERR.NOBS = RIM_FIX.NOBS WHERE (RIM_FIX.NOBS IS NULL))");
                // STRING$(n,' ') builds a run of n spaces. A NULL IPP, for example, becomes 20
                // spaces, the same width the anonymisation pads IPP values to before encryption.
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET FINESSJUR=STRING$(9,' ') WHERE FINESSJUR IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET FINESSGEO=STRING$(9,' ') WHERE FINESSGEO IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NOFORMAT=STRING$(3,' ') WHERE NOFORMAT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET IPP=STRING$(20,' ') WHERE IPP IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET DATNAISS=STRING$(8,' ') WHERE DATNAISS IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET SEXE=STRING$(1,' ') WHERE SEXE IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET CODPOST=STRING$(5,' ') WHERE CODPOST IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET FORMACT=STRING$(2,' ') WHERE FORMACT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NOUM=STRING$(4,' ') WHERE NOUM IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NOSECTEUR=STRING$(5,' ') WHERE NOSECTEUR IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET DATACT=STRING$(8,' ') WHERE DATACT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NATURACT=STRING$(1,' ') WHERE NATURACT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET LIEUACT=STRING$(3,' ') WHERE LIEUACT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET CATPROFINT=STRING$(1,' ') WHERE CATPROFINT IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NBINTERV=STRING$(1,' ') WHERE NBINTERV IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET INACTIVLIB=STRING$(1,' ') WHERE INACTIVLIB IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET DP=STRING$(8,' ') WHERE DP IS NULL");
                oBDLib.doREQ_ACT("UPDATE RIM_FIX SET NBDIAG=STRING$(1,' ') WHERE NBDIAG IS NULL");
                // Creation d'un index servant pour des jointure trés long sur la noBs
                oBDLib.doREQ_ACT("CREATE INDEX idx6 ON RIM_VAR(NOBS)");
                // The drop and the second create leave idx6 defined on NOBS in ascending order.
                oBDLib.doREQ_ACT("DROP INDEX idx6 ON RIM_VAR");
                oBDLib.doREQ_ACT("CREATE INDEX idx6 ON RIM_VAR(NOBS ASC)");
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Init_DB_R3A");
            }
        }
        /// <summary>
        /// Reads all RPA rows and writes one anonymised line per row to rpa.r3a. There is no séjour
        /// counter here: the order number comes from NoBs, and the act date is used where the RPS
        /// file uses the entry date. The writer is opened before the try, so only failures after
        /// opening reach the finally that closes it.
        /// </summary>
        void Generer_R3A()
        {
            File.Delete(this.OutputDir + "\\rpa.r3a");

            StreamWriter file = new StreamWriter(this.OutputDir + "\\rpa.r3a", false, Encoding.Default);
            StringBuilder ligne = new StringBuilder();
            ligne.EnsureCapacity(200);

            try
            {
                // Indexes used by the per-record queries in the loop below. Each false result
                // stops the run with a message.
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_RPANOBS))
                {
                    throw new Exception("Erreur création index rpsnobs");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_VARNOBS))
                {
                    throw new Exception("Erreur création index varnobs");
                }
                if (!_base.CreationNouvelleTable(Requete.CREATE_INDEX_VARNOSEQ))
                {
                    throw new Exception("Erreur création index varnoseq");
                }

                TransformType transform = new TransformType();
                PivoineManager.trace("debut transformation list en rpa");

                // Loads the whole result into memory before writing. The diagnosis list, the
                // anomaly flag and the geographic lookup each query or read once per record inside
                // the loop.
                List<RPA> liste = transform.TransformIListEnListRPA(_base.Selection(Requete.SELECT_RPA));

                PivoineManager.trace("fin transformation list en rpa");

                int cpt = 0;

                PivoineManager.trace("debut parcours ligne à ligne et anonymisation");

                foreach (RPA rpa in liste)
                {
                    cpt++;

                    // The call order is the R3A layout: a 24-character header, 16 IPP, 5
                    // identifier, 6 ages, 1 sex, the geographic code, 2 activity form, 5 sector, 1
                    // ModLegSoins, 8 order number, 6 month-year, 7 ActInfo, 1 anomaly flag, 6 DP,
                    // 1 diagnosis count, then 6 characters for each diagnosis.
                    ligne.Append(Rec_R3A_entete_R3A(rpa));
                    ligne.Append(Rec_RIM_IPP_CryptoRPA(rpa));
                    ligne.Append(Rec_R3A_IDSejour(rpa));
                    ligne.Append(Rec_R3A_Ages(rpa));
                    ligne.Append(Rec_RIM_SexeRPA(rpa));
                    ligne.Append(Rec_RIM_CodeGeoRPA(rpa));
                    ligne.Append(Rec_RIM_FormActivite(rpa));
                    ligne.Append(Rec_R3A_NoSect(rpa));
                    ligne.Append(Rec_R3A_ModeLegalSoins(rpa));
                    ligne.Append(Rec_R3A_NoOrdre(rpa));
                    ligne.Append(Rec_R3A_MoisAnDatAct(rpa));
                    ligne.Append(Rec_R3A_ActInfo(rpa));
                    ligne.Append(Rec_R3A_IndicateurAno(rpa));
                    ligne.Append(Rec_RIM_DP(rpa));
                    ligne.Append(Rec_R3A_NbDiag(rpa));
                    ligne.Append(Rec_RIM_LstDiag(rpa));

                    // Ecriture de la ligne dans le fichier
                    file.WriteLine(ligne.ToString());

                    // Empties the builder so the next record starts a new line.
                    ligne.Remove(0, ligne.Length); 
                }//fin foreach

                PivoineManager.trace("fin parcours ligne à ligne et anonymisation");

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Création du fichier R3A");
            }
            finally
            {
                file.Close();
                ligne.Remove(0, ligne.Length);
                ligne = null;
            }
        }
        /// <summary>
        /// First adds the rows produced by INSERT_ERR_100_RPA, then reads SELECT_ERR_RPA and writes
        /// one rpa.ctla line per key from column 0. The key is padded to eight digits, like the R3A
        /// order number. Generer_CTLA_Log later runs the same SELECT_ERR_RPA query, after this
        /// insertion.
        /// </summary>
        void Generer_CTLA()
        {
            StreamWriter file = null;
            StringBuilder erreurs = new StringBuilder();

            try
            {
                // delete old file
                File.Delete(this.OutputDir + "\\rpa.ctla");

                // write from reference
                file = new StreamWriter(this.OutputDir + "\\rpa.ctla", false, Encoding.Default);
                erreurs.EnsureCapacity(200);

                if(!_base.Insertion(Requete.INSERT_ERR_100_RPA))
                {
                    throw new Exception("Problème insertion err 100");
                }
                List<List<Object>> selectsejour = _base.Selection(Requete.SELECT_ERR_RPA);

                string filiere_mere = string.Empty;
                int nberr = 0;

                foreach (List<object> param in selectsejour)
                {
                    // Groups consecutive rows by the unpadded key string; padding is applied only
                    // when a line is written. With rows (57,4.0), (57,17.1), (58,11.0), the line
                    // FINESS_EJ;FINESS_GEO;Trimestre;Annee;00000057;2;4.0;17.1 is written when 58
                    // arrives, and the 58 group is written after the loop.
                    if (String.Compare(param[0].ToString(), filiere_mere) != 0)
                    {
                        if (nberr > 0)
                        {
                            file.WriteLine("{0};{1};{2};{3};{4};{5};{6}", FINESS_EJ, this.FINESS_GEO, Trimestre, Annee, filiere_mere.PadLeft(8, '0'), nberr, erreurs.ToString().Substring(0, erreurs.Length -1));
                        }
                        nberr = 0;
                        filiere_mere = param[0].ToString();
                        erreurs.Remove(0, erreurs.Length);
                    }

                    nberr++;
                    erreurs.Append(param[1].ToString() + ";");
                }//fin foreach

                // Writes the last group. An empty result leaves rpa.ctla as an empty file.
                if (erreurs.Length > 0) file.WriteLine("{0};{1};{2};{3};{4};{5};{6}", FINESS_EJ, this.FINESS_GEO, Trimestre, Annee, filiere_mere.PadLeft(8, '0'), nberr, erreurs.ToString().Substring(0, erreurs.Length -1));

            }
            catch
            {
                throw;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
                erreurs.Remove(0, erreurs.Length);
                erreurs = null;
            }
        }

        /// <summary>
        /// Builds the CtlaLog dataset from SELECT_ERR_RPA and saves it under the workspace folder,
        /// using the file name from the CONTROL_SEQUENCE_CTLA application setting. Unlike the RPS
        /// log, each row also gets an IPP and an act date through two scalar queries keyed on
        /// column 0. Exceptions are not caught here; CreerFicAnonymesR3A wraps them.
        /// </summary>
        void Generer_CTLA_Log()
        {
            List<List<object>> select_CTL = _base.Selection(Requete.SELECT_ERR_RPA);

            this._CtlaLog = new dsCtla();
            
            //Type format
            dsCtla.TYPE_ERRRow typeFormat = this._CtlaLog.TYPE_ERR.NewTYPE_ERRRow();
            typeFormat.Libelle = Message.TYPE_ERR_FORMAT;
            typeFormat.Numero = Message.NUM_TYPE_ERR_FORMAT;

            //Type identification
            dsCtla.TYPE_ERRRow typeIdent = this._CtlaLog.TYPE_ERR.NewTYPE_ERRRow();
            typeIdent.Libelle = Message.TYPE_ERR_IDENT;
            typeIdent.Numero = Message.NUM_TYPE_ERR_IDENT;

            //Type variable
            dsCtla.TYPE_ERRRow typeVar = this._CtlaLog.TYPE_ERR.NewTYPE_ERRRow();
            // The second category row holds act-characteristic errors. It takes the CARAC_ACTE
            // label and number, and its total comes from nbErrVarActe.
            typeVar.Libelle = Message.TYPE_ERR_CARAC_ACTE;
            typeVar.Numero = Message.NUM_TYPE_ERR_CARAC_ACTE;

            //Type morbidité
            dsCtla.TYPE_ERRRow typeMor = this._CtlaLog.TYPE_ERR.NewTYPE_ERRRow();
            typeMor.Libelle = Message.TYPE_ERR_MOR;
            typeMor.Numero = Message.NUM_TYPE_ERR_MOR;


            int nbErrIdent = 0;
            int nbErrVarActe = 0;
            int nbErrMor = 0;
            int nbErrFormat = 0;


            foreach (List<object> param in select_CTL)
            {
                dsCtla.ERREURRow erreur = this._CtlaLog.ERREUR.NewERREURRow();
                string codeErreur = param[1].ToString();

                // Two scalar queries per error row, each formatted with the row's column 0, fetch
                // the IPP and the act date. They run before the 65,000 check below.
                erreur.Ipp = _base.SelectionScalar(string.Format(Requete.SELECT_RPA_IPP_NOBS, param[0])).ToString();

                object obj = _base.SelectionScalar(string.Format(Requete.SELECT_RPA_DATACT_NOBS, param[0]));
                try
                {
                    // A DBNull date leaves DateActe unset, and a value that Convert.ToDateTime
                    // cannot parse gives an empty string. ToShortDateString follows the current
                    // culture, so under a French culture 5 March 2020 appears as 05/03/2020.
                    if (obj.GetType() != typeof(System.DBNull))
                    {
                        erreur.DateActe = Convert.ToDateTime(obj).ToShortDateString();
                    }
                }
                catch(FormatException)
                {
                    erreur.DateActe = string.Empty;
                }

                erreur.CodeErreur = codeErreur;

                // Same cap as the RPS log. Once 65,000 rows are stored, one comment row is added
                // and the loop stops before the current row is added.
                if (this._CtlaLog.ERREUR.Count >= 65000)
                {
                    dsCtla.COMMENTSRow rowComments = this._CtlaLog.COMMENTS.NewCOMMENTSRow();
                    rowComments.Commentaires = "Le nombre maximale d'erreurs a été atteint. Seuls les 65 000 premières erreurs sont affichées et exportables";
                    this._CtlaLog.COMMENTS.Rows.Add(rowComments);
                    break;
                }

                // The categories here differ from the RPS log. Codes 1.x to 3.x are format, 4.x to
                // 7.x identification, and 11.0 to 16.1 act characteristics. Codes 8.x to 10.1,
                // 17.x to 20.x and 100.2 all count as morbidity. Unlisted codes are skipped and
                // not counted.
                switch (codeErreur)
                {
                    /*** Format ***/
                    case "1.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FINJUR + Message.ERR_MANQUANT;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "1.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FINJUR + Message.ERR_FMTNONCONF;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "2.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FINGEO + Message.ERR_MANQUANT;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "2.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FINGEO + Message.ERR_FMTNONCONF;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "3.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FORMAT + Message.ERR_MANQUANT;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "3.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_FORMAT;
                        erreur.Libelle = Message.VAR_COMMUNE_FORMAT + Message.ERR_VALEURNONAUTO;
                        nbErrFormat++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;

                    /*** Identification ***/
                    case "4.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_IPP + Message.ERR_MANQUANT;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "4.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_IPP + Message.ERR_FMTNONCONF;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "5.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_DATENAIS + Message.ERR_MANQUANT;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "5.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_DATENAIS + Message.ERR_FMTNONCONFDATE;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "6.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_SEXE + Message.ERR_MANQUANT;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "6.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_SEXE + Message.ERR_VALEURNONAUTO;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "7.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_CPOSTAL + Message.ERR_MANQUANT;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "7.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_IDENT;
                        erreur.Libelle = Message.VAR_COMMUNE_CPOSTAL + Message.ERR_FMTNONCONFCPOSTAL;
                        nbErrIdent++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;

                    /*** Variables ***/
                    case "8.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_FORMACT + Message.ERR_MANQUANT;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "8.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_FORMACT + Message.ERR_VALEURNONAUTO;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "8.2":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.ERR_RPA_8_2;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "9.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_UM + Message.ERR_MANQUANT;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "9.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_UM + Message.ERR_FMTNONCONF;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "10.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_SECTEUR + Message.ERR_FMTNONCONF;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "11.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_DATACT + Message.ERR_MANQUANT;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "11.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_DATACT + Message.ERR_FMTNONCONFDATE;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "12.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_NATACT + Message.ERR_MANQUANT;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "12.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_NATACT + Message.ERR_VALEURNONAUTO;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "13.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_LIEUACT + Message.ERR_MANQUANT;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "13.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_LIEUACT + Message.ERR_VALEURNONAUTO;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "14.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_CATPROINT + Message.ERR_MANQUANT;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "14.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_CATPROINT + Message.ERR_VALEURNONAUTO;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "15.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_NBINTERV + Message.ERR_MANQUANT;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "15.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_NBINTERV + Message.ERR_FMTNONCONF;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "16.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_CARAC_ACTE;
                        erreur.Libelle = Message.VAR_RPA_INDICACTLIB + Message.ERR_VALEURNONAUTO;
                        nbErrVarActe++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "17.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_DP + Message.ERR_MANQUANT;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "17.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_DP + Message.ERR_DIAGNONEXIST;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "18.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_NBDIAG + Message.ERR_MANQUANT;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "18.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_NBDIAG + Message.ERR_FMTNONCONF;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "19.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_DIAG + Message.ERR_DIAGNONEXIST;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "20.0":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_MODLEGSOINS + Message.ERR_MANQUANT;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "20.1":
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        erreur.Libelle = Message.VAR_COMMUNE_MODLEGSOINS + Message.ERR_VALEURNONAUTO;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    case "100.2":
                        erreur.Libelle = Message.ERR_RPA_100;
                        erreur.NumeroTypeErreur = Message.NUM_TYPE_ERR_MOR;
                        nbErrMor++;
                        this._CtlaLog.ERREUR.Rows.Add(erreur);
                        break;
                    default:
                        break;
                }
            }//fin foreach

            typeIdent.NbTotal = nbErrIdent.ToString();
            typeVar.NbTotal = nbErrVarActe.ToString();
            typeMor.NbTotal = nbErrMor.ToString();
            typeFormat.NbTotal = nbErrFormat.ToString();
            // The category rows are attached only now, in the order identification, act
            // characteristics, morbidity, format, each with the total counted above.
            this._CtlaLog.TYPE_ERR.Rows.Add(typeIdent);
            this._CtlaLog.TYPE_ERR.Rows.Add(typeVar);
            this._CtlaLog.TYPE_ERR.Rows.Add(typeMor);
            this._CtlaLog.TYPE_ERR.Rows.Add(typeFormat);

            // The file name is read from application settings at this point and appended to the
            // Rep.Wks folder path.
            this._CtlaLog.WriteXml(Quatevia.Pmsi.Pivoine.Metier.Rep.Wks + ConfigurationSettings.AppSettings["CONTROL_SEQUENCE_CTLA"], XmlWriteMode.IgnoreSchema);
        }
        /// <summary>
        /// Creates the output folder if needed, then builds rpa.r3a, rpa.ctla and the CtlaLog XML
        /// in that order, tracing the start and end of each. The first failure stops the rest and
        /// is wrapped with this step's tag.
        /// </summary>
        void CreerFicAnonymesR3A()
        {
            try
            {
                if (!Directory.Exists(this.OutputDir))
                {
                    Directory.CreateDirectory(this.OutputDir);
                }

                PivoineManager.trace("debut génération r3a");
                Generer_R3A();
                PivoineManager.trace("fin génération r3a");
                PivoineManager.trace("debut génération ctla");
                Generer_CTLA();
                PivoineManager.trace("fin génération ctla");
                PivoineManager.trace("debut génération ctla log");
                Generer_CTLA_Log();
                PivoineManager.trace("fin génération ctla log");
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Création des fichiers R3A");
            }
        }

        /// <summary>
        /// Queries the VAR rows for the record's NoBs and concatenates each diagnosis, set to
        /// exactly six characters, in the order returned. Three diagnoses give 18 characters. No
        /// rows give an empty string, so the line ends right after the diagnosis count. A null Diag
        /// makes PadRight throw, which is rewrapped.
        /// </summary>
        public string Rec_RIM_LstDiag(RPS obj)
        {
            string reponse = string.Empty;
            StringBuilder liste = new StringBuilder();
            liste.EnsureCapacity(650);

            try
            {
                TransformType transform = new TransformType();

                List<VAR> lst = transform.TransformIListEnlistVar(_base.Selection(string.Format(Requete.SELECT_VAR_PAR_NOBS, obj.NoBs)));

                foreach (VAR v in lst)
                {
                    // PadRight followed by Substring sets the width to six: ABC becomes ABC plus
                    // three spaces, and a seven-character value loses its last character.
                    liste.Append(v.Diag.PadRight(6).Substring(0, 6));
                }

                reponse = liste.ToString();
                liste.Remove(0, liste.Length);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_LstDiag");
            }
            finally
            {
                liste.Remove(0, liste.Length);
            }

            return reponse;
        }
        /// <summary>
        /// Same six-characters-per-diagnosis list as the RPS overload, keyed on the RPA's NoBs,
        /// with trace calls around the query.
        /// </summary>
        public string Rec_RIM_LstDiag(RPA obj)
        {
            string reponse = string.Empty;
            StringBuilder liste = new StringBuilder();
            liste.EnsureCapacity(650);

            try
            {
                TransformType transform = new TransformType();

                PivoineManager.trace("debut transformation list en var");
                List<VAR> lst = transform.TransformIListEnlistVar(_base.Selection(string.Format(Requete.SELECT_VAR_PAR_NOBS, obj.NoBs)));
                PivoineManager.trace("debut transformation list en var");

                foreach (VAR v in lst)
                {
                    liste.Append(v.Diag.PadRight(6).Substring(0, 6));
                }

                reponse = liste.ToString();
                liste.Remove(0, liste.Length);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_LstDiag");
            }
            finally
            {
                liste.Remove(0, liste.Length);
            }

            return reponse;
        }
        /// <summary>
        /// Right-aligns the count in two characters, so 3 becomes a space followed by 3. A count of
        /// 100 or more takes three characters and moves the diagnosis list one place right.
        /// </summary>
        public string Rec_RPSA_NbDiag(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.NbDiag.ToString().PadLeft(2);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_NbDiag");
            }
        }
        /// <summary>
        /// Sets the DP to six characters by right-padding with spaces and cutting any excess. A
        /// null Dp throws and is rewrapped.
        /// </summary>
        public string Rec_RIM_DP(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.Dp.PadRight(6).Substring(0, 6);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_DP");
            }
        }

        /// <summary>
        /// Same six-character rule applied to the RPA's Dp.
        /// </summary>
        public string Rec_RIM_DP(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.Dp.PadRight(6).Substring(0, 6);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_DP");
            }
        }

        /// <summary>
        /// One character, a space when the value is empty. PadRight does not truncate, so a longer
        /// value widens the line.
        /// </summary>
        public string Rec_RPSA_IndAccThera(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.IndaCompThera.PadRight(1);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_IndAccThera");
            }
        }

        /// <summary>
        /// Returns 1 when SELECT_INDICANOMALIE_RPSA finds at least one row for the record's NoBs,
        /// and 0 when it finds none. The query runs once per record inside the Generer_RPSA loop.
        /// </summary>
        string Rec_RPSA_IndicateurAno(RPS rps, int NoSeq)
        {
            string indicano = string.Empty;
            try
            {
                List<List<object>> liste = _base.Selection(string.Format(Requete.SELECT_INDICANOMALIE_RPSA, rps.NoBs));

                if(liste.Count == 0)
                {
                    indicano = "0";
                }
                else
                {
                    indicano = "1";
                }

                return indicano.PadLeft(1);
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_IndicateurAno");
            }
        }

        /// <summary>
        /// Six one-character values concatenated in a set order, each empty one becoming a space.
        /// The block is six characters wide as long as each value has at most one character.
        /// </summary>
        public string Rec_RPSA_AVQ(RPS obj)
        {
            string reponse = string.Empty;
            StringBuilder avq = new StringBuilder();
            avq.EnsureCapacity(10);
            try
            {
                avq.Append(obj.AvQhab.PadLeft(1));
                avq.Append(obj.AvQLoco.PadLeft(1));
                avq.Append(obj.AvQAlim.PadLeft(1));
                avq.Append(obj.AvQConti.PadLeft(1));
                avq.Append(obj.AvQComport.PadLeft(1));
                avq.Append(obj.AVQCom.PadLeft(1));

                reponse = avq.ToString();
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_AVQ");
            }
            finally
            {
                avq.Remove(0, avq.Length);
            }
        }
        /// <summary>
        /// Right-aligned in three characters with spaces, so 7 gives two spaces then 7.
        /// Rec_RPSA_DemJPres and Rec_RPSA_NbjPres below use the same padding.
        /// </summary>
        public string Rec_RPSA_NbJIsoTher(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.NbjIsoThera.ToString().PadLeft(3);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_NbJIsoTher");
            }
        }
        public string Rec_RPSA_DemJPres(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.NbEmjPres.ToString().PadLeft(3);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_DemJPres");
            }
        }

        public string Rec_RPSA_NbjPres(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.NbJPres.ToString().PadLeft(3);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_NbjPres");
            }
        }

        /// <summary>
        /// Counts the days of the sequence inclusively: a start on 1 January and an end on 10
        /// January give 9 + 1 = 10, written 010. Values above 999 are capped at 999. An unset
        /// start, or an end before the start, gives three spaces. An unset end also gives spaces,
        /// since the default date precedes any real start.
        /// </summary>
        public string Rec_RPSA_NbjSeq(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                if (obj.DateDebSeq != default(DateTime))
                {
                    TimeSpan ts;
                    if (obj.DateFinSeq >= obj.DateDebSeq)
                    {
                        ts = obj.DateFinSeq.Subtract(obj.DateDebSeq);

                        if (ts.Duration().TotalDays + 1 > 999)
                            reponse = "999";
                        else
                            reponse = (ts.Duration().TotalDays + 1).ToString().PadLeft(3, '0');
                    }
                    else
                    {
                        reponse = "   ";
                    }
                }
                else
                {
                    reponse = "   ";
                }

            }
            catch
            {
                reponse = "   ";
            }

            return reponse;
        }

        /// <summary>
        /// Month then year, both zero-padded, so an end date in March 2021 gives 032021. An unset
        /// end date gives six spaces.
        /// </summary>
        public string Rec_RPSA_MoisAnFinSeq(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                if (obj.DateFinSeq != default(DateTime))
                {
                    reponse = obj.DateFinSeq.Month.ToString().PadLeft(2, '0') + obj.DateFinSeq.Year.ToString().PadLeft(4, '0');
                }
                else
                {
                    reponse = "      ";
                }
            }
            catch
            {
                reponse = string.Empty.PadLeft(6);
            }

            return reponse;
        }

        /// <summary>
        /// Returns 1 when the sequence ends on DatSor and 2 otherwise. Two unset dates compare
        /// equal and also give 1. The comparison uses full DateTime values, so a difference in time
        /// of day counts as different.
        /// </summary>
        public string Rec_RPSA_IndDerSeq(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                if (obj.DatSor == obj.DateFinSeq)
                {
                    reponse = "1";
                }
                else
                {
                    reponse = "2";
                }
            }
            catch
            {
                reponse = " ";
            }

            return reponse;
        }
        /// <summary>
        /// Recomputes Rec_RPSA_DelaiDebSeqDatEnt and derives the flag from it. A zero delay,
        /// meaning the sequence starts on the entry day, gives 1. Four spaces, meaning unset or
        /// inconsistent dates, give a space. Any other delay gives 2.
        /// </summary>
        public string Rec_RPSA_IndPremSeq(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                switch (Rec_RPSA_DelaiDebSeqDatEnt(obj))
                {
                    case "0000":
                        reponse = "1";
                        break;
                    case "    ":
                        reponse = " ";
                        break;
                    default:
                        reponse = "2";
                        break;
                }

                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_IndPremSeq");
            }
        }

        /// <summary>
        /// Days from séjour entry to sequence start, zero-padded to four: entry on 1 January and
        /// start on 15 January give 0014. Delays above 9999 are capped at 9999. Four spaces are
        /// returned when either date is unset or the start precedes the entry, and
        /// Rec_RPSA_IndPremSeq tests for exactly that string.
        /// </summary>
        public string Rec_RPSA_DelaiDebSeqDatEnt(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                if (obj.DateDebSeq != default(DateTime))
                {
                    if (obj.DatEntSej != default(DateTime))
                    {
                        TimeSpan ts;
                        if (obj.DateDebSeq >= obj.DatEntSej)
                        {
                            ts = obj.DateDebSeq.Subtract(obj.DatEntSej);

                            if (ts.Duration().TotalDays > 9999)
                                reponse = "9999";
                            else
                                reponse = ts.Duration().TotalDays.ToString().PadLeft(4, '0');
                        }
                        else
                        {
                            reponse = "    ";
                        }
                    }
                    else
                    {
                        reponse = "    ";
                    }
                }
                else
                {
                    reponse = "    ";
                }

            }
            catch
            {
                reponse = "    ";
            }

            return reponse;
        }

        /// <summary>
        /// Formats the static sequence counter with three digits, so 2 gives 002. The value is
        /// whatever Generer_RPSA last set.
        /// </summary>
        public String Rec_RPSA_NoSequence()
        {
            try
            {

                return noSequence.ToString().PadLeft(3, '0');

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_NoSequence");
            }

        }
        public String Rec_RPSA_InfoMvt(RPS obj)
        {

            string reponse = string.Empty;
            StringBuilder infomvt = new StringBuilder();
            infomvt.EnsureCapacity(15);

            try
            {
                infomvt.Append(obj.ModEnt.PadLeft(1));
                infomvt.Append(obj.Prov.PadLeft(1));
                infomvt.Append(obj.ModSor.PadLeft(1));
                infomvt.Append(obj.Dest.PadLeft(1));
                infomvt.Append(obj.NoSecteur.PadLeft(5));
                infomvt.Append(obj.ModLegSoins.PadLeft(1));
                infomvt.Append(obj.IndSoressai.PadLeft(1));

                reponse = infomvt.ToString();
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_InfoMvt");
            }
            finally
            {
                infomvt.Remove(0, infomvt.Length);
            }
        }
        /// <summary>
        /// Formats the static séjour counter with six digits, so 42 gives 000042, which is the
        /// width ExporterSta reads at offset 59.
        /// </summary>
        public String Rec_RPSA_NoSejour()
        {

            try
            {
                return noSejour.ToString().PadLeft(6, '0');

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_NoSejour");
            }

        }
        /// <summary>
        /// Left-pads with zeros, then keeps the first two characters: 1 gives 01, 123 gives 12, and
        /// an empty value gives 00.
        /// </summary>
        public string Rec_RIM_FormActivite(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.FormAct.PadLeft(2, '0').Substring(0, 2);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_FormActivite");
            }
        }
        /// <summary>
        /// Same two-character rule applied to RPA records.
        /// </summary>
        public string Rec_RIM_FormActivite(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.FormAct.PadLeft(2, '0').Substring(0, 2);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_FormActivite");
            }
        }

        /// <summary>
        /// Right-aligns the postal code in five characters, then replaces it with the code
        /// Transcod_CP finds in ReferenceDir\codegeog.tab. A new CodeGeo is built and given that
        /// path for every record.
        /// </summary>
        public string Rec_RIM_CodeGeoRPS(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.CodPost.PadLeft(5);
                return Transcod_CP(this.ReferenceDir + "\\codegeog.tab", reponse);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_CodeGeoRPS");
            }
        }
        /// <summary>
        /// Same postal-code replacement for RPA records, using the same reference file.
        /// </summary>
        public string Rec_RIM_CodeGeoRPA(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.CodPost.PadLeft(5);
                return Transcod_CP(this.ReferenceDir + "\\codegeog.tab", reponse);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_CodeGeoRPS");
            }
        }

        /// <summary>
        /// One character, a space when empty; the value is copied without any check here.
        /// </summary>
        public string Rec_RIM_SexeRPS(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.Sexe.PadLeft(1);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_SexeRPS");
            }
        }

        public string Rec_RIM_SexeRPA(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.Sexe.PadLeft(1);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_SexeRPA");
            }
        }

        /// <summary>
        /// Age at séjour entry in a six-character field. Years take the first three characters
        /// (zero-padded, then three spaces) when at least a year has passed; otherwise days take
        /// the last three. Years are the difference of calendar years, so birth on 1 December 2000
        /// and entry on 1 January 2002 give 002 although the span is 396 days. Years above 999 are
        /// capped. Unset or reversed dates give six spaces.
        /// </summary>
        public string Rec_RPSA_Ages(RPS obj)
        {
            string reponse = string.Empty;

            try
            {
                TimeSpan diffDate;
                int anneeDiff;
                reponse = string.Empty.PadLeft(6);
                if (obj.DatEntSej >= obj.DatNaiss)
                {
                    if (obj.DatEntSej != default(DateTime))
                    {
                        if (obj.DatNaiss != default(DateTime))
                        {
                            diffDate = obj.DatEntSej.Subtract(obj.DatNaiss);

                            // Covers a birth in a leap year before 29 February with a span under
                            // 366 days. There the 365-day threshold is reached one day before the
                            // first birthday, so birth on 10 January 2000 and entry on 9 January
                            // 2001 stay in the days branch and give three spaces then 365.
                            bool moinsUnAnBissextile = DateTime.IsLeapYear(obj.DatNaiss.Year)
                                && obj.DatNaiss < new DateTime(obj.DatNaiss.Year, 2, 29)
                                && diffDate.TotalDays < 366;

                            if (diffDate.TotalDays >= 365 && !moinsUnAnBissextile)
                            {
                                anneeDiff = (obj.DatEntSej.Year - obj.DatNaiss.Year);

                                if (anneeDiff > 999)
                                {
                                    anneeDiff = 999;
                                }

                                reponse = anneeDiff.ToString().PadLeft(3, '0') + string.Empty.PadLeft(3);
                            }
                            else
                            {
                                reponse = string.Empty.PadLeft(3) + diffDate.TotalDays.ToString().PadLeft(3, '0');
                            }
                        }
                    }
                }
            }
            catch
            {
                reponse = string.Empty.PadLeft(6);
            }

            return reponse;
        }

        /// <summary>
        /// Passes CalcIDSej the encrypted IPP followed by the letter C, together with the séjour
        /// entry date, and returns its five characters.
        /// </summary>
        public string Rec_RPSA_IDSejour(RPS obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = CalcIDSej(this.Rec_RIM_IPP_CryptoRPS(obj) + "C", obj.DatEntSej);
                return reponse;

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_IDSejour");
            }
        }

        /// <summary>
        /// Right-aligns the IPP in 20 characters with spaces, encrypts it with a new CryptIPP and
        /// keeps the first 16 characters of the result. A null IPP or a result shorter than 16
        /// characters throws and is rewrapped.
        /// </summary>
        public string Rec_RIM_IPP_CryptoRPS(RPS obj)
        {
            CryptIPP oCryptIPP = new CryptIPP();
            try
            {
                return oCryptIPP.GetIPPCrypt(obj.Ipp.PadLeft(20)).Substring(0, 16);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_IPP_Crypto");
            }
        }
        /// <summary>
        /// Same rule for RPA records: 20 characters go in, 16 characters are kept.
        /// </summary>
        public string Rec_RIM_IPP_CryptoRPA(RPA obj)
        {
            CryptIPP oCryptIPP = new CryptIPP();
            try
            {
                return oCryptIPP.GetIPPCrypt(obj.Ipp.PadLeft(20)).Substring(0, 16);

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RIM_IPP_Crypto");
            }
        }
        /// <summary>
        /// A 24-character header when each part fits: FinessJur right-aligned in 9, the literal
        /// P29, NoFormat in 3 and FinessGeo in 9. ExporterSta copies the first nine characters, the
        /// FinessJur part, into sta.txt.
        /// </summary>
        public String Rec_RPSA_entete_RPSA(RPS obj)
        {

            string reponse = string.Empty;
            StringBuilder entete = new StringBuilder();
            entete.EnsureCapacity(30);

            try
            {
                entete.Append(obj.FinessJur.PadLeft(9));
                entete.Append("P29");
                entete.Append(obj.NoFormat.PadLeft(3));
                entete.Append(obj.FinessGeo.PadLeft(9));

                reponse = entete.ToString();
                return reponse;

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_RPSA_entete_RPSA");
            }
            finally
            {
                entete.Remove(0, entete.Length);
            }
        }

        /// <summary>
        /// One character for R3A, unlike the two-character RPSA count, so a count of 10 or more
        /// widens the line.
        /// </summary>
        public string Rec_R3A_NbDiag(RPA obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.NbDiag.ToString().PadLeft(1);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_NbDiag");
            }
        }

        /// <summary>
        /// Seven characters when each part fits: NaturAct 1, LieuAct right-aligned in 3, CatProFint
        /// 1, NbInterv 1 and InactivLib 1.
        /// </summary>
        public string Rec_R3A_ActInfo(RPA obj)
        {
            string reponse = string.Empty;
            StringBuilder actInfo = new StringBuilder();
            actInfo.EnsureCapacity(12);

            try
            {
                actInfo.Append(obj.NaturAct.PadLeft(1));
                actInfo.Append(obj.LieuAct.PadLeft(3));
                actInfo.Append(obj.CatProFint.PadLeft(1));
                actInfo.Append(obj.NbInterv.ToString().PadLeft(1));
                actInfo.Append(obj.InactivLib.PadLeft(1));

                reponse = actInfo.ToString();

                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_ActInfo");
            }
            finally
            {
                actInfo.Remove(0, actInfo.Length);
            }
        }

        /// <summary>
        /// Same 0 or 1 rule as the RPSA indicator, using SELECT_INDICANOMALIE_R3A on the RPA's
        /// NoBs.
        /// </summary>
        string Rec_R3A_IndicateurAno(RPA rpa)
        {
            string indicano = string.Empty;
            try
            {
                List<List<object>> liste = _base.Selection(string.Format(Requete.SELECT_INDICANOMALIE_R3A, rpa.NoBs));

                if (liste.Count == 0)
                {
                    indicano = "0";
                }
                else
                {
                    indicano = "1";
                }

                return indicano.PadLeft(1);
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_IndicateurAno");
            }
        }

        /// <summary>
        /// Month and year of the act, so March 2021 gives 032021. Unlike the RPSA month field there
        /// is no test for an unset date here, so a default DatAct gives 010001.
        /// </summary>
        public string Rec_R3A_MoisAnDatAct(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.DatAct.Month.ToString().PadLeft(2, '0') + obj.DatAct.Year.ToString().PadLeft(4, '0');
            }
            catch
            {
                reponse = string.Empty.PadLeft(6);
            }

            return reponse;
        }

        /// <summary>
        /// NoBs zero-padded to eight digits, so 57 gives 00000057, the same form as the keys in
        /// rpa.ctla.
        /// </summary>
        public string Rec_R3A_NoOrdre(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.NoBs.ToString().PadLeft(8, '0');

                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_NoOrdre");
            }
        }
        /// <summary>
        /// Right-aligned in five characters with spaces. PadLeft does not truncate, so a longer
        /// value widens the line.
        /// </summary>
        public string Rec_R3A_NoSect(RPA obj)
        {
            string reponse = string.Empty;

            try
            {
                reponse = obj.NoSecteur.PadLeft(5);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_NoSect");
            }
        }
        public string Rec_R3A_ModeLegalSoins(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = obj.ModLegSoins.PadLeft(1);
                return reponse;
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_ModeLegalSoins");
            }
        }

        /// <summary>
        /// Same age rule as Rec_RPSA_Ages, measured at the act date instead of the séjour entry
        /// date.
        /// </summary>
        public string Rec_R3A_Ages(RPA obj)
        {
            string reponse = string.Empty;

            try
            {
                TimeSpan diffDate;
                int anneeDiff;
                reponse = string.Empty.PadLeft(6);

                if (obj.DatAct >= obj.DateNaiss)
                {
                    if (obj.DateNaiss != default(DateTime))
                    {
                        if (obj.DatAct != default(DateTime))
                        {
                            diffDate = obj.DatAct.Subtract(obj.DateNaiss);

                            bool moinsUnAnBissextile = DateTime.IsLeapYear(obj.DateNaiss.Year)
                                && obj.DateNaiss < new DateTime(obj.DateNaiss.Year, 2, 29)
                                && diffDate.TotalDays < 366;

                            if (diffDate.TotalDays >= 365 && !moinsUnAnBissextile)
                            {
                                anneeDiff = (obj.DatAct.Year - obj.DateNaiss.Year);

                                if (anneeDiff > 999)
                                {
                                    anneeDiff = 999;
                                }

                                reponse = anneeDiff.ToString().PadLeft(3, '0') + string.Empty.PadLeft(3);
                            }
                            else
                            {
                                reponse = string.Empty.PadLeft(3) + diffDate.TotalDays.ToString().PadLeft(3, '0');
                            }
                        }
                    }
                }
            }
            catch
            {
                reponse = string.Empty.PadLeft(6);
            }

            return reponse;
        }
        /// <summary>
        /// Same identifier rule as the RPSA one, using the act date as the date input.
        /// </summary>
        public string Rec_R3A_IDSejour(RPA obj)
        {
            string reponse = string.Empty;
            try
            {
                reponse = CalcIDSej(this.Rec_RIM_IPP_CryptoRPA(obj) + "C", obj.DatAct);
                return reponse;

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_IDSejour");
            }
        }
        /// <summary>
        /// Same 24-character layout as the RPSA header, but with the literal P30.
        /// </summary>
        public String Rec_R3A_entete_R3A(RPA obj)
        {

            string reponse = string.Empty;
            StringBuilder entete = new StringBuilder();
            entete.EnsureCapacity(30);

            try
            {
                entete.Append(obj.FinessJur.PadLeft(9));
                entete.Append("P30");
                entete.Append(obj.NoFormat.PadLeft(3));
                entete.Append(obj.FinessGeo.PadLeft(9));

                reponse = entete.ToString();
                return reponse;

            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Rec_R3A_entete_R3A");
            }
            finally
            {
                entete.Remove(0, entete.Length);
                entete = null;
            }
        }


        /// <summary>
        /// Entry point for RPA. It passes the same four settings to ControlRIM, runs ControlRPA,
        /// then builds rpa.r3a, rpa.ctla and the CtlaLog XML. Unlike AnonymiserRPS it does not call
        /// VerificationBaseExist, so the database has to exist before this call.
        /// </summary>
        public void AnonymiserRPA()
        {
            try
            {
                ControlRIM oCtlRim = new ControlRIM();
                oCtlRim.ConnectionString = this.ConnectionString;
                oCtlRim.FileToProcess = this.FileToProcess;
                oCtlRim.OutputDir = this.OutputDir;
                oCtlRim.ReferenceDir = this.ReferenceDir;
                PivoineManager.trace("debut control rpa");
                oCtlRim.ControlRPA();
                PivoineManager.trace("fin control rpa");
                PivoineManager.trace("debut création fichier anonymes r3aé");
                CreerFicAnonymesR3A();
                PivoineManager.trace("fin création fichier anonymes r3aé");
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Anonymisation des RPA");
            }
        }
    }
}
