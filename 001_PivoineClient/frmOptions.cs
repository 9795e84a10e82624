using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Quatevia.PIVOINE.COMMON;
using Quatevia.Commun.ParametrageRepertoire;
using Quatevia.Pmsi.Pivoine.Metier;
using Quatevia.ePOP3.Interface.Client;

namespace Quatevia.PIVOINE
{
    /// <summary>
    /// Paramétrage : répertoires de travail et de sauvegarde, et dossier de dépôt e-PMSI
    /// </summary>
    public class frmOptions : System.Windows.Forms.Form
    {
        #region Attributs

        private System.ComponentModel.IContainer components = null;

        #region Controls
        private System.Windows.Forms.GroupBox grbRepertoires;
        private System.Windows.Forms.Label lblRepAncien;
        private System.Windows.Forms.Label lblRepAncienValeur;
        private System.Windows.Forms.Label lblRepTravail;
        private System.Windows.Forms.TextBox txtRepTravail;
        private System.Windows.Forms.Button btnExploreRepTravail;
        private System.Windows.Forms.Label lblRepSauvegarde;
        private System.Windows.Forms.TextBox txtRepSauvegarde;
        private System.Windows.Forms.Button btnExploreRepSauvegarde;
        private System.Windows.Forms.GroupBox grbEPop;
        private System.Windows.Forms.Label lblDossierDepot;
        private System.Windows.Forms.TextBox txtDossierDepot;
        private System.Windows.Forms.Button btnExploreDossierDepot;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAnnuler;
        private System.Windows.Forms.FolderBrowserDialog fbdRepertoire;
        private System.Windows.Forms.ToolTip tltaide;
        #endregion

        private string _repAncien;
        private bool _afficheParamEPop;
        private EPOPClientConfiguration _configEPop;

        #endregion

        #region Constructeur

        public frmOptions()
        {
            InitializeComponent();
            txtRepTravail.Text = Rep.Travail ?? string.Empty;
            txtRepSauvegarde.Text = Rep.Sauvegarde ?? string.Empty;
            // The "current directory" label starts with Rep.Travail; setting RepAncien later
            // replaces it.
            lblRepAncienValeur.Text = Rep.Travail ?? string.Empty;
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Répertoire de travail actuel, affiché et proposé
        /// </summary>
        public string RepAncien
        {
            get { return _repAncien; }
            set
            {
                _repAncien = value;
                lblRepAncienValeur.Text = value ?? string.Empty;
                // A null or empty RepAncien leaves the text box holding Rep.Travail from the
                // constructor.
                if (!string.IsNullOrEmpty(value))
                {
                    txtRepTravail.Text = value;
                }
            }
        }

        /// <summary>
        /// Affiche aussi les paramètres de transmission e-PMSI (dossier de dépôt ePOP)
        /// </summary>
        public bool AfficheParamEPop
        {
            get { return _afficheParamEPop; }
            set
            {
                _afficheParamEPop = value;
                grbEPop.Visible = value;
                // les boutons passent sous le groupe e-PMSI quand il est affiché
                int bas = value ? grbEPop.Bottom : grbRepertoires.Bottom;
                // Without e-PMSI, the buttons go to 12+130+8 = 150 and the client height to
                // 150+23+12 = 185, as in the designer. With it, they go to 150+70+8 = 228 and the
                // height to 263.
                btnOK.Top = bas + 8;
                btnAnnuler.Top = bas + 8;
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, btnOK.Bottom + 12);
                // The configuration is loaded only the first time the group is shown. Setting the
                // property to true again does not reload it or overwrite the text box.
                if (value && _configEPop == null)
                {
                    _configEPop = new EPOPClientConfiguration();
                    _configEPop.LoadFromFile();
                    txtDossierDepot.Text = _configEPop.DossierDepot;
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
            this.components = new System.ComponentModel.Container();
            this.grbRepertoires = new System.Windows.Forms.GroupBox();
            this.lblRepAncien = new System.Windows.Forms.Label();
            this.lblRepAncienValeur = new System.Windows.Forms.Label();
            this.lblRepTravail = new System.Windows.Forms.Label();
            this.txtRepTravail = new System.Windows.Forms.TextBox();
            this.btnExploreRepTravail = new System.Windows.Forms.Button();
            this.lblRepSauvegarde = new System.Windows.Forms.Label();
            this.txtRepSauvegarde = new System.Windows.Forms.TextBox();
            this.btnExploreRepSauvegarde = new System.Windows.Forms.Button();
            this.grbEPop = new System.Windows.Forms.GroupBox();
            this.lblDossierDepot = new System.Windows.Forms.Label();
            this.txtDossierDepot = new System.Windows.Forms.TextBox();
            this.btnExploreDossierDepot = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAnnuler = new System.Windows.Forms.Button();
            this.fbdRepertoire = new System.Windows.Forms.FolderBrowserDialog();
            this.tltaide = new System.Windows.Forms.ToolTip(this.components);
            this.grbRepertoires.SuspendLayout();
            this.grbEPop.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbRepertoires
            // 
            this.grbRepertoires.Controls.Add(this.lblRepAncien);
            this.grbRepertoires.Controls.Add(this.lblRepAncienValeur);
            this.grbRepertoires.Controls.Add(this.lblRepTravail);
            this.grbRepertoires.Controls.Add(this.txtRepTravail);
            this.grbRepertoires.Controls.Add(this.btnExploreRepTravail);
            this.grbRepertoires.Controls.Add(this.lblRepSauvegarde);
            this.grbRepertoires.Controls.Add(this.txtRepSauvegarde);
            this.grbRepertoires.Controls.Add(this.btnExploreRepSauvegarde);
            this.grbRepertoires.Location = new System.Drawing.Point(12, 12);
            this.grbRepertoires.Name = "grbRepertoires";
            this.grbRepertoires.Size = new System.Drawing.Size(560, 130);
            this.grbRepertoires.TabIndex = 0;
            this.grbRepertoires.TabStop = false;
            this.grbRepertoires.Text = "Répertoires";
            // 
            // lblRepAncien
            // 
            this.lblRepAncien.AutoSize = true;
            this.lblRepAncien.Location = new System.Drawing.Point(7, 25);
            this.lblRepAncien.Name = "lblRepAncien";
            this.lblRepAncien.Size = new System.Drawing.Size(134, 13);
            this.lblRepAncien.TabIndex = 0;
            this.lblRepAncien.Text = "Répertoire de travail actuel";
            // 
            // lblRepAncienValeur
            // 
            this.lblRepAncienValeur.AutoEllipsis = true;
            this.lblRepAncienValeur.Location = new System.Drawing.Point(150, 25);
            this.lblRepAncienValeur.Name = "lblRepAncienValeur";
            this.lblRepAncienValeur.Size = new System.Drawing.Size(400, 13);
            this.lblRepAncienValeur.TabIndex = 1;
            // 
            // lblRepTravail
            // 
            this.lblRepTravail.AutoSize = true;
            this.lblRepTravail.Location = new System.Drawing.Point(7, 58);
            this.lblRepTravail.Name = "lblRepTravail";
            this.lblRepTravail.Size = new System.Drawing.Size(105, 13);
            this.lblRepTravail.TabIndex = 2;
            this.lblRepTravail.Text = "Répertoire de travail";
            // 
            // txtRepTravail
            // 
            this.txtRepTravail.Location = new System.Drawing.Point(150, 55);
            this.txtRepTravail.Name = "txtRepTravail";
            this.txtRepTravail.Size = new System.Drawing.Size(360, 20);
            this.txtRepTravail.TabIndex = 3;
            // 
            // btnExploreRepTravail
            // 
            this.btnExploreRepTravail.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreRepTravail.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreRepTravail.Location = new System.Drawing.Point(518, 48);
            this.btnExploreRepTravail.Name = "btnExploreRepTravail";
            this.btnExploreRepTravail.Size = new System.Drawing.Size(31, 34);
            this.btnExploreRepTravail.TabIndex = 4;
            this.tltaide.SetToolTip(this.btnExploreRepTravail, "\r\nCe bouton vous permet de choisir le répertoire de travail");
            this.btnExploreRepTravail.UseVisualStyleBackColor = true;
            this.btnExploreRepTravail.Click += new System.EventHandler(this.btnExploreRepTravail_Click);
            // 
            // lblRepSauvegarde
            // 
            this.lblRepSauvegarde.AutoSize = true;
            this.lblRepSauvegarde.Location = new System.Drawing.Point(7, 98);
            this.lblRepSauvegarde.Name = "lblRepSauvegarde";
            this.lblRepSauvegarde.Size = new System.Drawing.Size(127, 13);
            this.lblRepSauvegarde.TabIndex = 5;
            this.lblRepSauvegarde.Text = "Répertoire de sauvegarde";
            // 
            // txtRepSauvegarde
            // 
            this.txtRepSauvegarde.Location = new System.Drawing.Point(150, 95);
            this.txtRepSauvegarde.Name = "txtRepSauvegarde";
            this.txtRepSauvegarde.Size = new System.Drawing.Size(360, 20);
            this.txtRepSauvegarde.TabIndex = 6;
            // 
            // btnExploreRepSauvegarde
            // 
            this.btnExploreRepSauvegarde.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreRepSauvegarde.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreRepSauvegarde.Location = new System.Drawing.Point(518, 88);
            this.btnExploreRepSauvegarde.Name = "btnExploreRepSauvegarde";
            this.btnExploreRepSauvegarde.Size = new System.Drawing.Size(31, 34);
            this.btnExploreRepSauvegarde.TabIndex = 7;
            this.tltaide.SetToolTip(this.btnExploreRepSauvegarde, "\r\nCe bouton vous permet de choisir le répertoire où sont sauvegardées les archives");
            this.btnExploreRepSauvegarde.UseVisualStyleBackColor = true;
            this.btnExploreRepSauvegarde.Click += new System.EventHandler(this.btnExploreRepSauvegarde_Click);
            // 
            // grbEPop
            // 
            this.grbEPop.Controls.Add(this.lblDossierDepot);
            this.grbEPop.Controls.Add(this.txtDossierDepot);
            this.grbEPop.Controls.Add(this.btnExploreDossierDepot);
            this.grbEPop.Location = new System.Drawing.Point(12, 150);
            this.grbEPop.Name = "grbEPop";
            this.grbEPop.Size = new System.Drawing.Size(560, 70);
            this.grbEPop.TabIndex = 1;
            this.grbEPop.TabStop = false;
            this.grbEPop.Text = "Transmission e-PMSI";
            this.grbEPop.Visible = false;
            // 
            // lblDossierDepot
            // 
            this.lblDossierDepot.AutoSize = true;
            this.lblDossierDepot.Location = new System.Drawing.Point(7, 33);
            this.lblDossierDepot.Name = "lblDossierDepot";
            this.lblDossierDepot.Size = new System.Drawing.Size(95, 13);
            this.lblDossierDepot.TabIndex = 0;
            this.lblDossierDepot.Text = "Dossier de dépôt";
            // 
            // txtDossierDepot
            // 
            this.txtDossierDepot.Location = new System.Drawing.Point(150, 30);
            this.txtDossierDepot.Name = "txtDossierDepot";
            this.txtDossierDepot.Size = new System.Drawing.Size(360, 20);
            this.txtDossierDepot.TabIndex = 1;
            // 
            // btnExploreDossierDepot
            // 
            this.btnExploreDossierDepot.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreDossierDepot.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreDossierDepot.Location = new System.Drawing.Point(518, 23);
            this.btnExploreDossierDepot.Name = "btnExploreDossierDepot";
            this.btnExploreDossierDepot.Size = new System.Drawing.Size(31, 34);
            this.btnExploreDossierDepot.TabIndex = 2;
            this.tltaide.SetToolTip(this.btnExploreDossierDepot, "\r\nCe bouton vous permet de choisir le dossier où sont déposées \r\nles archives transmises à la plate-forme e-PMSI");
            this.btnExploreDossierDepot.UseVisualStyleBackColor = true;
            this.btnExploreDossierDepot.Click += new System.EventHandler(this.btnExploreDossierDepot_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(416, 150);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnuler.Location = new System.Drawing.Point(497, 150);
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btnAnnuler.TabIndex = 3;
            this.btnAnnuler.Text = "Annuler";
            this.btnAnnuler.UseVisualStyleBackColor = true;
            this.btnAnnuler.Click += new System.EventHandler(this.btnAnnuler_Click);
            // 
            // fbdRepertoire
            // 
            this.fbdRepertoire.Description = "Choisissez le répertoire";
            // 
            // tltaide
            // 
            this.tltaide.AutomaticDelay = 3000;
            this.tltaide.AutoPopDelay = 30000;
            this.tltaide.InitialDelay = 100;
            this.tltaide.IsBalloon = true;
            this.tltaide.ReshowDelay = 600;
            this.tltaide.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CancelButton = this.btnAnnuler;
            this.ClientSize = new System.Drawing.Size(584, 185);
            this.Controls.Add(this.grbRepertoires);
            this.Controls.Add(this.grbEPop);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnAnnuler);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PIVOINE - Paramétrage";
            this.grbRepertoires.ResumeLayout(false);
            this.grbRepertoires.PerformLayout();
            this.grbEPop.ResumeLayout(false);
            this.grbEPop.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Enregistre le paramétrage saisi : répertoires (réglages de l'utilisateur, Rep, Utils,
        /// création des répertoires) et, s'il est affiché, le dossier de dépôt e-PMSI (epop.config).
        /// Lève une exception au message en français si une saisie manque.
        /// </summary>
        private void Enregistrer()
        {
            string travail = txtRepTravail.Text.Trim();
            string sauvegarde = txtRepSauvegarde.Text.Trim();
            string depot = txtDossierDepot.Text.Trim();

            // All inputs are checked before anything is saved, so a missing entry changes nothing.
            if (travail == string.Empty)
            {
                throw new PivoineException("Veuillez indiquer le répertoire de travail.", null, "Paramétrage");
            }
            if (sauvegarde == string.Empty)
            {
                throw new PivoineException("Veuillez indiquer le répertoire de sauvegarde.", null, "Paramétrage");
            }
            if (_afficheParamEPop && depot == string.Empty)
            {
                throw new PivoineException("Veuillez indiquer le dossier de dépôt e-PMSI.", null, "Paramétrage");
            }

            // Utils.RepTrav is copied from Rep.Travail, so Rep must be assigned first.
            // Moteur.InitialiserRep runs only after both hold the new paths.
            ParamRepertoire.SaveParamRepertoire(travail, sauvegarde);
            Rep.Travail = travail;
            Rep.Sauvegarde = sauvegarde;
            Utils.RepTrav = Rep.Travail;
            Moteur.InitialiserRep();
            // The directories are already saved when the e-PMSI part runs. If that part throws,
            // the form stays open and shows the new current directory.
            _repAncien = travail;
            lblRepAncienValeur.Text = travail;

            if (_afficheParamEPop)
            {
                // This is non-null here, because setting AfficheParamEPop to true loaded it.
                _configEPop.DossierDepot = depot;
                _configEPop.SaveToFile();
            }
        }

        private void ChoisirRepertoire(TextBox txt)
        {
            // One dialog serves all three boxes. If the text is not an existing folder, the dialog
            // opens on the folder chosen last.
            if (Directory.Exists(txt.Text))
            {
                fbdRepertoire.SelectedPath = txt.Text;
            }
            // Cancel leaves the text box unchanged.
            if (fbdRepertoire.ShowDialog(this) == DialogResult.OK)
            {
                txt.Text = fbdRepertoire.SelectedPath;
            }
        }

        #endregion

        #region Evennements

        private void btnExploreRepTravail_Click(object sender, EventArgs e)
        {
            ChoisirRepertoire(txtRepTravail);
        }

        private void btnExploreRepSauvegarde_Click(object sender, EventArgs e)
        {
            ChoisirRepertoire(txtRepSauvegarde);
        }

        private void btnExploreDossierDepot_Click(object sender, EventArgs e)
        {
            ChoisirRepertoire(txtDossierDepot);
        }

        /// <summary>
        /// btnOK has no DialogResult, so Enter and clicks both pass through validation here.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enregistrer();
                // OK is set only after saving succeeds. On any exception, the form stays open with
                // the message shown.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PIVOINE - Paramétrage", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            // Nothing is saved. btnAnnuler already carries Cancel; Close also covers a form opened
            // with Show.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion
    }
}
