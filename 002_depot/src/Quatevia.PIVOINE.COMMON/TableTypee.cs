/*
 * Gives hand-written typed DataSets their typed tables and rows. TableTypee builds its columns
 * from strings of the form "Name" or "Name:TypeName". It overrides GetRowType and
 * NewRowFromBuilder so that DataTable.NewRow returns a TLigne made by the factory passed to the
 * constructor. dsControle creates the TYPE_ERR and COMMENTS tables and adds them to itself at
 * construction. Subclasses then add their own tables after the base constructor has run.
 */
using System;
using System.Data;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Table d'un DataSet typé écrit à la main : ses lignes sont du type TLigne.
    /// Une colonne s'écrit "Nom" (texte) ou "Nom:System.Int32".
    /// </summary>
    public class TableTypee<TLigne> : DataTable where TLigne : DataRow
    {
        /// <summary>
        /// NewRowFromBuilder calls this factory each time a row is created. It is set in the
        /// constructor before any column is added.
        /// </summary>
        private Func<DataRowBuilder, TLigne> _creerLigne;

        public TableTypee(string nom, Func<DataRowBuilder, TLigne> creerLigne, params string[] colonnes)
            : base(nom)
        {
            _creerLigne = creerLigne;
            foreach (string colonne in colonnes)
            {
                // The name after the colon goes to Type.GetType, so it must be a name that method
                // resolves, such as "System.Int32". For example, "NbErreur:System.Int32" gives an
                // Int32 column and "Libelle" gives a string column. Anything after a second colon
                // is ignored.
                string[] c = colonne.Split(':');
                Columns.Add(c[0], c.Length > 1 ? Type.GetType(c[1]) : typeof(string));
            }
        }

        /// <summary>
        /// This is the number of rows and always equals Rows.Count.
        /// </summary>
        public int Count
        {
            get { return Rows.Count; }
        }

        /// <summary>
        /// This tells DataTable which row class it builds, so rows from NewRow are TLigne and the
        /// casts in the NewXxxRow methods hold.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(TLigne);
        }

        /// <summary>
        /// DataTable.NewRow calls this method, and it hands the builder to the factory, which must
        /// pass it to the DataRow(DataRowBuilder) constructor.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return _creerLigne(builder);
        }
    }

    /// <summary>
    /// Base des listes d'erreurs CTLS et CTLA : les types d'erreur avec leur total, et les commentaires.
    /// </summary>
    public class dsControle : DataSet
    {
        /// <summary>
        /// The constructor adds these two tables in this order, so TYPE_ERR is Tables[0], COMMENTS
        /// is Tables[1], and subclass tables follow.
        /// </summary>
        private TYPE_ERRDataTable _typeErr = new TYPE_ERRDataTable();
        private COMMENTSDataTable _comments = new COMMENTSDataTable();

        public dsControle(string nom)
        {
            DataSetName = nom;
            Tables.Add(_typeErr);
            Tables.Add(_comments);
        }

        public TYPE_ERRDataTable TYPE_ERR { get { return _typeErr; } }
        public COMMENTSDataTable COMMENTS { get { return _comments; } }

        public class TYPE_ERRDataTable : TableTypee<TYPE_ERRRow>
        {
            /// <summary>
            /// All three columns are text, so NbTotal holds the total as a string.
            /// </summary>
            public TYPE_ERRDataTable() : base("TYPE_ERR", b => new TYPE_ERRRow(b), "Numero", "Libelle", "NbTotal") { }
            public TYPE_ERRRow NewTYPE_ERRRow() { return (TYPE_ERRRow)NewRow(); }
        }

        public class TYPE_ERRRow : DataRow
        {
            internal TYPE_ERRRow(DataRowBuilder b) : base(b) { }
            /// <summary>
            /// The getters use "as string", so a cell that is DBNull or was never set reads back as
            /// null.
            /// </summary>
            public string Numero { get { return this["Numero"] as string; } set { this["Numero"] = value; } }
            public string Libelle { get { return this["Libelle"] as string; } set { this["Libelle"] = value; } }
            public string NbTotal { get { return this["NbTotal"] as string; } set { this["NbTotal"] = value; } }
        }

        public class COMMENTSDataTable : TableTypee<COMMENTSRow>
        {
            public COMMENTSDataTable() : base("COMMENTS", b => new COMMENTSRow(b), "Commentaires") { }
            public COMMENTSRow NewCOMMENTSRow() { return (COMMENTSRow)NewRow(); }
        }

        public class COMMENTSRow : DataRow
        {
            internal COMMENTSRow(DataRowBuilder b) : base(b) { }
            public string Commentaires { get { return this["Commentaires"] as string; } set { this["Commentaires"] = value; } }
        }
    }
}
