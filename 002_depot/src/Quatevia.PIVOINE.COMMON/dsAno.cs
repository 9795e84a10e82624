/*
 * Holds the return codes of the stay-linking ANO check in two typed tables. TYPE_ERREUR has one
 * row per check number, with its label and error count. ERREUR has one row per stay and check,
 * with the return-code label. NumControl and NbErreur are Int32 columns, and the other columns are
 * text. No DataRelation or key is declared between the two tables.
 */
using System.Data;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Liste des codes retour du fichier ANO (chaînage des séjours), par contrôle
    /// </summary>
    public class dsAno : DataSet
    {
        private TYPE_ERREURDataTable _typeErreur = new TYPE_ERREURDataTable();
        private ERREURDataTable _erreur = new ERREURDataTable();

        /// <summary>
        /// TYPE_ERREUR is added first, so it is Tables[0] and ERREUR is Tables[1].
        /// </summary>
        public dsAno()
        {
            DataSetName = "dsAno";
            Tables.Add(_typeErreur);
            Tables.Add(_erreur);
        }

        public TYPE_ERREURDataTable TYPE_ERREUR { get { return _typeErreur; } }
        public ERREURDataTable ERREUR { get { return _erreur; } }

        public class TYPE_ERREURDataTable : TableTypee<TYPE_ERREURRow>
        {
            public TYPE_ERREURDataTable() : base("TYPE_ERREUR", b => new TYPE_ERREURRow(b), "NumControl:System.Int32", "LibType", "NbErreur:System.Int32") { }
            public TYPE_ERREURRow NewTYPE_ERREURRow() { return (TYPE_ERREURRow)NewRow(); }
        }

        public class TYPE_ERREURRow : DataRow
        {
            internal TYPE_ERREURRow(DataRowBuilder b) : base(b) { }
            /// <summary>
            /// The int getters unbox the cell directly, so reading NumControl or NbErreur while the
            /// cell is still DBNull throws InvalidCastException.
            /// </summary>
            public int NumControl { get { return (int)this["NumControl"]; } set { this["NumControl"] = value; } }
            public string LibType { get { return this["LibType"] as string; } set { this["LibType"] = value; } }
            public int NbErreur { get { return (int)this["NbErreur"]; } set { this["NbErreur"] = value; } }
        }

        public class ERREURDataTable : TableTypee<ERREURRow>
        {
            /// <summary>
            /// Here NumSejour is text and NumControl is Int32, so a non-numeric value assigned to
            /// NumControl through the indexer fails when it is stored.
            /// </summary>
            public ERREURDataTable() : base("ERREUR", b => new ERREURRow(b), "NumSejour", "NumControl:System.Int32", "LibCodeRetour") { }
            public ERREURRow NewERREURRow() { return (ERREURRow)NewRow(); }
        }

        public class ERREURRow : DataRow
        {
            internal ERREURRow(DataRowBuilder b) : base(b) { }
            public string NumSejour { get { return this["NumSejour"] as string; } set { this["NumSejour"] = value; } }
            public int NumControl { get { return (int)this["NumControl"]; } set { this["NumControl"] = value; } }
            public string LibCodeRetour { get { return this["LibCodeRetour"] as string; } set { this["LibCodeRetour"] = value; } }
        }
    }
}
