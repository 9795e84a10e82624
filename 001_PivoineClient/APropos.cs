/*
 * Shows an about dialog. The constructor fills the product, version and company labels from the
 * running application's assembly information. Callers then set SignaturePivoine and SignatureEPop;
 * each setter stores the value and copies it into its value label at once, so signatures can be
 * assigned any time after construction. The OK button closes the dialog, and since it is both
 * AcceptButton and CancelButton, Enter and Escape close it too.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quatevia.PIVOINE
{
    /// <summary>
    /// A propos de PIVOINE : produit, version et signatures de PIVOINE et du client ePOP
    /// </summary>
    public class APropos : System.Windows.Forms.Form
    {
        #region Attributs

        private System.ComponentModel.IContainer components = null;

        #region Controls
        private System.Windows.Forms.Label lblProduit;
        private System.Windows.Forms.Label lblSociete;
        private System.Windows.Forms.GroupBox grbSignatures;
        private System.Windows.Forms.Label lblSignaturePivoine;
        private System.Windows.Forms.Label lblSignaturePivoineValeur;
        private System.Windows.Forms.Label lblSignatureEPop;
        private System.Windows.Forms.Label lblSignatureEPopValeur;
        private System.Windows.Forms.Button btnOK;
        #endregion

        private string _signatureEPop;
        private string _signaturePivoine;

        #endregion

        #region Constructeur

        public APropos()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because the labels do not exist before it
            // runs; it replaces the placeholder texts the designer code puts in.
            lblProduit.Text = Application.ProductName + " " + Application.ProductVersion;
            lblSociete.Text = Application.CompanyName;
        }

        #endregion

        #region Propriétés

        /// <summary>Signature du client de transmission ePOP</summary>
        public string SignatureEPop
        {
            get { return _signatureEPop; }
            set
            {
                // The field and the label are kept in step, so the getter returns exactly what is
                // displayed; a null value leaves the value label empty.
                _signatureEPop = value;
                lblSignatureEPopValeur.Text = value;
            }
        }

        /// <summary>Signature de cette version de PIVOINE</summary>
        public string SignaturePivoine
        {
            get { return _signaturePivoine; }
            set
            {
                _signaturePivoine = value;
                lblSignaturePivoineValeur.Text = value;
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
            this.lblProduit = new System.Windows.Forms.Label();
            this.lblSociete = new System.Windows.Forms.Label();
            this.grbSignatures = new System.Windows.Forms.GroupBox();
            this.lblSignaturePivoine = new System.Windows.Forms.Label();
            this.lblSignaturePivoineValeur = new System.Windows.Forms.Label();
            this.lblSignatureEPop = new System.Windows.Forms.Label();
            this.lblSignatureEPopValeur = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.grbSignatures.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProduit
            // 
            this.lblProduit.AutoSize = true;
            this.lblProduit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblProduit.Location = new System.Drawing.Point(12, 12);
            this.lblProduit.Name = "lblProduit";
            this.lblProduit.Size = new System.Drawing.Size(80, 20);
            this.lblProduit.TabIndex = 0;
            this.lblProduit.Text = "PIVOINE";
            // 
            // lblSociete
            // 
            this.lblSociete.AutoSize = true;
            this.lblSociete.Location = new System.Drawing.Point(13, 40);
            this.lblSociete.Name = "lblSociete";
            this.lblSociete.Size = new System.Drawing.Size(31, 13);
            this.lblSociete.TabIndex = 1;
            this.lblSociete.Text = "ATIH";
            // 
            // grbSignatures
            // 
            this.grbSignatures.Controls.Add(this.lblSignaturePivoine);
            this.grbSignatures.Controls.Add(this.lblSignaturePivoineValeur);
            this.grbSignatures.Controls.Add(this.lblSignatureEPop);
            this.grbSignatures.Controls.Add(this.lblSignatureEPopValeur);
            this.grbSignatures.Location = new System.Drawing.Point(12, 66);
            this.grbSignatures.Name = "grbSignatures";
            this.grbSignatures.Size = new System.Drawing.Size(400, 80);
            this.grbSignatures.TabIndex = 2;
            this.grbSignatures.TabStop = false;
            this.grbSignatures.Text = "Signatures";
            // 
            // lblSignaturePivoine
            // 
            this.lblSignaturePivoine.AutoSize = true;
            this.lblSignaturePivoine.Location = new System.Drawing.Point(7, 25);
            this.lblSignaturePivoine.Name = "lblSignaturePivoine";
            this.lblSignaturePivoine.Size = new System.Drawing.Size(50, 13);
            this.lblSignaturePivoine.TabIndex = 0;
            this.lblSignaturePivoine.Text = "PIVOINE";
            // 
            // lblSignaturePivoineValeur
            // 
            this.lblSignaturePivoineValeur.AutoSize = true;
            this.lblSignaturePivoineValeur.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.lblSignaturePivoineValeur.Location = new System.Drawing.Point(110, 25);
            this.lblSignaturePivoineValeur.Name = "lblSignaturePivoineValeur";
            this.lblSignaturePivoineValeur.Size = new System.Drawing.Size(0, 14);
            this.lblSignaturePivoineValeur.TabIndex = 1;
            // 
            // lblSignatureEPop
            // 
            this.lblSignatureEPop.AutoSize = true;
            this.lblSignatureEPop.Location = new System.Drawing.Point(7, 50);
            this.lblSignatureEPop.Name = "lblSignatureEPop";
            this.lblSignatureEPop.Size = new System.Drawing.Size(89, 13);
            this.lblSignatureEPop.TabIndex = 2;
            this.lblSignatureEPop.Text = "Client ePOP";
            // 
            // lblSignatureEPopValeur
            // 
            this.lblSignatureEPopValeur.AutoSize = true;
            this.lblSignatureEPopValeur.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.lblSignatureEPopValeur.Location = new System.Drawing.Point(110, 50);
            this.lblSignatureEPopValeur.Name = "lblSignatureEPopValeur";
            this.lblSignatureEPopValeur.Size = new System.Drawing.Size(0, 14);
            this.lblSignatureEPopValeur.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(337, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // APropos
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(424, 191);
            this.Controls.Add(this.lblProduit);
            this.Controls.Add(this.lblSociete);
            this.Controls.Add(this.grbSignatures);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "APropos";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "A propos de PIVOINE";
            this.grbSignatures.ResumeLayout(false);
            this.grbSignatures.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Evennements

        /// <summary>
        /// The button's DialogResult already ends a modal display; calling Close also ends a
        /// modeless one.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
