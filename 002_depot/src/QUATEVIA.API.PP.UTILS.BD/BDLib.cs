using System;
using System.Data;
using System.IO;
using System.Data.OleDb;

namespace QUATEVIA.API.PP.UTILS.BD
{
    /// <summary>
    /// title	: BDLib
    /// description	: Acces aux données relationnelle
    /// version	: 1.0
    /// </summary>
    public class BDLib
    {
        #region Construction - Destruction
        /// <summary>
        /// Every call builds its own connection or adapter from this string, so a change through
        /// ConnectionString applies from the next call on.
        /// </summary>
        private string sConnectionBase;

        /// <summary>
        /// Chaine de connexion de la base de données
        /// </summary>
        /// <returns>Chaine de connexion actuelle</returns>
        public string ConnectionString
        {
            get { return sConnectionBase; }
            set { sConnectionBase = value; }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="sCnxString">Chaine de connexion initiale</param>
        public BDLib(string sCnxString)
        {
            sConnectionBase = sCnxString;
        }

        #endregion
        #region méthodes publiques

        /// <summary>
        /// Exécution d'une requête sélection avec résultat en dataset
        /// </summary>
        /// <param name="sRequete">Requête</param>
        /// <param name="sNomTable">Nom de la table résultat</param>
        /// <returns>Dataset correspondant</returns>
        public DataSet doREQ_SEL_DS(string sRequete, string sNomTable)
        {
            try
            {
                // The adapter opens and closes its own connection around Fill, so no connection
                // object is managed here.
                OleDbDataAdapter da = new OleDbDataAdapter(sRequete, ConnectionString);
                DataSet vDataSet = new DataSet();
                da.Fill(vDataSet, sNomTable);
                da.Dispose();
                return vDataSet;
            }
            catch (Exception ex)
            {
                throw new BDLibException(ex.Message, ex.InnerException);
            }
        }
        /// <summary>
        /// Exécution d'une requête sélection avec résultat en datatable
        /// </summary>
        /// <param name="sRequete">Requête</param>
        /// <param name="sNomTable">Nom de la table résultat</param>
        /// <returns>Datatable correspondante</returns>
        public DataTable doREQ_SEL_DT(string sRequete, string sNomTable)
        {
            try
            {
                OleDbDataAdapter da = new OleDbDataAdapter(sRequete, ConnectionString);
                DataSet vDataSet = new DataSet();
                da.Fill(vDataSet, sNomTable);
                // Fill named the result table sNomTable, so looking it up by that same name finds
                // it.
                DataTable vDataTable = vDataSet.Tables[sNomTable];
                da.Dispose();
                return vDataTable;
            }
            catch (Exception ex)
            {
                throw new BDLibException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Exécution d'une requête action
        /// </summary>
        /// <param name="sRequete">Requête</param>
        public void doREQ_ACT(string sRequete)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionString))
            {
                // Any failure of a statement starting with uppercase "DROP" is swallowed, so
                // dropping a missing table is not an error; the prefix test is case-sensitive.
                // Other failures put the statement text before the message.
                try
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand(sRequete, conn);
                    cmd.CommandTimeout = 0; // pas de timeout
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    // erreur : si c'est drop, on passe directement !
                    if (!sRequete.StartsWith("DROP"))
                        throw new BDLibException(sRequete + System.Environment.NewLine + ex.Message, ex.InnerException);
                }

            }
        }
        /// <summary>
        /// Exécution d'une requête renvoyant une seule valeur en retour
        /// </summary>
        /// <param name="sRequete">La requête à executer</param>
        /// <returns>La valeur renvoyée en objet générique</returns>
        public virtual object doREQ_SEL(string sRequete)
        {
            // Stays null when the query returns no row; a null first column comes back as
            // DBNull.Value.
            object o = null;
            using (OleDbConnection conn = new OleDbConnection(ConnectionString))
            {
                try
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand(sRequete, conn);
                    try
                    {
                        cmd.CommandTimeout = 0; // pas de timeout
                        o = cmd.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        throw new BDLibException(ex.Message, ex.InnerException);
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // A BDLibException from the inner catch lands here too and is wrapped again
                    // with the same message.
                    throw new BDLibException(ex.Message, ex.InnerException);
                }
            }
            return o;
        }

        /// <summary>
        /// Import fichier simple
        /// </summary>
        /// <param name="sNomFichier"></param>
        /// <param name="sNomTable"></param>
        /// <param name="iTypBD">Type de base : 1 Access /2 SQLServer</param>
        public void ImporterFichier(string sNomFichier, string sNomTable, int iTypBD)
        {
            string sReqImport = "";
            try
            {

                System.IO.FileInfo oFileInfo = new System.IO.FileInfo(sNomFichier);
                // Only 1 (Access) and 2 (SQL Server) build a statement; any other value leaves
                // sReqImport as initialised.
                switch (iTypBD)
                {
                    case 1: // Access
                        // The Jet text driver treats the directory as the database and the file
                        // name as the table; HDR=no reads the first line as data, not as column
                        // names.
                        sReqImport = "SELECT * INTO " + sNomTable + " FROM [Text;Database="
                                   + oFileInfo.DirectoryName + ";HDR=no;FMT=Delimited].["
                                   + oFileInfo.Name + "]";
                        break;
                    case 2: // SQLServer
                        // OPENROWSET runs on the SQL Server machine, so the directory must be
                        // reachable from there, not from this process.
                        sReqImport = "SELECT * INTO " + sNomTable + " FROM OPENROWSET('Microsoft.Jet.OLEDB.4.0','Text;Database="
                                   + oFileInfo.DirectoryName + ";','SELECT * FROM " + oFileInfo.Name + "')";
                        break;
                }

                // attention à la copie
                doREQ_ACT("DROP TABLE " + sNomTable);
                // SELECT INTO creates the target table and fails if it already exists, hence the
                // drop first; doREQ_ACT ignores that drop's failure when the table is absent.
                doREQ_ACT(sReqImport);
            }
            catch (Exception ex)
            {
                throw new BDLibException(ex.Message, ex.InnerException);
            }

        }
        #endregion
    }
    /// <summary>
    /// Classe d'erreur
    /// </summary>
    public class BDLibException : Exception
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public BDLibException() { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="message"></param>
        public BDLibException(string message) : base(message) { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public BDLibException(string message, Exception inner) : base(message, inner) { }
    }
}
