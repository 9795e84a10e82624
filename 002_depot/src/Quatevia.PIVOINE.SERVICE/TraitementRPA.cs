/*
 * Runs an RAA file through two steps in this order. Tt_Preli_RPA runs the preliminary controls
 * with rpa.ctrl.txt in Rep.Wks as result file. Anonymiser_RPA reads that file through _rpa_tt, so
 * it needs the first step to have run on the same instance. Year and quarter index must be set
 * before either call.
 */
using System;
using System.Configuration;
using Quatevia.PIVOINE.COMMON;
using Quatevia.Pmsi.Pivoine.Metier;

namespace Quatevia.PIVOINE.SERVICE
{
	/// <summary>
	/// Traitement d'un fichier RAA (activité ambulatoire) : contrôles préliminaires puis anonymisation.
	/// </summary>
	public class TraitementRPA
	{
		#region <Attributs>
		private string _rpa_tt;
		private string _repTrav;
		private string _fichierRPA;
		private int _annee;
		private int _indexcombo;
		private dsCtla _CtlaLog = new dsCtla();
		#endregion

		#region <Accesseurs>
		public dsCtla CtlaLog
		{
			get { return _CtlaLog; }
		}

		public string RepTrav
		{
			set { _repTrav = value; }
		}

		public string FichierRPA
		{
			set { _fichierRPA = value; }
		}

		public int Annee
		{
			set { _annee = value; }
		}

		public int IndexComboTrimestre
		{
			set { _indexcombo = value; }
		}
		#endregion

		/// <summary>
		/// Traitement préliminaire : longueur, caractères, format, FINESS et période de chaque acte
		/// </summary>
		public void Tt_Preli_RPA()
		{
			try
			{
				TraitementPreli preli = new TraitementPreli();
				_rpa_tt = Rep.Wks + "rpa.ctrl.txt";

				int trim;
				// Index 2 gives quarter 3, and any index outside 0 to 3 gives 0.
				Utils.CalcNoTrimestre(out trim, _indexcombo);
				preli.Annee = _annee.ToString();
				preli.Trimestre = trim.ToString();

				preli.FINESS = Moteur.ChaineNoFiness;
				preli.FileToProcess = _fichierRPA;
				preli.ErrorFile = Rep.Wks + ConfigurationSettings.AppSettings["LISTE_ERREUR_ENREGIST_PRE_RPA"];
				preli.ResultFile = _rpa_tt;
				preli.Statut = "1";

				// Matches the 91-character RAA fixed part of ControlRIM.ControlRPA, whose last
				// field, NBDIAG, is one character at offset 90.
				preli.PosNbDiag = 90;
				preli.TailleNbDiag = 1;
				preli.TailleFixe = 91;

				preli.ControlePreliminaires_RPA();
			}
			catch (Exception ex)
			{
				throw new PivoineException(ex.Message, ex, "Tt_Preli_RPA");
			}
		}

		/// <summary>
		/// Anonymisation des RAA : contrôle de format, R3A et liste CTLA
		/// </summary>
		public void Anonymiser_RPA()
		{
			try
			{
				int trim;
				Utils.CalcNoTrimestre(out trim, _indexcombo);

				AnoPsy anoPsy = new AnoPsy();
				anoPsy.Trimestre = trim.ToString();
				anoPsy.Annee = _annee.ToString();
				anoPsy.FINESS_EJ = Moteur.ChaineNoFiness;
				anoPsy.FINESS_GEO = Moteur.ChaineNoFinessGeo;
				anoPsy.FileToProcess = _rpa_tt;
				anoPsy.OutputDir = Rep.Wks;
				anoPsy.ReferenceDir = Rep.Ref;
				anoPsy.AnonymiserRPA();

				// Replaced only when AnonymiserRPA returns; on failure the previous log stays.
				_CtlaLog = anoPsy.CtlaLog;
			}
			catch (Exception ex)
			{
				// The method name and a newline go before the message, and unlike Tt_Preli_RPA the
				// original exception is not kept as inner.
				throw new Exception("Anonymiser_RPA" + Environment.NewLine + ex.Message);
			}
		}
	}
}
