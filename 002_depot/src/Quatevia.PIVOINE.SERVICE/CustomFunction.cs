namespace Quatevia.PIVOINE.SERVICE
{
	public class CustomFunction
	{
		/// <summary>
		/// Set only once the reference file has been read successfully.
		/// </summary>
		private bool DejaInit;
		private System.IO.FileStream fs;
		private System.IO.BinaryReader br;

		public CustomFunction()
		{
			DejaInit = false;
		}

		/// <summary>
		/// Libérer les ressources
		/// </summary>
		public void FreeRes()
		{
			// The fields are set to null so a second call does nothing.
			if (fs != null)
			{
				fs.Close();
				fs = null;
			}

			if (br != null)
			{
				br.Close();
				br = null;
			}
		}

		#region <Dates>

		/// <summary>
		/// Contrôle qu'une chaîne de caractères est une date valide au format JJMMAAAA,
		/// ou une date partielle acceptée (jour et mois à blanc, ou 0101 suivi d'une année à blanc).
		/// </summary>
		/// <param name="DateToControl">Texte à contrôler</param>
		/// <returns>vrai si la date est acceptée</returns>
		public bool CtlDatePsy(string DateToControl)
		{
			bool bDateRet;
			try
			{
				// The day/month order of the parse follows the current culture. A string shorter
				// than 8 characters throws here and falls to the pattern below, which then rejects
				// it.
				System.DateTime.Parse(DateToControl.Substring(0,2)+"/"+DateToControl.Substring(2,2)+"/"+DateToControl.Substring(4,4));		
				// Length is checked after parsing, so extra characters after the eighth reject an
				// otherwise valid date.
				bDateRet = (DateToControl.Length == 8);
			}	
			catch
			{		
				// Accepts exactly four blanks followed by four digits, or 0101 followed by four
				// blanks.
				bDateRet = System.Text.RegularExpressions.Regex.IsMatch(DateToControl, @"^([ ]{4}\d{4}|0101[ ]{4})$");
			}
			return bDateRet;

		}

		#endregion

		// Var prises dans le fichier de ref CIMREF.TXT pour eviter de tout replacer à chaque itération
		private System.Collections.Generic.HashSet<string> lof_diag_ref = new System.Collections.Generic.HashSet<string>();
		
		#region <Codes Diagnostiques et Actes>

		/// <summary>
		/// Maps 1 to 10 onto the digits 0 to 9, and 11 onto '+'. Zero and every other value give a
		/// blank.
		/// </summary>
		private static string hcode_cim(int ihc)
		{
			string hcode_cim = "";
			switch(ihc)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					hcode_cim=System.Convert.ToString(ihc-1);
					break;
				case 11:
					hcode_cim="+";
					break;
				default:
					hcode_cim=" ";
					break;
			}
			return hcode_cim;
		}

		private string decod_racine_cim(int hcod)
		{
			int ibi;
			int ihi=hcod;
			string decod_racine_cim;

			decod_racine_cim="";

			// This is a mixed-radix split with weights 132, 11 and 1. Example: 277 gives 2, 1, 2,
			// so "101". The last position only ranges 0 to 10, so it never yields '+'.
			ibi=hcod/132; decod_racine_cim +=hcode_cim(ibi); ihi=hcod%132;
			ibi=ihi/11; decod_racine_cim +=hcode_cim(ibi); ihi %=11;
			decod_racine_cim +=hcode_cim(ihi);
			return decod_racine_cim;
		}

		private int decod_enttab(System.IO.BinaryReader br)
		{
			int contenu;

			contenu = 0;
			// ReadChars counts characters, not bytes, so the number of bytes skipped depends on
			// the reader's encoding.
			br.ReadChars(8);
			br.ReadChars(2);
			br.ReadChars(2);
			br.ReadChars(2);
			br.ReadChars(2);
			br.ReadChars(2);
			br.ReadChars(8);
			br.ReadByte();
			// This single byte, 0 to 255, is the only value kept.
			contenu = System.Convert.ToInt16(br.ReadByte());
			br.ReadByte();
			br.ReadByte();
			br.ReadByte();
			br.ReadByte();
			return contenu;
		}

		private void decod_entsoustab(System.IO.BinaryReader br, int iNbSousTab)
		{
			// A count of zero or below skips nothing.
			for(int i=1; i<=iNbSousTab; i++)
			{
				br.ReadChars(8);
				br.ReadChars(2);
				br.ReadChars(2);
				br.ReadChars(2);
				br.ReadChars(2);
				br.ReadChars(2);
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
				br.ReadByte();
			}
		}

		/// <summary>
		/// Vérifie l'existence d'un code dans une table de référence et
		/// retourne une valeure booléenne (vrai/faux).
		/// Utilisation :
		/// ExistDiag("A020","C:\CIMREF.txt") retourne True si le code A020 existe dans le fichier CIMREF.txt
		/// </summary>
		/// <param name="sCode">Le code à rechercher</param>
		/// <param name="table_ref">Le fichier de référence à interroger</param>
		/// <returns>vrai si le code est un code valide</returns>
		public bool ExistDiag(string sCode, string table_ref)
		{
			try
			{
				// The reference is read once per instance. Later calls ignore table_ref, even when
				// it names another file.
				if (!DejaInit) 
				{
					InitRefDiagRef(table_ref);
				}
				
				// The code is trimmed but the reference entries are not. A null code throws.
				return lof_diag_ref.Contains(sCode.Trim());
			}
			catch
			{
				throw;
			}
		}

		private void InitRefDiagRef(string nomficref)
		{
			System.IO.StreamReader sr = null;

			//On lit le fichier de référence
			System.Collections.Generic.HashSet<string> codes = new System.Collections.Generic.HashSet<string>();
			try
			{
				string Record=string.Empty;
				sr = new System.IO.StreamReader(nomficref, System.Text.Encoding.Default);
				while((Record = sr.ReadLine())!=null) 
				{
					// Only the text before the first space is kept. Duplicates collapse, and a
					// blank line adds an empty entry.
					codes.Add(Record.Split(' ')[0]);
				}
				// The set is swapped in only after the whole file has been read. A failed read
				// therefore leaves DejaInit false, and the next call retries.
				lof_diag_ref = codes;
				DejaInit = true;
			}

			catch(System.Exception ex)
			{
				throw ex;
			}
			finally
			{			
				if(sr != null)
				{
					sr.Close();
					sr.Dispose();
				}
			}
		}
		#endregion
	}
}
