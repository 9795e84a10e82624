/*
 * Error list for the per-act CTLA checks. It holds the TYPE_ERR and COMMENTS tables inherited from
 * dsControle, plus an ERREUR table. Each ERREUR row stores the Ipp, act date, error code, error
 * type number and label, all as text.
 */
using System.Data;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Liste des erreurs CTLA (contrôles par acte des RAA)
    /// </summary>
    public class dsCtla : dsControle
    {
        private ERREURDataTable _erreur = new ERREURDataTable();

        /// <summary>
        /// The base constructor has already added TYPE_ERR and COMMENTS, so ERREUR becomes
        /// Tables[2], and the DataSet is named dsCtla.
        /// </summary>
        public dsCtla() : base("dsCtla")
        {
            Tables.Add(_erreur);
        }

        public ERREURDataTable ERREUR { get { return _erreur; } }

        public class ERREURDataTable : TableTypee<ERREURRow>
        {
            /// <summary>
            /// DateActe is a text column, so the act date is kept exactly as the caller's string
            /// and not as a DateTime.
            /// </summary>
            public ERREURDataTable() : base("ERREUR", b => new ERREURRow(b), "Ipp", "DateActe", "CodeErreur", "NumeroTypeErreur", "Libelle") { }
            public ERREURRow NewERREURRow() { return (ERREURRow)NewRow(); }
        }

        public class ERREURRow : DataRow
        {
            internal ERREURRow(DataRowBuilder b) : base(b) { }
            public string Ipp { get { return this["Ipp"] as string; } set { this["Ipp"] = value; } }
            public string DateActe { get { return this["DateActe"] as string; } set { this["DateActe"] = value; } }
            public string CodeErreur { get { return this["CodeErreur"] as string; } set { this["CodeErreur"] = value; } }
            public string NumeroTypeErreur { get { return this["NumeroTypeErreur"] as string; } set { this["NumeroTypeErreur"] = value; } }
            public string Libelle { get { return this["Libelle"] as string; } set { this["Libelle"] = value; } }
        }
    }
}
