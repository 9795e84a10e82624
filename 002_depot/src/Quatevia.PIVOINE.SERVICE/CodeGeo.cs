/*
 * Converts a five-character postal code into a five-character geographic code. CodePost2CodeGeo
 * rejects malformed or excluded codes with "99999" and returns listed "99" codes as they are.
 * Other codes are looked up in a binary table file. A two-byte index entry selected from the first
 * three characters gives a range of four-byte records. The records are scanned for the last two
 * digits, and the matching record's 24-bit value is turned into characters by recodeg. The public
 * flag bCodeGeoOK is shared state that CodePost2CodeGeo only ever sets to false, on each early
 * rejection.
 */
using System;
using System.Text;
using System.IO;	// pour FileStream
using System.Text.RegularExpressions;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>Service d'accès aux tables de correspondance </summary>
    public class CodeGeo
    {
        /// <summary>self descriptive</summary>
        public bool bCodeGeoOK = true;

        /// <summary>Constructeur</summary>
        public CodeGeo() { }

        #region méthodes privées

        /// <summary>self descriptive</summary>
        private string recodeg(long trCP)
        {
            // Mixed-radix split: the first digit has weight 25289 (19 × 1331), the second has base
            // 19, and the last three have base 11, each read from its own row of sTabDigit.
            string sCodeResult = string.Empty;
            long nCodGeo = trCP;
            long[] nPoids = { 25289, 1331, 121, 11, 1 };

            string[] sTabDigit = {"0123456789        ","0123456789ABCDEFGHJ","0123456789C      ",
                      "0123456789A       ","0123456789A       "};

            // Example: 3140 gives 3140/25289=0 → "0", 3140/1331=2 → "2" rem 478, 478/121=3 → "3"
            // rem 115, 115/11=10 → "A" rem 5, then "5", so "023A5".
            for (int i = 0; i < 5; i++)
            {

                // calcul de la valeur du chiffre sur le rg i
                sCodeResult += sTabDigit[i].Substring((int)(nCodGeo / nPoids[i]), 1);

                // reste de la division du chiffre sur le rg i
                nCodGeo = nCodGeo % nPoids[i];

            }

            return sCodeResult;
        }
        #endregion

        #region méthodes internes

        /// <summary>conversion code postal en code géographique
        /// </summary>
        /// <param name="CodePost">Code postal</param>
        /// <param name="TabBin">Chemin d'accès au fichier tabbin</param>
        /// <returns>Code géographique correspondant</returns>
        public string CodePost2CodeGeo(string CodePost, string TabBin)
        {
            // Uppercasing first lets "2a"/"2b" pass the pattern below.
            string sCP = CodePost.ToUpper();

            // Membership in this list is tested only for codes starting with "99".
            string[] CodesSpeciaux = { "99100", "99101", "99102", "99103", "99104", "99105", "99106", "99107",
	                               "99108", "99109", "99110", "99111", "99112", "99113", "99114", "99116",
	                               "99117", "99118", "99119", "99120", "99121", "99122", "99123", "99125",
	                               "99126", "99127", "99128", "99129", "99130", "99131", "99132", "99133",
	                               "99134", "99135", "99136", "99137", "99138", "99139", "99140", "99144",
	                               "99145", "99148", "99151", "99155", "99156", "99157", "99201", "99203",
	                               "99204", "99205", "99206", "99207", "99208", "99212", "99213", "99214",
	                               "99215", "99216", "99217", "99219", "99220", "99222", "99223", "99224",
	                               "99225", "99226", "99227", "99229", "99231", "99234", "99235", "99236",
	                               "99238", "99239", "99240", "99241", "99242", "99243", "99246", "99247",
	                               "99248", "99249", "99250", "99251", "99252", "99253", "99254", "99255",
	                               "99256", "99257", "99258", "99259", "99260", "99261", "99262", "99301",
	                               "99302", "99303", "99304", "99306", "99308", "99309", "99310", "99311",
                                   "99312", "99313", "99314", "99315", "99316", "99317", "99318", "99319", 
                                   "99321", "99322", "99323", "99324", "99326", "99327", "99328", "99329",
                                   "99330", "99331", "99332", "99333", "99334", "99335", "99336", "99337",
                                   "99338", "99339", "99340", "99341", "99342", "99343", "99344", "99345",
                                   "99346", "99347", "99348", "99350", "99351", "99352", "99389", "99390",
                                   "99391", "99392", "99393", "99394", "99395", "99396", "99397", "99398",
                                   "99399", "99401", "99404", "99405", "99406", "99407", "99408", "99409",
                                   "99410", "99411", "99412", "99413", "99414", "99415", "99416", "99417",
                                   "99418", "99419", "99420", "99421", "99422", "99423", "99424", "99425",
                                   "99426", "99427", "99428", "99429", "99430", "99431", "99432", "99433",
                                   "99434", "99435", "99436", "99437", "99438", "99439", "99440", "99441",
                                   "99442", "99501", "99502", "99503", "99505", "99506", "99507", "99508",
                                   "99509", "99510", "99511", "99512", "99513", "99514", "99515", "99516",
                                   "99517", "99999" };

            FileStream fTabBin = null;
            BinaryReader binTabBin = null;
            bool bCPOK;
            string CP2GEO;
 
            try
            {
	            // Accepts two digits or "2A"/"2B", followed by exactly three digits.
	            if ( !Regex.IsMatch( sCP, @"^(\d{2}|[2][AB])\d{3}$" ) )
	            {
		            bCodeGeoOK = false;
		            return "99999";
	            }

	            if ( sCP.StartsWith( "96" ) )
	            {
		            bCodeGeoOK = false;
		            return "99999";
	            }

	            if ( sCP.StartsWith( "00" ) )
	            {
		            bCodeGeoOK = false;
		            return "99999";
	            }

	            // -- cas spécial de dom tom code postal inconnu
	            if ( sCP.StartsWith( "99" ) )
	            {
		            // A listed "99" code is returned unchanged without reading the file.
		            if( System.Array.IndexOf( CodesSpeciaux, sCP ) == -1 )
		            {
			            bCodeGeoOK = false;
			            return "99999";
		            }
		            else
			            return sCP;
	            }

	            // -- récupération du code géo associé au code postal
	            //    recherche binaire dans tabbin.loc
                fTabBin = new FileStream(TabBin, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Only ReadByte and ReadBytes are used, so the chosen encoding does not affect the
                // bytes read.
                binTabBin = new BinaryReader( fTabBin, Encoding.Default ); // On Lit le fichier avec encodage par defaut = ISO 8859-1, meme que tabbin.loc

                try
                {
                    const int iPosOrigIndex = 64; // origine section Index dans le fichier
                    const int iLenIndex = 2;   // longueur section Index
                    int iBeginIndex = 0;
                    const int iPosOrigUtil = 1020; // origine section Utile dans le fichier
                    const int iLenUtil = 4;   // longueur section Utile

                    byte[] byteFileIndex;

                    // Picks the index slot: "75008" gives 750+20=770, "2A004" gives 300, "2B123"
                    // gives 311, and "13100" gives 131.
                    if ( string.Compare( sCP, 0, "30", 0, 2) >= 0 )
		                iBeginIndex = Convert.ToInt32(sCP.Substring(0, 3)) + 20;
	                else if ( string.Compare( sCP, 0, "2A", 0, 2) == 0 )
		                iBeginIndex = Convert.ToInt32("30" + sCP.Substring(2, 1));
	                else if ( string.Compare( sCP, 0, "2B", 0, 2) == 0 )
		                iBeginIndex = Convert.ToInt32("31" + sCP.Substring(2, 1));
	                else
                        iBeginIndex = Convert.ToInt32(sCP.Substring(0, 3));

                    // Slots are two bytes from offset 64; slot 770 starts at 769*2+64=1602.
                    int iPosInFileIndex = (iBeginIndex - 1) * iLenIndex + iPosOrigIndex;
                    fTabBin.Seek(iPosInFileIndex, SeekOrigin.Begin);

                    // Big-endian 16-bit start of the record range; the next slot's value, read
                    // just after, is its end.
                    int iBegin1 = binTabBin.ReadByte()*256 + binTabBin.ReadByte();
                    int iEnd1 = binTabBin.ReadByte() * 256 + binTabBin.ReadByte();
		
                    // An equal start and end means no records for this prefix.
                    if (iEnd1 - iBegin1 != 0 )
                    {
                        byteFileIndex = new byte[(iEnd1 - iBegin1) * iLenUtil];
                        // Records begin at 1020*2+64=2104, four bytes each, so record n is at
                        // 2104+n*4.
                        fTabBin.Seek(iPosOrigUtil * iLenIndex + iBegin1 * iLenUtil + iPosOrigIndex, SeekOrigin.Begin);
                        byteFileIndex = binTabBin.ReadBytes((iEnd1 - iBegin1) * iLenUtil);
		
                        // The first byte of each record holds the last two digits of the postal
                        // code.
                        int arr = Convert.ToInt32(sCP.Substring(3, 2));
                        int idx2 = 0;
                        // bCPOK stays true while no match is found; the loop moves by whole
                        // records until a match or the end of the range.
                        bCPOK = !(byteFileIndex[idx2] == arr);
                        while (bCPOK && idx2 < (iEnd1 - iBegin1) * iLenUtil)
                        {
                            idx2 = idx2 + iLenUtil;
                            if (idx2 < (iEnd1 - iBegin1) * iLenUtil)
                                bCPOK = !(byteFileIndex[idx2] == arr);
                        }
                        if (idx2 < (iEnd1 - iBegin1) * iLenUtil)
                        {
                            // The three remaining bytes form a big-endian 24-bit value for
                            // recodeg.
                            long lCodeGeo = (byteFileIndex[idx2 + 1] * 256 * 256 + byteFileIndex[idx2 + 2] * 256) + byteFileIndex[idx2 + 3];
                            CP2GEO = recodeg(lCodeGeo);
                        }
                        else
                        {
                            // No matching record: the first two characters plus "999" are
                            // returned.
                            CP2GEO = sCP.Substring(0, 2) + "999";
                        }
                    }
                    else
                    {
                        CP2GEO = sCP.Substring(0, 2) + "999";
                    }
                }
                finally
                {
                    // Reader then stream are closed whether the lookup succeeds or throws.
                    binTabBin.Close();
                    fTabBin.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file or a read past its end, is rethrown as a
                // plain Exception with the caught message and that exception's own inner
                // exception.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return CP2GEO;
        }
        #endregion
    }
}
