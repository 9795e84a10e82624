/*
 * Shows the errors of the last CTLS, CTLA or ANO run, with totals by error type, in two read-only
 * grids. Before showing the form, the caller sets ModuleRapport and RepertoireTravail, and may
 * also set DataSetXml and NomDataTable. On Load, Charger keeps a supplied error table that has
 * rows; otherwise it reads the module's XML file from the working directory into a typed dataset.
 * Afficher then binds both grids, renames and weights the known columns, and sizes them. Column
 * widths are recomputed on every grid resize, and load failures appear in a warning box rather
 * than escaping.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;

using Quatevia.PIVOINE.COMMON;

namespace Quatevia.PIVOINE
{
    /// <summary>
    /// Liste des erreurs du dernier traitement (CTLS, CTLA ou fichier ANO) et totaux par type d'erreur
    /// </summary>
    public class frmReportView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Liste d'erreurs affichée
        /// </summary>
        public enum Module
        {
            /// <summary>Contrôles par séquences des RPS</summary>
            Ctls,
            /// <summary>Contrôles par actes des RAA</summary>
            Ctla,
            /// <summary>Contrôle du fichier ANO (chaînage des séjours)</summary>
            Ano
        }

        #region Attributs

        private System.ComponentModel.IContainer components = null;

        #region Controls
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.Label lblNbErreurs;
        private System.Windows.Forms.DataGridView dgvErreurs;
        private System.Windows.Forms.GroupBox grbTotaux;
        private System.Windows.Forms.DataGridView dgvTotaux;
        private System.Windows.Forms.Button btnFermer;
        #endregion

        /// <summary>
        /// Ctls is also the branch that FichierXml and NouveauDataSet take for any value they do
        /// not list.
        /// </summary>
        private Module _moduleRapport = Module.Ctls;
        private string _repertoireTravail;
        private string _titreReport;
        private DataSet _dataSetXml;
        /// <summary>
        /// Only the error table's name can be changed; the totals table's name always follows the
        /// module.
        /// </summary>
        private string _nomDataTable = "ERREUR";

        #endregion

        #region Constructeur

        public frmReportView()
        {
            InitializeComponent();
        }

        #endregion

        #region Propriétés

        /// <summary>Liste d'erreurs affichée : CTLS, CTLA ou ANO</summary>
        public Module ModuleRapport
        {
            get { return _moduleRapport; }
            set { _moduleRapport = value; }
        }

        /// <summary>Répertoire de travail, où le dernier traitement a écrit sa liste d'erreurs en XML</summary>
        public string RepertoireTravail
        {
            get { return _repertoireTravail; }
            set { _repertoireTravail = value; }
        }

        /// <summary>Titre affiché</summary>
        public string TitreReport
        {
            get { return _titreReport; }
            set
            {
                _titreReport = value;
                lblTitre.Text = value;
                // Setting the title changes both the heading label and the window caption, which
                // is the title after a fixed prefix.
                this.Text = "PIVOINE - " + value;
            }
        }

        /// <summary>Liste d'erreurs du dernier traitement (dsCtls, dsCtla ou dsAno)</summary>
        public DataSet DataSetXml
        {
            get { return _dataSetXml; }
            set { _dataSetXml = value; }
        }

        /// <summary>Nom de la table des erreurs dans DataSetXml</summary>
        public string NomDataTable
        {
            get { return _nomDataTable; }
            set { _nomDataTable = value; }
        }

        /// <summary>Nom de la table des totaux par type : TYPE_ERR (CTLS, CTLA) ou TYPE_ERREUR (ANO)</summary>
        public string NomTableTotaux
        {
            // If this name is missing from the dataset, Table returns null and the totals grid
            // stays empty; no error is raised.
            get { return _moduleRapport == Module.Ano ? "TYPE_ERREUR" : "TYPE_ERR"; }
        }

        /// <summary>Table des erreurs affichée (null s'il n'y en a pas)</summary>
        public DataTable TableErreurs
        {
            get { return Table(_nomDataTable); }
        }

        /// <summary>Table des totaux par type d'erreur affichée (null s'il n'y en a pas)</summary>
        public DataTable TableTotaux
        {
            get { return Table(NomTableTotaux); }
        }

        /// <summary>
        /// Fichier XML que le dernier traitement a écrit pour ce module
        /// </summary>
        public string FichierXml
        {
            get
            {
                // The parts are joined with no separator added, so the working directory and the
                // REP_FICHIERS setting must supply the backslashes between them; a missing key
                // concatenates as empty.
                string rep = _repertoireTravail + ConfigurationSettings.AppSettings["REP_FICHIERS"];
                switch (_moduleRapport)
                {
                    case Module.Ano:
                        return rep + "Ano.xml";
                    case Module.Ctla:
                        // Only the CTLA file name is read from configuration; the ANO and CTLS
                        // names are fixed.
                        return rep + ConfigurationSettings.AppSettings["CONTROL_SEQUENCE_CTLA"];
                    default:
                        return rep + "Ctls.xml";
                }
            }
        }

        #endregion

        #region Méthodes

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitre = new System.Windows.Forms.Label();
            this.lblNbErreurs = new System.Windows.Forms.Label();
            this.dgvErreurs = new System.Windows.Forms.DataGridView();
            this.grbTotaux = new System.Windows.Forms.GroupBox();
            this.dgvTotaux = new System.Windows.Forms.DataGridView();
            this.btnFermer = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErreurs)).BeginInit();
            this.grbTotaux.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotaux)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitre
            // 
            this.lblTitre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitre.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitre.Location = new System.Drawing.Point(12, 9);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(760, 24);
            this.lblTitre.TabIndex = 0;
            this.lblTitre.Text = "Rapport";
            // 
            // lblNbErreurs
            // 
            this.lblNbErreurs.AutoSize = true;
            this.lblNbErreurs.Location = new System.Drawing.Point(12, 40);
            this.lblNbErreurs.Name = "lblNbErreurs";
            this.lblNbErreurs.Size = new System.Drawing.Size(100, 13);
            this.lblNbErreurs.TabIndex = 1;
            this.lblNbErreurs.Text = "Aucune erreur";
            // 
            // dgvErreurs
            // 
            this.dgvErreurs.AllowUserToAddRows = false;
            this.dgvErreurs.AllowUserToDeleteRows = false;
            this.dgvErreurs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvErreurs.BackgroundColor = System.Drawing.Color.White;
            this.dgvErreurs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvErreurs.Location = new System.Drawing.Point(12, 60);
            this.dgvErreurs.Name = "dgvErreurs";
            this.dgvErreurs.ReadOnly = true;
            this.dgvErreurs.RowHeadersVisible = false;
            this.dgvErreurs.Size = new System.Drawing.Size(760, 290);
            this.dgvErreurs.TabIndex = 2;
            this.dgvErreurs.Resize += new System.EventHandler(this.dgv_Resize);
            // 
            // grbTotaux
            // 
            this.grbTotaux.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grbTotaux.Controls.Add(this.dgvTotaux);
            this.grbTotaux.Location = new System.Drawing.Point(12, 358);
            this.grbTotaux.Name = "grbTotaux";
            this.grbTotaux.Size = new System.Drawing.Size(760, 150);
            this.grbTotaux.TabIndex = 3;
            this.grbTotaux.TabStop = false;
            this.grbTotaux.Text = "Totaux par type d'erreur";
            // 
            // dgvTotaux
            // 
            this.dgvTotaux.AllowUserToAddRows = false;
            this.dgvTotaux.AllowUserToDeleteRows = false;
            this.dgvTotaux.BackgroundColor = System.Drawing.Color.White;
            this.dgvTotaux.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTotaux.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTotaux.Name = "dgvTotaux";
            this.dgvTotaux.ReadOnly = true;
            this.dgvTotaux.RowHeadersVisible = false;
            this.dgvTotaux.TabIndex = 0;
            this.dgvTotaux.Resize += new System.EventHandler(this.dgv_Resize);
            // 
            // btnFermer
            // 
            this.btnFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnFermer.Location = new System.Drawing.Point(697, 518);
            this.btnFermer.Name = "btnFermer";
            this.btnFermer.Size = new System.Drawing.Size(75, 23);
            this.btnFermer.TabIndex = 4;
            this.btnFermer.Text = "Fermer";
            this.btnFermer.UseVisualStyleBackColor = true;
            this.btnFermer.Click += new System.EventHandler(this.btnFermer_Click);
            // 
            // frmReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CancelButton = this.btnFermer;
            this.ClientSize = new System.Drawing.Size(784, 551);
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.lblNbErreurs);
            this.Controls.Add(this.dgvErreurs);
            this.Controls.Add(this.grbTotaux);
            this.Controls.Add(this.btnFermer);
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "frmReportView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PIVOINE - Rapport";
            this.Load += new System.EventHandler(this.frmReportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvErreurs)).EndInit();
            this.grbTotaux.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotaux)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Prend la liste d'erreurs donnée ; si elle est vide, lit celle que le dernier traitement
        /// a écrite en XML dans le répertoire de travail, si elle existe.
        /// </summary>
        public void Charger()
        {
            DataTable erreurs = TableErreurs;
            // The fallback runs only when there is no error table or it has no rows, and only if a
            // working directory was given; otherwise the supplied dataset is kept as it is.
            if ((erreurs == null || erreurs.Rows.Count == 0) && !string.IsNullOrEmpty(_repertoireTravail))
            {
                string fichier = FichierXml;
                if (File.Exists(fichier))
                {
                    // A typed dataset supplies the tables and column types. IgnoreSchema skips any
                    // schema inside the file and discards data that does not fit those tables.
                    DataSet ds = NouveauDataSet();
                    ds.ReadXml(fichier, XmlReadMode.IgnoreSchema);
                    // This replaces the whole dataset, including one the caller supplied with an
                    // empty table. When the file is absent, the dataset is left unchanged. Read
                    // errors propagate to the Load handler.
                    _dataSetXml = ds;
                }
            }
        }

        private DataSet NouveauDataSet()
        {
            switch (_moduleRapport)
            {
                case Module.Ano:
                    return new dsAno();
                case Module.Ctla:
                    return new dsCtla();
                default:
                    return new dsCtls();
            }
        }

        private DataTable Table(string nom)
        {
            if (_dataSetXml == null || string.IsNullOrEmpty(nom) || !_dataSetXml.Tables.Contains(nom))
            {
                return null;
            }
            return _dataSetXml.Tables[nom];
        }

        private void Afficher()
        {
            DataTable erreurs = TableErreurs;
            DataTable totaux = TableTotaux;

            // A null table clears the grid instead of failing.
            dgvErreurs.DataSource = erreurs;
            dgvTotaux.DataSource = totaux;

            int nb = erreurs == null ? 0 : erreurs.Rows.Count;
            lblNbErreurs.Text = nb == 0 ? "Aucune erreur" : nb + " erreur(s)";

            // Colonne acts only on columns the bound table has, so this one list serves the three
            // module schemas. Any column not listed keeps the default weight of 100.
            Colonne(dgvErreurs, "NumSejour", "N° de séjour", 15);
            Colonne(dgvErreurs, "NumSequence", "N° de séquence", 8);
            Colonne(dgvErreurs, "Ipp", "IPP", 15);
            Colonne(dgvErreurs, "DateActe", "Date de l'acte", 10);
            Colonne(dgvErreurs, "CodeErreur", "Code erreur", 8);
            Colonne(dgvErreurs, "NumeroTypeErreur", "Type d'erreur", 20);
            Colonne(dgvErreurs, "Libelle", "Libellé", 49);
            Colonne(dgvErreurs, "NumControl", "Contrôle", 10);
            Colonne(dgvErreurs, "LibCodeRetour", "Code retour", 70);
            Colonne(dgvTotaux, "Numero", "Type", 45);
            Colonne(dgvTotaux, "Libelle", "Libellé", 45);
            Colonne(dgvTotaux, "NbTotal", "Nombre", 10);
            Colonne(dgvTotaux, "NumControl", "Contrôle", 10);
            Colonne(dgvTotaux, "LibType", "Libellé", 80);
            Colonne(dgvTotaux, "NbErreur", "Nombre", 10);

            // This must run after the weights are set; later size changes are handled through
            // dgv_Resize.
            Repartir(dgvErreurs);
            Repartir(dgvTotaux);
        }

        /// <summary>
        /// Partage la largeur de la grille entre ses colonnes, selon leur part (FillWeight)
        /// </summary>
        private static void Repartir(DataGridView dgv)
        {
            float total = 0;
            foreach (DataGridViewColumn c in dgv.Columns)
            {
                total += c.FillWeight;
            }
            // A scrollbar's width plus 4 pixels is reserved even when no vertical bar is shown,
            // which keeps the columns inside the visible area.
            int largeur = dgv.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 4;
            // This happens when there are no columns or the grid has no usable width, for example
            // while it is collapsed; the widths are left alone.
            if (total <= 0 || largeur <= 0)
            {
                return;
            }
            foreach (DataGridViewColumn c in dgv.Columns)
            {
                // Example: weights 45, 45 and 10 with a width of 500 give 225, 225 and 50 pixels.
                // The 40-pixel floor can make the sum exceed the width.
                c.Width = Math.Max(40, (int)(largeur * c.FillWeight / total));
            }
        }

        /// <summary>
        /// En-tête et part de la largeur d'une colonne, si la table l'a
        /// </summary>
        private static void Colonne(DataGridView dgv, string colonne, string texte, float poids)
        {
            if (dgv.Columns.Contains(colonne))
            {
                dgv.Columns[colonne].HeaderText = texte;
                dgv.Columns[colonne].FillWeight = poids;
            }
        }

        #endregion

        #region Evennements

        private void frmReportView_Load(object sender, EventArgs e)
        {
            try
            {
                // Charger must run before Afficher so the grids bind to the dataset it may have
                // just read. If it throws, the form still opens with its default "Aucune erreur"
                // state.
                this.Charger();
                this.Afficher();
            }
            catch (Exception ex)
            {
                MessageBox.Show("La liste des erreurs ne peut pas être lue : " + Environment.NewLine + ex.Message, "PIVOINE - Rapport", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void dgv_Resize(object sender, EventArgs e)
        {
            // This handler is attached only to the two grids, so the cast always holds.
            Repartir((DataGridView)sender);
        }

        private void btnFermer_Click(object sender, EventArgs e)
        {
            // Escape closes too, because this button is also the form's CancelButton.
            this.Close();
        }

        #endregion
    }
}
