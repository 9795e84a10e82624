/*
 * Error list for the per-sequence CTLS checks. It holds the TYPE_ERR and COMMENTS tables inherited
 * from dsControle, plus an ERREUR table. Each ERREUR row stores the stay number, sequence number,
 * error code, error type number and label, all as text.
 */
using System.Data;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Liste des erreurs CTLS (contrôles par séquence des RPS)
    /// </summary>
    public class dsCtls : dsControle
    {
        private ERREURDataTable _erreur = new ERREURDataTable();

        /// <summary>
        /// The base constructor has already added TYPE_ERR and COMMENTS, so ERREUR becomes
        /// Tables[2], and the DataSet is named dsCtls.
        /// </summary>
        public dsCtls() : base("dsCtls")
        {
            Tables.Add(_erreur);
        }

        public ERREURDataTable ERREUR { get { return _erreur; } }

        public class ERREURDataTable : TableTypee<ERREURRow>
        {
            /// <summary>
            /// NumSequence is text like the other columns, so sequence numbers sort and compare as
            /// strings.
            /// </summary>
            public ERREURDataTable() : base("ERREUR", b => new ERREURRow(b), "NumSejour", "NumSequence", "CodeErreur", "NumeroTypeErreur", "Libelle") { }
            public ERREURRow NewERREURRow() { return (ERREURRow)NewRow(); }
        }

        public class ERREURRow : DataRow
        {
            internal ERREURRow(DataRowBuilder b) : base(b) { }
            public string NumSejour { get { return this["NumSejour"] as string; } set { this["NumSejour"] = value; } }
            public string NumSequence { get { return this["NumSequence"] as string; } set { this["NumSequence"] = value; } }
            public string CodeErreur { get { return this["CodeErreur"] as string; } set { this["CodeErreur"] = value; } }
            public string NumeroTypeErreur { get { return this["NumeroTypeErreur"] as string; } set { this["NumeroTypeErreur"] = value; } }
            public string Libelle { get { return this["Libelle"] as string; } set { this["Libelle"] = value; } }
        }
    }
}
