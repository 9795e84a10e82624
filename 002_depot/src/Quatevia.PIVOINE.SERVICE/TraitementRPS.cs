/*
 * Runs an RPS file through a sequence of steps that share instance fields: preliminary controls,
 * building the hosp_pmsi file, anonymisation, and chaining. Annee and IndexCombo must be set
 * first, because each step turns them into a year and a quarter. Tt_Preli_RPS sets the working
 * path _rps_tt, which Creer_HOSP_PMSI and Anonymiser_RPS read, so they must run after it.
 * Creer_HOSP_PMSI or the FichierHospPmsi setter supplies the hosp_pmsi path that Chainer_RPS
 * passes on, together with FichierAnoHosp. Results come back through CtlsLog, AnoLog and the two
 * counters.
 */
using System;
using System.IO;
using System.Configuration;
using Quatevia.PIVOINE.COMMON;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Quatevia.PIVOINE.SERVICE
{
	/// <summary>
	/// Description résumée de Traitement.
	/// </summary>
	public class TraitementRPS
	{
		#region <Attributs>
		/// <summary>
		/// Path of rps.ctrl.txt in the working directory. It is assigned only in Tt_Preli_RPS and
		/// stays null until then.
		/// </summary>
		private string _rps_tt;
		private string _fichierRPS;
        private string _fichierAnoHosp;
        private string _fichierhosppmsi;
        /// <summary>
        /// Both logs start as empty datasets, so their getters return an empty set until
        /// Anonymiser_RPS or Chainer_RPS replaces them.
        /// </summary>
        private dsAno _AnoLog = new dsAno();
        private dsCtls _CtlsLog = new dsCtls();
        private int _annee;
        private int _indexcombo;
        private int _nbRPSErr;
        private int _nbRPSHP;
		#endregion

		#region <Accesseurs>
        public dsAno AnoLog
        {
            get
            {
                return _AnoLog;
            }
        }

        public dsCtls CtlsLog
        {
            get
            {
                return _CtlsLog;
            }
        }

		public string FichierRPS
		{
			set
			{
				_fichierRPS = value;
			}
		}
		public string FichierAnoHosp
		{
			set
			{
				_fichierAnoHosp = value;
			}
		}

		public string FichierHospPmsi
		{
			get
			{
				return _fichierhosppmsi;
			}
			set
			{
				_fichierhosppmsi = value;
			}
		}

        public int Annee
        {
            set
            {
                _annee = value;
            }
        }

        /// <summary>
        /// Raw index that Utils.CalcNoTrimestre converts into the quarter number used by every
        /// step.
        /// </summary>
        public int IndexCombo
        {
            set
            {
                _indexcombo = value;
            }
        }

        public int NB_RPS_ERRFORMAT
        {
            get
            {
                return _nbRPSErr;
            }
        }

        public int NB_RPS_HORSPERIODE
        {
            get
            {
                return _nbRPSHP;
            }
        }


		#endregion

		public TraitementRPS()
		{
		}

		/// <summary>
		/// Traitement preliminaire
		/// Extraire tous les record d'un meme sejour demadés par le metier
		/// Compacter le numero de finness de production à 16 caracteres
		/// Copier periode
		/// </summary>
		public void Tt_Preli_RPS()
		{
			try
			{

				TraitementPreli preli = new TraitementPreli();
				// Later steps read this path, which is why Tt_Preli_RPS has to run first.
				_rps_tt = Pmsi.Pivoine.Metier.Rep.Wks + "rps.ctrl.txt";

                preli.Annee = _annee.ToString();
                int trim;
                Utils.CalcNoTrimestre(out trim, _indexcombo);
                preli.Trimestre = trim.ToString();

				preli.FINESS = Pmsi.Pivoine.Metier.Moteur.ChaineNoFiness;
				preli.FileToProcess = _fichierRPS;
                preli.ErrorFile = Pmsi.Pivoine.Metier.Rep.Wks + ConfigurationSettings.AppSettings["RAPPORT_LISTE_ERREUR_ENREGIST_PRE_RPS"];
                preli.ResultFile = Pmsi.Pivoine.Metier.Rep.Wks + ConfigurationSettings.AppSettings["FICHIER_RESULT_RPS"];

				preli.Statut = "1";

				// The diagnosis-count field starts at 148 and is 2 wide, so it ends exactly at the
				// fixed length of 150 (148 + 2 = 150). Changing one of these values means checking
				// the other two.
				preli.PosNbDiag = 148;
				preli.TailleNbDiag = 2;
                preli.TailleFixe = 150;

				//preliminaire
				preli.ControlePreliminaires_RPS();
                // The chained assignment stores each count on the static Moteur and in the local
                // field read by the getters.
                Pmsi.Pivoine.Metier.Moteur.NB_RPS_ERRFORMAT = _nbRPSErr = preli.NB_RPS_ERRFORMAT;
                Pmsi.Pivoine.Metier.Moteur.NB_RPS_HORSPERIODE = _nbRPSHP = preli.NB_RPS_HORSPERIODE;

			}
			catch (Exception ex)
			{
				// The original exception is kept as the inner exception, tagged with the step
				// name.
				throw new PivoineException(ex.Message, ex, "Tt_Preli_RPS");
			}
		}

        /// <summary>
        /// Creation du fichier hosp_pmsi pour le programme ano_psy
        /// </summary>
        public void Creer_HOSP_PMSI()
        {
            string Record = string.Empty;
            StreamReader sr = null;
            StreamWriter sw = null;

            try
            {
                string hosp_pmsi = Pmsi.Pivoine.Metier.Rep.Wks + Cst.Fichiers.hospPmsiAutogen;
                // The old output is removed first; File.Delete does not throw when the file is
                // absent.
                System.IO.File.Delete(hosp_pmsi);
                //read file
                sr = new StreamReader(_rps_tt, System.Text.Encoding.Default);

                // open the file for writing
                sw = new StreamWriter(hosp_pmsi, false, System.Text.Encoding.Default);

                while ((Record = sr.ReadLine()) != null)
                {
                    // Each input line must hold at least 77 characters, or Substring throws and
                    // the catch below rethrows. The 20 characters at offset 57 are written twice,
                    // so a field X becomes the 40-character line XX.
                    sw.WriteLine("{0}{1}", Record.Substring(57, 20), Record.Substring(57, 20));
                }

                // The path is set only after the whole file has been copied, so a failed run
                // leaves the previous value for Chainer_RPS.
                _fichierhosppmsi = hosp_pmsi;

            }
            catch (Exception ex)
            {
				//Nouvelle ecriture pour tenir compte du graphe d'erreur
                throw new Exception("Creer_HOSP_PMSI" + System.Environment.NewLine + ex.Message);
            }
            finally
            {
                // Closing the writer flushes the buffered lines to disk.
                if (sr != null) sr.Close();
                if (sw != null) sw.Close();
            }
        }

		/// <summary>
		/// Anonymiser Rdsm 
		/// </summary>
		public void Anonymiser_RPS()
		{
				
			AnoPsy anoPsy = null;
            try
            {
                int trim;

                Utils.CalcNoTrimestre(out trim, _indexcombo);

                anoPsy = new AnoPsy();
                anoPsy.Trimestre = trim.ToString();
                anoPsy.Annee = _annee.ToString();
                anoPsy.FINESS_EJ = Pmsi.Pivoine.Metier.Moteur.ChaineNoFiness;
                anoPsy.FINESS_GEO = Pmsi.Pivoine.Metier.Moteur.ChaineNoFinessGeo;
                anoPsy.FileToProcess = _rps_tt;
                anoPsy.OutputDir = Pmsi.Pivoine.Metier.Rep.Wks;
                anoPsy.ReferenceDir = Pmsi.Pivoine.Metier.Rep.Ref;
                anoPsy.AnonymiserRPS();

                // The anonymiser's control log replaces the one exposed through CtlsLog.
                _CtlsLog = anoPsy.CtlsLog;
            }
            catch(Exception ex)
            {
                //Nouvelle ecriture pour tenir compte du graphe d'erreur
				throw new Exception("Anonymiser_RPS" + System.Environment.NewLine + ex.Message);
            }
		}

		public void Chainer_RPS()
		{
            ChainagePsy chn = null;

			try
			{
				
				chn = new ChainagePsy();
                int trim;

                Utils.CalcNoTrimestre(out trim, _indexcombo);

				chn.chaineFINESS_EJ = Pmsi.Pivoine.Metier.Moteur.ChaineNoFiness;
                chn.chaineFINESS_GEO = Pmsi.Pivoine.Metier.Moteur.ChaineNoFinessGeo;
				chn.chaineOutputDir = Pmsi.Pivoine.Metier.Rep.Wks;
                chn.chaineLogFile = Pmsi.Pivoine.Metier.Rep.Log + ConfigurationSettings.AppSettings["RAPPORT_CHAINAGE_SEJOUR"];
				chn.chaineReferenceDir = Pmsi.Pivoine.Metier.Rep.Ref;
				chn.chaineResultFile = Pmsi.Pivoine.Metier.Rep.Wks + "chainage.ano.txt";
				// These two paths come from the FichierAnoHosp setter and from Creer_HOSP_PMSI or
				// the FichierHospPmsi setter. They are null if neither has run.
				chn.AnoHosp_File = _fichierAnoHosp;
				chn.chaineHospPMSI_File = _fichierhosppmsi;
                chn.chaineFicTra = Pmsi.Pivoine.Metier.Rep.Wks + "tra.txt";
                PivoineManager.trace("debut création ano");
				chn.chaineRepTrav = Pmsi.Pivoine.Metier.Rep.Travail;
				chn.CreerANO();
				// The chaining log replaces the empty set exposed through AnoLog.
				_AnoLog=chn.AnoLog;
                PivoineManager.trace("fin création ano");


			}
			catch(Exception ex)
			{
                //Nouvelle ecriture pour tenir compte du graphe d'erreur
				throw new Exception("Chainer_RPS" + System.Environment.NewLine + ex.Message);
			}
		}
	}
}
