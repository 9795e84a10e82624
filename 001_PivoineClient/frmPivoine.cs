/*
 * Runs the main window of a desktop tool that takes hospital stay (RPS) and outpatient (RAA/RPA)
 * record files for a chosen month and year, processes them, then exports or transmits the result.
 * On load, InitAppli resolves the working and backup folders from user settings, fills the period
 * combo boxes, restores the last inputs and loads the ePOP client configuration. The Traiter
 * button saves the inputs, initialises the engine through the static Moteur, and runs the RPS
 * chain (preliminary check, anonymisation, chaining) and the RPA chain (preliminary check,
 * anonymisation). It then opens the generated reports by triggering the Visualiser menu items. The
 * control logs produced by those chains are kept in form fields so the CTLS, CTLA and ANO viewers
 * can show them later. Export and e-PMSI transmission read the archive named after
 * Moteur.ChaineRacineNomTraitement, so they depend on a run from this session or on InitMoteur
 * being called first.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms.ComponentModel.Com2Interop;
using System.Text.RegularExpressions;

using Quatevia.PIVOINE.COMMON;
using Quatevia.PIVOINE.SERVICE;
using Quatevia.PIVOINE.Properties;

using Quatevia.Commun.ParametrageRepertoire;
using Quatevia.Pmsi.Pivoine.Metier;
using Quatevia.Pmsi.Pivoine.Metier.Versionnalisation;
using Quatevia.ePOP3.Interface.Client;
using Quatevia.ePOP3;

namespace Quatevia.PIVOINE
{
    /// <summary>
    /// Représente la fenêtre principale de PIVOINE
    /// </summary>
    public class frmPivoine : System.Windows.Forms.Form
    {

        #region Attributs


        /// <summary>
        /// Container that owns the tooltip component, so disposing the form also disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Controls
        private System.Windows.Forms.GroupBox grbPeriodeTraitement;
        private System.Windows.Forms.GroupBox grbHospitalisation;
        private System.Windows.Forms.GroupBox grbActiviteAmbulatoire;
        private System.Windows.Forms.GroupBox grbChainage;
        private System.Windows.Forms.Button btnTraiter;
        private System.Windows.Forms.Button btnExporter;
        private System.Windows.Forms.Button btnEnvoieEpmsi;
        private System.Windows.Forms.Button btnFermer;
        private System.Windows.Forms.ComboBox cbxAnneeTraitement;
        private System.Windows.Forms.ComboBox cbxMoisTraitement;
        private System.Windows.Forms.Label lblFichierRPS;
        private System.Windows.Forms.Button btnExploreFichierRPS;
        private System.Windows.Forms.TextBox txtFichierRPS;
        private System.Windows.Forms.Label lblFichierRPA;
        private System.Windows.Forms.Button btnExploreFichierRPA;
        private System.Windows.Forms.TextBox txtFichierRPA;
        private System.Windows.Forms.Label lblFichierAnoHosp;
        private System.Windows.Forms.Label lblFichierHospPmsi;
        private System.Windows.Forms.Button btnExploreFichierAnoHosp;
        private System.Windows.Forms.TextBox txtFichierAnoHosp;
        private System.Windows.Forms.Button btnExploreFichierHospPmsi;
        private System.Windows.Forms.TextBox txtFichierHospPmsi;
        private System.Windows.Forms.OpenFileDialog ofdFichier;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem visualiserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chaînageDesSéjoursToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniRapportChainageSejour;
        private System.Windows.Forms.ToolStripMenuItem mniErreurAnoHospChainageSejour;
        private System.Windows.Forms.ToolStripMenuItem mniErreurHospPmsiChainageSejour;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem contrôlePréliminaireDesRPSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniRapportPreliminaireRPS;
        private System.Windows.Forms.ToolStripMenuItem mniListeErreurEnregistrementPreliminaireRPS;
        private System.Windows.Forms.ToolStripMenuItem contrôleDeFormatDesRPSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniRapportFormatRPS;
        private System.Windows.Forms.ToolStripMenuItem mniEnregistrementErreurFormatRPS;
        private System.Windows.Forms.ToolStripMenuItem mniControleSequenceCTLS;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem contrôlePréliminaireDesRPAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniRapportPreliminaireRPA;
        private System.Windows.Forms.ToolStripMenuItem mniListeEnregistrementErreurPreliminaireRPA;
        private System.Windows.Forms.ToolStripMenuItem contrôleDeFormatDesRPAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniRapportFormatRPA;
        private System.Windows.Forms.ToolStripMenuItem mniListeEnregistrementErreurFormatRPA;
        private System.Windows.Forms.ToolStripMenuItem mniControleActeCTLA;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aProposToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manuelDutilisationToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog fbdExport;
        private System.Windows.Forms.ToolStripMenuItem paramétrageToolStripMenuItem;
        /// <summary>
        /// txtFINESS is read-only for the user; it is disabled in the designer and is filled only
        /// by MAJ_InfoTitre once a FINESS has been read from a file.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mniParamRep; private System.Windows.Forms.TextBox txtFINESS;
        private System.Windows.Forms.ToolStripMenuItem mniExportParam;
        private System.Windows.Forms.ToolStripMenuItem mniImportParam;
        private System.Windows.Forms.ToolStripMenuItem mniFichierAno;
        private System.Windows.Forms.ToolTip tltaide;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// ePOP client settings, loaded in InitAppli and reloaded lazily before a transmission if
        /// still null.
        /// </summary>
        private EPOPClientConfiguration _configclientepop;
        #endregion


        /// <summary>
        /// Starts as an empty dataset so the CTLS viewer can open before any processing; Traitement
        /// replaces it with the log of the last RPS run.
        /// </summary>
        private dsCtls _CtlsLog = new dsCtls();
        /// <summary>
        /// Replaced by the CTLA log of the last RPA run; empty until then.
        /// </summary>
        private dsCtla _CtlaLog = new dsCtla();
        /// <summary>
        /// Replaced by the ANO control log of the last RPS run; empty until then.
        /// </summary>
        private dsAno _anoLog = new dsAno();

        #endregion

        #region Constructeur

        public frmPivoine()
        {
            // Creates and wires every control; the Load event (frmPivoine_Load) does the
            // application setup afterwards.
            InitializeComponent();
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Disposes the component container, which includes the tooltip, before the base form
        /// releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: both period combos are DropDownList so only configured values can
        /// be chosen, txtFINESS has a MaxLength of 9 to match the nine-character FINESS, and every
        /// browse button, action button and report menu item is wired here to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPivoine));
            this.grbPeriodeTraitement = new System.Windows.Forms.GroupBox();
            this.cbxAnneeTraitement = new System.Windows.Forms.ComboBox();
            this.cbxMoisTraitement = new System.Windows.Forms.ComboBox();
            this.grbHospitalisation = new System.Windows.Forms.GroupBox();
            this.btnExploreFichierRPS = new System.Windows.Forms.Button();
            this.txtFichierRPS = new System.Windows.Forms.TextBox();
            this.lblFichierRPS = new System.Windows.Forms.Label();
            this.grbActiviteAmbulatoire = new System.Windows.Forms.GroupBox();
            this.btnExploreFichierRPA = new System.Windows.Forms.Button();
            this.txtFichierRPA = new System.Windows.Forms.TextBox();
            this.lblFichierRPA = new System.Windows.Forms.Label();
            this.grbChainage = new System.Windows.Forms.GroupBox();
            this.btnExploreFichierHospPmsi = new System.Windows.Forms.Button();
            this.txtFichierHospPmsi = new System.Windows.Forms.TextBox();
            this.lblFichierHospPmsi = new System.Windows.Forms.Label();
            this.btnExploreFichierAnoHosp = new System.Windows.Forms.Button();
            this.txtFichierAnoHosp = new System.Windows.Forms.TextBox();
            this.lblFichierAnoHosp = new System.Windows.Forms.Label();
            this.btnTraiter = new System.Windows.Forms.Button();
            this.btnExporter = new System.Windows.Forms.Button();
            this.btnEnvoieEpmsi = new System.Windows.Forms.Button();
            this.btnFermer = new System.Windows.Forms.Button();
            this.ofdFichier = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.visualiserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chaînageDesSéjoursToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRapportChainageSejour = new System.Windows.Forms.ToolStripMenuItem();
            this.mniErreurAnoHospChainageSejour = new System.Windows.Forms.ToolStripMenuItem();
            this.mniErreurHospPmsiChainageSejour = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFichierAno = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.contrôlePréliminaireDesRPSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRapportPreliminaireRPS = new System.Windows.Forms.ToolStripMenuItem();
            this.mniListeErreurEnregistrementPreliminaireRPS = new System.Windows.Forms.ToolStripMenuItem();
            this.contrôleDeFormatDesRPSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRapportFormatRPS = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEnregistrementErreurFormatRPS = new System.Windows.Forms.ToolStripMenuItem();
            this.mniControleSequenceCTLS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.contrôlePréliminaireDesRPAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRapportPreliminaireRPA = new System.Windows.Forms.ToolStripMenuItem();
            this.mniListeEnregistrementErreurPreliminaireRPA = new System.Windows.Forms.ToolStripMenuItem();
            this.contrôleDeFormatDesRPAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRapportFormatRPA = new System.Windows.Forms.ToolStripMenuItem();
            this.mniListeEnregistrementErreurFormatRPA = new System.Windows.Forms.ToolStripMenuItem();
            this.mniControleActeCTLA = new System.Windows.Forms.ToolStripMenuItem();
            this.paramétrageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniParamRep = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportParam = new System.Windows.Forms.ToolStripMenuItem();
            this.mniImportParam = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aProposToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manuelDutilisationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fbdExport = new System.Windows.Forms.FolderBrowserDialog();
            this.txtFINESS = new System.Windows.Forms.TextBox();
            this.tltaide = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grbPeriodeTraitement.SuspendLayout();
            this.grbHospitalisation.SuspendLayout();
            this.grbActiviteAmbulatoire.SuspendLayout();
            this.grbChainage.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbPeriodeTraitement
            // 
            this.grbPeriodeTraitement.Controls.Add(this.cbxAnneeTraitement);
            this.grbPeriodeTraitement.Controls.Add(this.cbxMoisTraitement);
            this.grbPeriodeTraitement.Location = new System.Drawing.Point(12, 40);
            this.grbPeriodeTraitement.Name = "grbPeriodeTraitement";
            this.grbPeriodeTraitement.Size = new System.Drawing.Size(244, 51);
            this.grbPeriodeTraitement.TabIndex = 1;
            this.grbPeriodeTraitement.TabStop = false;
            this.grbPeriodeTraitement.Text = "Période de traitement";
            this.tltaide.SetToolTip(this.grbPeriodeTraitement, resources.GetString("grbPeriodeTraitement.ToolTip"));
            // 
            // cbxAnneeTraitement
            // 
            this.cbxAnneeTraitement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAnneeTraitement.FormattingEnabled = true;
            this.cbxAnneeTraitement.Location = new System.Drawing.Point(159, 19);
            this.cbxAnneeTraitement.Name = "cbxAnneeTraitement";
            this.cbxAnneeTraitement.Size = new System.Drawing.Size(79, 21);
            this.cbxAnneeTraitement.TabIndex = 2;
            this.tltaide.SetToolTip(this.cbxAnneeTraitement, "\r\nAnnée de traitement");
            // 
            // cbxMoisTraitement
            // 
            this.cbxMoisTraitement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMoisTraitement.FormattingEnabled = true;
            this.cbxMoisTraitement.Location = new System.Drawing.Point(6, 19);
            this.cbxMoisTraitement.Name = "cbxMoisTraitement";
            this.cbxMoisTraitement.Size = new System.Drawing.Size(147, 21);
            this.cbxMoisTraitement.TabIndex = 1;
            this.tltaide.SetToolTip(this.cbxMoisTraitement, "\r\nMois de traitement");
            // 
            // grbHospitalisation
            // 
            this.grbHospitalisation.Controls.Add(this.btnExploreFichierRPS);
            this.grbHospitalisation.Controls.Add(this.txtFichierRPS);
            this.grbHospitalisation.Controls.Add(this.lblFichierRPS);
            this.grbHospitalisation.Location = new System.Drawing.Point(12, 111);
            this.grbHospitalisation.Name = "grbHospitalisation";
            this.grbHospitalisation.Size = new System.Drawing.Size(839, 63);
            this.grbHospitalisation.TabIndex = 2;
            this.grbHospitalisation.TabStop = false;
            this.grbHospitalisation.Text = "Hospitalisation";
            // 
            // btnExploreFichierRPS
            // 
            this.btnExploreFichierRPS.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreFichierRPS.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreFichierRPS.Location = new System.Drawing.Point(800, 20);
            this.btnExploreFichierRPS.Name = "btnExploreFichierRPS";
            this.btnExploreFichierRPS.Size = new System.Drawing.Size(31, 34);
            this.btnExploreFichierRPS.TabIndex = 5;
            this.tltaide.SetToolTip(this.btnExploreFichierRPS, "\r\n\r\nCe bouton vous permet de sélectionner votre fichier RPS");
            this.btnExploreFichierRPS.UseVisualStyleBackColor = true;
            this.btnExploreFichierRPS.Click += new System.EventHandler(this.btnExploreFichierRPS_Click);
            // 
            // txtFichierRPS
            // 
            this.txtFichierRPS.Location = new System.Drawing.Point(89, 28);
            this.txtFichierRPS.Name = "txtFichierRPS";
            this.txtFichierRPS.Size = new System.Drawing.Size(698, 20);
            this.txtFichierRPS.TabIndex = 4;
            // 
            // lblFichierRPS
            // 
            this.lblFichierRPS.AutoSize = true;
            this.lblFichierRPS.Location = new System.Drawing.Point(5, 31);
            this.lblFichierRPS.Name = "lblFichierRPS";
            this.lblFichierRPS.Size = new System.Drawing.Size(63, 13);
            this.lblFichierRPS.TabIndex = 0;
            this.lblFichierRPS.Text = "Fichier RPS";
            // 
            // grbActiviteAmbulatoire
            // 
            this.grbActiviteAmbulatoire.Controls.Add(this.btnExploreFichierRPA);
            this.grbActiviteAmbulatoire.Controls.Add(this.txtFichierRPA);
            this.grbActiviteAmbulatoire.Controls.Add(this.lblFichierRPA);
            this.grbActiviteAmbulatoire.Location = new System.Drawing.Point(12, 180);
            this.grbActiviteAmbulatoire.Name = "grbActiviteAmbulatoire";
            this.grbActiviteAmbulatoire.Size = new System.Drawing.Size(840, 71);
            this.grbActiviteAmbulatoire.TabIndex = 3;
            this.grbActiviteAmbulatoire.TabStop = false;
            this.grbActiviteAmbulatoire.Text = "Activité ambulatoire";
            // 
            // btnExploreFichierRPA
            // 
            this.btnExploreFichierRPA.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreFichierRPA.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreFichierRPA.Location = new System.Drawing.Point(801, 21);
            this.btnExploreFichierRPA.Name = "btnExploreFichierRPA";
            this.btnExploreFichierRPA.Size = new System.Drawing.Size(31, 34);
            this.btnExploreFichierRPA.TabIndex = 7;
            this.tltaide.SetToolTip(this.btnExploreFichierRPA, "\r\n\r\nCe bouton vous permet de sélectionner votre fichier RPA\r\n");
            this.btnExploreFichierRPA.UseVisualStyleBackColor = true;
            this.btnExploreFichierRPA.Click += new System.EventHandler(this.btnExploreFichierRPA_Click);
            // 
            // txtFichierRPA
            // 
            this.txtFichierRPA.Location = new System.Drawing.Point(97, 29);
            this.txtFichierRPA.Name = "txtFichierRPA";
            this.txtFichierRPA.Size = new System.Drawing.Size(698, 20);
            this.txtFichierRPA.TabIndex = 6;
            // 
            // lblFichierRPA
            // 
            this.lblFichierRPA.AutoSize = true;
            this.lblFichierRPA.Location = new System.Drawing.Point(4, 32);
            this.lblFichierRPA.Name = "lblFichierRPA";
            this.lblFichierRPA.Size = new System.Drawing.Size(63, 13);
            this.lblFichierRPA.TabIndex = 1;
            this.lblFichierRPA.Text = "Fichier RAA";
            // 
            // grbChainage
            // 
            this.grbChainage.Controls.Add(this.btnExploreFichierHospPmsi);
            this.grbChainage.Controls.Add(this.txtFichierHospPmsi);
            this.grbChainage.Controls.Add(this.lblFichierHospPmsi);
            this.grbChainage.Controls.Add(this.btnExploreFichierAnoHosp);
            this.grbChainage.Controls.Add(this.txtFichierAnoHosp);
            this.grbChainage.Controls.Add(this.lblFichierAnoHosp);
            this.grbChainage.Location = new System.Drawing.Point(11, 257);
            this.grbChainage.Name = "grbChainage";
            this.grbChainage.Size = new System.Drawing.Size(839, 108);
            this.grbChainage.TabIndex = 3;
            this.grbChainage.TabStop = false;
            this.grbChainage.Text = "Chaînage";
            // 
            // btnExploreFichierHospPmsi
            // 
            this.btnExploreFichierHospPmsi.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreFichierHospPmsi.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreFichierHospPmsi.Location = new System.Drawing.Point(802, 60);
            this.btnExploreFichierHospPmsi.Name = "btnExploreFichierHospPmsi";
            this.btnExploreFichierHospPmsi.Size = new System.Drawing.Size(31, 34);
            this.btnExploreFichierHospPmsi.TabIndex = 11;
            this.tltaide.SetToolTip(this.btnExploreFichierHospPmsi, "\r\nCe bouton vous permet de sélectionner votre fichier hosp-pmsi\r\nRappel : il n’es" +
                    "t à fournir que dans l’hypothèse \r\nou le numéro de séjour des RPS est \r\ndifféren" +
                    "t du numéro de séjour du ANO-HOSP.\r\n");
            this.btnExploreFichierHospPmsi.UseVisualStyleBackColor = true;
            this.btnExploreFichierHospPmsi.Click += new System.EventHandler(this.btnExploreFichierHospPmsi_Click);
            // 
            // txtFichierHospPmsi
            // 
            this.txtFichierHospPmsi.Location = new System.Drawing.Point(110, 68);
            this.txtFichierHospPmsi.Name = "txtFichierHospPmsi";
            this.txtFichierHospPmsi.Size = new System.Drawing.Size(686, 20);
            this.txtFichierHospPmsi.TabIndex = 10;
            // 
            // lblFichierHospPmsi
            // 
            this.lblFichierHospPmsi.AutoSize = true;
            this.lblFichierHospPmsi.Location = new System.Drawing.Point(7, 71);
            this.lblFichierHospPmsi.Name = "lblFichierHospPmsi";
            this.lblFichierHospPmsi.Size = new System.Drawing.Size(100, 13);
            this.lblFichierHospPmsi.TabIndex = 5;
            this.lblFichierHospPmsi.Text = "Fichier HOSP-PMSI";
            // 
            // btnExploreFichierAnoHosp
            // 
            this.btnExploreFichierAnoHosp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExploreFichierAnoHosp.Image = global::Quatevia.PIVOINE.Properties.Resources.folder_view3;
            this.btnExploreFichierAnoHosp.Location = new System.Drawing.Point(802, 15);
            this.btnExploreFichierAnoHosp.Name = "btnExploreFichierAnoHosp";
            this.btnExploreFichierAnoHosp.Size = new System.Drawing.Size(31, 34);
            this.btnExploreFichierAnoHosp.TabIndex = 9;
            this.tltaide.SetToolTip(this.btnExploreFichierAnoHosp, "\r\n\r\nCe bouton vous permet de sélectionner votre fichier ano-hosp");
            this.btnExploreFichierAnoHosp.UseVisualStyleBackColor = true;
            this.btnExploreFichierAnoHosp.Click += new System.EventHandler(this.btnExploreFichierAnoHosp_Click);
            // 
            // txtFichierAnoHosp
            // 
            this.txtFichierAnoHosp.Location = new System.Drawing.Point(110, 23);
            this.txtFichierAnoHosp.Name = "txtFichierAnoHosp";
            this.txtFichierAnoHosp.Size = new System.Drawing.Size(686, 20);
            this.txtFichierAnoHosp.TabIndex = 8;
            // 
            // lblFichierAnoHosp
            // 
            this.lblFichierAnoHosp.AutoSize = true;
            this.lblFichierAnoHosp.Location = new System.Drawing.Point(7, 30);
            this.lblFichierAnoHosp.Name = "lblFichierAnoHosp";
            this.lblFichierAnoHosp.Size = new System.Drawing.Size(97, 13);
            this.lblFichierAnoHosp.TabIndex = 4;
            this.lblFichierAnoHosp.Text = "Fichier ANO-HOSP";
            // 
            // btnTraiter
            // 
            this.btnTraiter.Location = new System.Drawing.Point(10, 385);
            this.btnTraiter.Name = "btnTraiter";
            this.btnTraiter.Size = new System.Drawing.Size(75, 23);
            this.btnTraiter.TabIndex = 12;
            this.btnTraiter.Text = "Traiter";
            this.tltaide.SetToolTip(this.btnTraiter, "\r\nActiver ce bouton permet de commander \r\nle traitement des données PIVOINE pour" +
                    " \r\nla période souhaitée\r\n");
            this.btnTraiter.UseVisualStyleBackColor = true;
            this.btnTraiter.Click += new System.EventHandler(this.btnTraiter_Click);
            // 
            // btnExporter
            // 
            this.btnExporter.Location = new System.Drawing.Point(91, 385);
            this.btnExporter.Name = "btnExporter";
            this.btnExporter.Size = new System.Drawing.Size(75, 23);
            this.btnExporter.TabIndex = 13;
            this.btnExporter.Text = "Exporter";
            this.tltaide.SetToolTip(this.btnExporter, resources.GetString("btnExporter.ToolTip"));
            this.btnExporter.UseVisualStyleBackColor = true;
            this.btnExporter.Click += new System.EventHandler(this.btnExporter_Click);
            // 
            // btnEnvoieEpmsi
            // 
            this.btnEnvoieEpmsi.Location = new System.Drawing.Point(172, 385);
            this.btnEnvoieEpmsi.Name = "btnEnvoieEpmsi";
            this.btnEnvoieEpmsi.Size = new System.Drawing.Size(120, 23);
            this.btnEnvoieEpmsi.TabIndex = 14;
            this.btnEnvoieEpmsi.Text = "Envoi e-PMSI";
            this.tltaide.SetToolTip(this.btnEnvoieEpmsi, resources.GetString("btnEnvoieEpmsi.ToolTip"));
            this.btnEnvoieEpmsi.UseVisualStyleBackColor = true;
            this.btnEnvoieEpmsi.Click += new System.EventHandler(this.btnEnvoieEpmsi_Click);
            // 
            // btnFermer
            // 
            this.btnFermer.Location = new System.Drawing.Point(775, 385);
            this.btnFermer.Name = "btnFermer";
            this.btnFermer.Size = new System.Drawing.Size(75, 23);
            this.btnFermer.TabIndex = 15;
            this.btnFermer.Text = "Fermer";
            this.tltaide.SetToolTip(this.btnFermer, "\r\nCe bouton permet de fermer l\'application PIVOINE");
            this.btnFermer.UseVisualStyleBackColor = true;
            this.btnFermer.Click += new System.EventHandler(this.btnFermer_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.visualiserToolStripMenuItem,
            this.paramétrageToolStripMenuItem,
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(864, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // visualiserToolStripMenuItem
            // 
            this.visualiserToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chaînageDesSéjoursToolStripMenuItem,
            this.mniFichierAno,
            this.toolStripMenuItem2,
            this.contrôlePréliminaireDesRPSToolStripMenuItem,
            this.contrôleDeFormatDesRPSToolStripMenuItem,
            this.mniControleSequenceCTLS,
            this.toolStripMenuItem3,
            this.contrôlePréliminaireDesRPAToolStripMenuItem,
            this.contrôleDeFormatDesRPAToolStripMenuItem,
            this.mniControleActeCTLA});
            this.visualiserToolStripMenuItem.Name = "visualiserToolStripMenuItem";
            this.visualiserToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.visualiserToolStripMenuItem.Text = "&Visualiser";
            // 
            // chaînageDesSéjoursToolStripMenuItem
            // 
            this.chaînageDesSéjoursToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRapportChainageSejour,
            this.mniErreurAnoHospChainageSejour,
            this.mniErreurHospPmsiChainageSejour});
            this.chaînageDesSéjoursToolStripMenuItem.Name = "chaînageDesSéjoursToolStripMenuItem";
            this.chaînageDesSéjoursToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.chaînageDesSéjoursToolStripMenuItem.Text = "Chaînage des séjours";
            // 
            // mniRapportChainageSejour
            // 
            this.mniRapportChainageSejour.Name = "mniRapportChainageSejour";
            this.mniRapportChainageSejour.Size = new System.Drawing.Size(178, 22);
            this.mniRapportChainageSejour.Text = "Rapport";
            this.mniRapportChainageSejour.Click += new System.EventHandler(this.mniRapportChainageSejour_Click);
            // 
            // mniErreurAnoHospChainageSejour
            // 
            this.mniErreurAnoHospChainageSejour.Name = "mniErreurAnoHospChainageSejour";
            this.mniErreurAnoHospChainageSejour.Size = new System.Drawing.Size(178, 22);
            this.mniErreurAnoHospChainageSejour.Text = "Erreurs ANO-HOSP";
            this.mniErreurAnoHospChainageSejour.Click += new System.EventHandler(this.mniErreurAnoHospChainageSejour_Click);
            // 
            // mniErreurHospPmsiChainageSejour
            // 
            this.mniErreurHospPmsiChainageSejour.Name = "mniErreurHospPmsiChainageSejour";
            this.mniErreurHospPmsiChainageSejour.Size = new System.Drawing.Size(178, 22);
            this.mniErreurHospPmsiChainageSejour.Text = "Erreurs HOSP-PMSI";
            this.mniErreurHospPmsiChainageSejour.Click += new System.EventHandler(this.mniErreurHospPmsiChainageSejour_Click);
            // 
            // mniFichierAno
            // 
            this.mniFichierAno.Name = "mniFichierAno";
            this.mniFichierAno.Size = new System.Drawing.Size(231, 22);
            this.mniFichierAno.Text = "Contrôle fichier ANO";
            this.mniFichierAno.Click += new System.EventHandler(this.mniFichierAno_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(228, 6);
            // 
            // contrôlePréliminaireDesRPSToolStripMenuItem
            // 
            this.contrôlePréliminaireDesRPSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRapportPreliminaireRPS,
            this.mniListeErreurEnregistrementPreliminaireRPS});
            this.contrôlePréliminaireDesRPSToolStripMenuItem.Name = "contrôlePréliminaireDesRPSToolStripMenuItem";
            this.contrôlePréliminaireDesRPSToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.contrôlePréliminaireDesRPSToolStripMenuItem.Text = "Contrôle préliminaire des RPS";
            // 
            // mniRapportPreliminaireRPS
            // 
            this.mniRapportPreliminaireRPS.Name = "mniRapportPreliminaireRPS";
            this.mniRapportPreliminaireRPS.Size = new System.Drawing.Size(256, 22);
            this.mniRapportPreliminaireRPS.Text = "Rapport";
            this.mniRapportPreliminaireRPS.Click += new System.EventHandler(this.mniRapportPreliminaireRPS_Click);
            // 
            // mniListeErreurEnregistrementPreliminaireRPS
            // 
            this.mniListeErreurEnregistrementPreliminaireRPS.Name = "mniListeErreurEnregistrementPreliminaireRPS";
            this.mniListeErreurEnregistrementPreliminaireRPS.Size = new System.Drawing.Size(256, 22);
            this.mniListeErreurEnregistrementPreliminaireRPS.Text = "Liste des enregistrements en erreur";
            this.mniListeErreurEnregistrementPreliminaireRPS.Click += new System.EventHandler(this.mniListeErreurEnregistrementPreliminaireRPS_Click);
            // 
            // contrôleDeFormatDesRPSToolStripMenuItem
            // 
            this.contrôleDeFormatDesRPSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRapportFormatRPS,
            this.mniEnregistrementErreurFormatRPS});
            this.contrôleDeFormatDesRPSToolStripMenuItem.Name = "contrôleDeFormatDesRPSToolStripMenuItem";
            this.contrôleDeFormatDesRPSToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.contrôleDeFormatDesRPSToolStripMenuItem.Text = "Contrôle de format des RPS";
            // 
            // mniRapportFormatRPS
            // 
            this.mniRapportFormatRPS.Name = "mniRapportFormatRPS";
            this.mniRapportFormatRPS.Size = new System.Drawing.Size(256, 22);
            this.mniRapportFormatRPS.Text = "Rapport";
            this.mniRapportFormatRPS.Click += new System.EventHandler(this.mniRapportFormatRPS_Click);
            // 
            // mniEnregistrementErreurFormatRPS
            // 
            this.mniEnregistrementErreurFormatRPS.Name = "mniEnregistrementErreurFormatRPS";
            this.mniEnregistrementErreurFormatRPS.Size = new System.Drawing.Size(256, 22);
            this.mniEnregistrementErreurFormatRPS.Text = "Liste des enregistrements en erreur";
            this.mniEnregistrementErreurFormatRPS.Click += new System.EventHandler(this.mniEnregistrementErreurFormatRPS_Click);
            // 
            // mniControleSequenceCTLS
            // 
            this.mniControleSequenceCTLS.Name = "mniControleSequenceCTLS";
            this.mniControleSequenceCTLS.Size = new System.Drawing.Size(231, 22);
            this.mniControleSequenceCTLS.Text = "Contrôles par séquences CTLS";
            this.mniControleSequenceCTLS.Click += new System.EventHandler(this.mniControleSequenceCTLS_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(228, 6);
            // 
            // contrôlePréliminaireDesRPAToolStripMenuItem
            // 
            this.contrôlePréliminaireDesRPAToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRapportPreliminaireRPA,
            this.mniListeEnregistrementErreurPreliminaireRPA});
            this.contrôlePréliminaireDesRPAToolStripMenuItem.Name = "contrôlePréliminaireDesRPAToolStripMenuItem";
            this.contrôlePréliminaireDesRPAToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.contrôlePréliminaireDesRPAToolStripMenuItem.Text = "Contrôle préliminaire des RAA";
            // 
            // mniRapportPreliminaireRPA
            // 
            this.mniRapportPreliminaireRPA.Name = "mniRapportPreliminaireRPA";
            this.mniRapportPreliminaireRPA.Size = new System.Drawing.Size(256, 22);
            this.mniRapportPreliminaireRPA.Text = "Rapport";
            this.mniRapportPreliminaireRPA.Click += new System.EventHandler(this.mniRapportPreliminaireRPA_Click);
            // 
            // mniListeEnregistrementErreurPreliminaireRPA
            // 
            this.mniListeEnregistrementErreurPreliminaireRPA.Name = "mniListeEnregistrementErreurPreliminaireRPA";
            this.mniListeEnregistrementErreurPreliminaireRPA.Size = new System.Drawing.Size(256, 22);
            this.mniListeEnregistrementErreurPreliminaireRPA.Text = "Liste des enregistrements en erreur";
            this.mniListeEnregistrementErreurPreliminaireRPA.Click += new System.EventHandler(this.mniListeEnregistrementErreurPreliminaireRPA_Click);
            // 
            // contrôleDeFormatDesRPAToolStripMenuItem
            // 
            this.contrôleDeFormatDesRPAToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRapportFormatRPA,
            this.mniListeEnregistrementErreurFormatRPA});
            this.contrôleDeFormatDesRPAToolStripMenuItem.Name = "contrôleDeFormatDesRPAToolStripMenuItem";
            this.contrôleDeFormatDesRPAToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.contrôleDeFormatDesRPAToolStripMenuItem.Text = "Contrôle de format des RAA";
            // 
            // mniRapportFormatRPA
            // 
            this.mniRapportFormatRPA.Name = "mniRapportFormatRPA";
            this.mniRapportFormatRPA.Size = new System.Drawing.Size(256, 22);
            this.mniRapportFormatRPA.Text = "Rapport";
            this.mniRapportFormatRPA.Click += new System.EventHandler(this.mniRapportFormatRPA_Click);
            // 
            // mniListeEnregistrementErreurFormatRPA
            // 
            this.mniListeEnregistrementErreurFormatRPA.Name = "mniListeEnregistrementErreurFormatRPA";
            this.mniListeEnregistrementErreurFormatRPA.Size = new System.Drawing.Size(256, 22);
            this.mniListeEnregistrementErreurFormatRPA.Text = "Liste des enregistrements en erreur";
            this.mniListeEnregistrementErreurFormatRPA.Click += new System.EventHandler(this.mniListeEnregistrementErreurFormatRPA_Click);
            // 
            // mniControleActeCTLA
            // 
            this.mniControleActeCTLA.Name = "mniControleActeCTLA";
            this.mniControleActeCTLA.Size = new System.Drawing.Size(231, 22);
            this.mniControleActeCTLA.Text = "Contrôles par actes CTLA";
            this.mniControleActeCTLA.Click += new System.EventHandler(this.mniControleActeCTLA_Click);
            // 
            // paramétrageToolStripMenuItem
            // 
            this.paramétrageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniParamRep, this.mniExportParam, this.mniImportParam});
            this.paramétrageToolStripMenuItem.Name = "paramétrageToolStripMenuItem";
            this.paramétrageToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.paramétrageToolStripMenuItem.Text = "Paramétrage";
            // 
            // mniParamRep
            // 
            this.mniParamRep.Name = "mniParamRep";
            this.mniParamRep.Size = new System.Drawing.Size(147, 22);
            this.mniParamRep.Text = "Paramétrage";
            this.mniParamRep.Click += new System.EventHandler(this.mniParamRep_Click);
            this.mniExportParam.Name = "mniExportParam";
            this.mniExportParam.Size = new System.Drawing.Size(199, 22);
            this.mniExportParam.Text = "Exporter les paramètres";
            this.mniExportParam.Click += new System.EventHandler(this.mniExportParam_Click);
            this.mniImportParam.Name = "mniImportParam";
            this.mniImportParam.Size = new System.Drawing.Size(199, 22);
            this.mniImportParam.Text = "Importer les paramètres";
            this.mniImportParam.Click += new System.EventHandler(this.mniImportParam_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aProposToolStripMenuItem,
            this.manuelDutilisationToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(24, 20);
            this.toolStripMenuItem1.Text = "?";
            // 
            // aProposToolStripMenuItem
            // 
            this.aProposToolStripMenuItem.Name = "aProposToolStripMenuItem";
            this.aProposToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.aProposToolStripMenuItem.Text = "A propos";
            this.aProposToolStripMenuItem.Click += new System.EventHandler(this.aProposToolStripMenuItem_Click);
            // 
            // manuelDutilisationToolStripMenuItem
            // 
            this.manuelDutilisationToolStripMenuItem.Name = "manuelDutilisationToolStripMenuItem";
            this.manuelDutilisationToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.manuelDutilisationToolStripMenuItem.Text = "Manuel d\'utilisation";
            this.manuelDutilisationToolStripMenuItem.Click += new System.EventHandler(this.manuelDutilisationToolStripMenuItem_Click);
            // 
            // txtFINESS
            // 
            this.txtFINESS.Enabled = false;
            this.txtFINESS.Location = new System.Drawing.Point(6, 19);
            this.txtFINESS.MaxLength = 9;
            this.txtFINESS.Name = "txtFINESS";
            this.txtFINESS.Size = new System.Drawing.Size(107, 20);
            this.txtFINESS.TabIndex = 3;
            this.tltaide.SetToolTip(this.txtFINESS, "\r\nAffiche le finess présent dans vos fichiers RPS ou RPA");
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
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtFINESS);
            this.groupBox1.Location = new System.Drawing.Point(273, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(127, 51);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "FINESS";
            // 
            // frmPivoine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(864, 423);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.btnFermer);
            this.Controls.Add(this.btnEnvoieEpmsi);
            this.Controls.Add(this.btnExporter);
            this.Controls.Add(this.btnTraiter);
            this.Controls.Add(this.grbChainage);
            this.Controls.Add(this.grbActiviteAmbulatoire);
            this.Controls.Add(this.grbHospitalisation);
            this.Controls.Add(this.grbPeriodeTraitement);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmPivoine";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PIVOINE";
            this.Load += new System.EventHandler(this.frmPivoine_Load);
            this.grbPeriodeTraitement.ResumeLayout(false);
            this.grbHospitalisation.ResumeLayout(false);
            this.grbHospitalisation.PerformLayout();
            this.grbActiviteAmbulatoire.ResumeLayout(false);
            this.grbActiviteAmbulatoire.PerformLayout();
            this.grbChainage.ResumeLayout(false);
            this.grbChainage.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Evennements

        private void btnEnvoieEpmsi_Click(object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    // An empty or missing TRANSMISSION_EPMSI setting skips the confirmation and
                    // leaves the target URL empty; a set value is shown upper-cased in the
                    // confirmation title.
                    string navigateur = ConfigurationSettings.AppSettings["TRANSMISSION_EPMSI"];

                    if(!string.IsNullOrEmpty(navigateur)
                        && MessageBox.Show("Continuez ?", "Transmission sur " + navigateur.ToUpper() + "-EPMSI", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        // Cancelling the confirmation leaves before any configuration is loaded or
                        // any file is touched.
                        return;
                    }

                    // chargement eventuel des parametres epop
                    if (null == this._configclientepop)
                    {
                        // Normally already loaded by InitAppli; this covers the case where
                        // initialisation did not reach that step.
                        this._configclientepop = new EPOPClientConfiguration();
                        this._configclientepop.LoadFromFile();             
                    }

                    // creation du panier avec le fichier
                    Quatevia.ePOP3.Basket panier = new Basket(string.Empty);   
                    // The basket holds a single archive whose path is built by plain
                    // concatenation: the export folder, the treatment root name, then ".rimp.zip".
                    // A null root name gives a path that starts with the folder and ends in
                    // ".rimp.zip".
                    panier.AddFile(Rep.Export + Moteur.ChaineRacineNomTraitement + ".rimp.zip");
                    Quatevia.ePOP3.Basket.CalculateEpopSigning();

                    // selection du navigateur cible
                    if (!string.IsNullOrEmpty(navigateur) && navigateur.ToUpper() == "DEVEL")
                    {
                        // The comparison uses the upper-cased setting, so "devel", "Devel" and
                        // "DEVEL" all select this target.
                        this._configclientepop.EpmsiURL = "http://devel-epmsi.example/";
                    }
                    else if (!string.IsNullOrEmpty(navigateur) && navigateur.ToUpper() == "VALID")
                    {
                        this._configclientepop.EpmsiURL = "http://valid-epmsi.example/";
                    }
                    else
                    {
                        // Any other value, including no value, clears the URL so the
                        // configuration's own behaviour applies.
                        this._configclientepop.EpmsiURL = string.Empty;
                    }

                    // transmission (pas de callback, pas de navigateur)
                    ClientTransmitter.TransmitBasket(panier, this._configclientepop);
                }
                catch (Exception ex)
                {
                    // Rethrown so the outer handler shows the message, after the finally block has
                    // restored the form's state.
                    throw ex;
                }
                finally
                {
                    // Runs whether the transmission succeeds or fails: the form is re-enabled, the
                    // default cursor restored and the window brought back to the front.
                    this.Enabled = true;
                    this.Cursor = Cursors.Default;
                    this.Focus();
                    this.BringToFront();
                }
            }
            catch (Exception exc)
            {
                // Every failure in the send path, configuration loading included, ends as a single
                // error box with the exception's message.
                MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void frmPivoine_Load(object sender, EventArgs e)
        {
            try
            {
                // InitAppli shows its own error box and returns false on failure, so the version
                // check runs only after a full initialisation.
                if (this.InitAppli())
                {
                    // The signature computed in InitAppli must equal the SIGNATURE setting; a
                    // mismatch becomes an exception that is reported like any other load error,
                    // and the form stays open.
                    if (Moteur.ChaineSignatureVersion != ConfigurationSettings.AppSettings["SIGNATURE"])
                    {
                        throw new Exception(Message.VERSION_INCORRECT);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                string message = "Un problème s'est produit lors du lancement de l'application. L'erreur est la suivante : ";
                message += Environment.NewLine + Environment.NewLine + ex.Message;
                MessageBox.Show(message, "PIVOINE - Initialisation de l'application", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool InitAppli()
        {
            try
            {
                // The executable's folder is stored first because the user manual is later looked
                // up under it.
                FileInfo fileInfoProgram = new FileInfo(Application.ExecutablePath);
                Rep.Demarrage = fileInfoProgram.DirectoryName;

                // Computed before anything else can fail so that the About box and the load-time
                // version check have a value.
                Moteur.ChaineSignatureVersion = SignatureApplication.CalcCtlVersion();
                // After an update, values from the previous settings version are carried over for
                // both settings classes, and the flag is cleared so this happens only once.
                if (Settings.Default.UpdateRequired)
                {
                    Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.Upgrade();
                    Settings.Default.Upgrade();
                    Settings.Default.UpdateRequired = false;
                }
                //recupération des parametres de l'utilisateur
                string repTrav = string.Empty;
                string repSauv = string.Empty;

                // If the working folder is empty in the current settings, the value from the
                // previous version is used, but only when that value is not empty.
                if (Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireTravail == string.Empty)
                {
                    object ver = Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.GetPreviousVersion("RepertoireTravail");
                    if (ver != null && ver.ToString() != string.Empty)
                    {
                        Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireTravail = ver.ToString();
                    }
                }

                repTrav = Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireTravail;
                if (Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireSauvegarde == string.Empty)
                {
                    object ver = Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.GetPreviousVersion("RepertoireSauvegarde");
                    if (ver != null && ver.ToString() != string.Empty)
                    {
                        Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireSauvegarde = ver.ToString();
                    }
                }
                repSauv = Quatevia.Commun.ParametrageRepertoire.Properties.Settings.Default.RepertoireSauvegarde;

                // Fallback for a first start: the roaming application data folder with the
                // REP_TRAVAIL suffix appended directly, with no separator added.
                if (string.IsNullOrEmpty(repTrav))
                {
                    repTrav = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + ConfigurationSettings.AppSettings["REP_TRAVAIL"];
                }
                if (string.IsNullOrEmpty(repSauv))
                {
                    // The backup fallback nests REP_SAUVEGARDE under the working fallback, again
                    // by plain concatenation.
                    repSauv = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + ConfigurationSettings.AppSettings["REP_TRAVAIL"] + ConfigurationSettings.AppSettings["REP_SAUVEGARDE"];
                }
                // The resolved folders are saved before Rep and Utils are set, so the persisted
                // values and the in-memory values match.
                ParamRepertoire.SaveParamRepertoire(repTrav, repSauv);


                // Rep.Travail is read by the report viewers and the RPA chain; Utils.RepTrav is
                // set from it so both use the same folder.
                Rep.Travail = repTrav;
                Rep.Sauvegarde = repSauv;
                Utils.RepTrav = Rep.Travail;

                //Remplissage des combobox
                this.RenseigneComboMois();
                // Both combos must be filled before InitParams, which selects entries by index;
                // setting an index on an empty combo throws.
                this.RenseigneComboAnnee();

                //Init des parametres de l'utilisateur
                Moteur.BoolTraitementOk = false;

                // A false result stops initialisation here, before the combos are set and before
                // the ePOP configuration is loaded.
                if (!Moteur.InitialiserRep())
                {
                    return false;
                }

                // Restores the last period and file paths, then refreshes the title bar with the
                // FINESS they give.
                this.InitParams();
                MAJ_InfoTitre();

                // init des parametres ePop
                this._configclientepop = new EPOPClientConfiguration();
                this._configclientepop.LoadFromFile();

                // An empty FileName after loading means no ePOP configuration exists yet. The
                // options dialog is shown modally with the ePOP section visible, and the file is
                // loaded again after it closes.
                if (string.IsNullOrEmpty(this._configclientepop.FileName))
                {
                    frmOptions f = new frmOptions();
                    f.AfficheParamEPop = true;
                    f.ShowDialog();
                    this._configclientepop.LoadFromFile();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in these steps is reported here and turned into false, so
                // frmPivoine_Load skips the version check.
                string message = "Un problème s'est produit lors de l'initialisation de l'application. L'erreur est la suivante : ";
                message += Environment.NewLine + Environment.NewLine + ex.Message;
                MessageBox.Show(message, "PIVOINE - Initialisation de l'application", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void btnExploreFichierRPS_Click(object sender, EventArgs e)
        {
            try
            {
                // The same OpenFileDialog is shared by the four browse buttons and by parameter
                // import, so it opens in whichever folder was last used.
                if (ofdFichier.ShowDialog() == DialogResult.OK)
                {
                    txtFichierRPS.Text = ofdFichier.FileName;
                    // Reading the FINESS checks the file at once; if the first line is too short
                    // or its FINESS is malformed, the handler below clears the path.
                    this.GetFINESS(txtFichierRPS.Text);
                }
            }
            catch (Exception ex)
            {
                // Clearing the box keeps Traiter from picking up a file whose FINESS could not be
                // read.
                txtFichierRPS.Clear();
                MessageBox.Show(ex.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExploreFichierRPA_Click(object sender, EventArgs e)
        {

            try
            {
                if (ofdFichier.ShowDialog() == DialogResult.OK)
                {
                    txtFichierRPA.Text = ofdFichier.FileName;
                    // The RAA file is also a FINESS source; whichever file was chosen last sets
                    // Moteur.ChaineNoFiness.
                    this.GetFINESS(txtFichierRPA.Text);
                }
            }
            catch (Exception ex)
            {
                txtFichierRPA.Clear();
                MessageBox.Show(ex.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExploreFichierAnoHosp_Click(object sender, EventArgs e)
        {

            try
            {
                if (ofdFichier.ShowDialog() == DialogResult.OK)
                {
                    // ANO-HOSP and HOSP-PMSI paths are stored without reading the file; they are
                    // checked only during processing.
                    txtFichierAnoHosp.Text = ofdFichier.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExploreFichierHospPmsi_Click(object sender, EventArgs e)
        {

            try
            {
                if (ofdFichier.ShowDialog() == DialogResult.OK)
                {
                    txtFichierHospPmsi.Text = ofdFichier.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnTraiter_Click(object sender, EventArgs e)
        {

            try
            {


                // Moteur.NettoyageRepAvantTraitement clears the working folders before the new run
                // writes into them.
                base.Cursor = Cursors.AppStarting;

                Moteur.NettoyageRepAvantTraitement();


                // InitMoteur reports its own errors; on failure the cursor is reset here because
                // the inner finally block has not been entered yet.
                if (!this.InitMoteur())
                {
                    base.Cursor = Cursors.Default;
                    return;
                }

                // Traitement catches its own errors and signals them only by setting
                // Moteur.BoolTraitementOk to false, so the steps below test that flag instead of
                // relying on an exception.
                this.Traitement();

                try
                {
                    if (Moteur.BoolTraitementOk)
                    {
                        // If Moteur.Lancer returns false the handler leaves at once; the finally
                        // block below still resets the cursor, but the final "fin" trace is
                        // skipped.
                        if (!Moteur.Lancer())
                        {
                            return;
                        }

                        // BoolTraitementRPS is set only when the RPS chain reached its end. The
                        // reports are opened by simulating clicks on the Visualiser items, so each
                        // one shows either the file or the "report not generated" message.
                        if (Moteur.BoolTraitementRPS)
                        {
                            this.mniRapportFormatRPS.PerformClick();

                            this.mniRapportPreliminaireRPS.PerformClick();

                            this.mniRapportChainageSejour.PerformClick();

                            // Checked again because the reports above run after Lancer, and
                            // BoolTraitementOk may have changed during that call. The CTLS and ANO
                            // viewers open only while the run is still valid.
                            if (Moteur.BoolTraitementOk)
                            {
                                this.mniControleSequenceCTLS.PerformClick();
                                this.mniFichierAno.PerformClick();
                            }
                        }

                        if (Moteur.BoolTraitementRPA)
                        {
                            this.mniRapportFormatRPA.PerformClick();

                            // The RPA preliminary report is gated on the flag, while the format
                            // report before it and the CTLA viewer after it always open once the
                            // RPA chain has completed.
                            if (Moteur.BoolTraitementOk)
                            {
                                this.mniRapportPreliminaireRPA.PerformClick();
                            }

                            this.mniControleActeCTLA.PerformClick();
                        }
                    }



                    // The completion message appears only for a valid run; a failed run has
                    // already shown its own error box.
                    if (Moteur.BoolTraitementOk)
                    {
                        string texte = "Traitement terminé";
                        MessageBox.Show(texte, "PIVOINE - Traitement des données", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                }
                catch (Exception ex)
                {
                    string texte = "Un problème s'est produit lors du traitement. L'erreur est la suivante : ";
                    texte += Environment.NewLine + Environment.NewLine + ex.Message;
                    MessageBox.Show(texte, "PIVOINE - Traitement des données", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    base.Cursor = Cursors.Default;
                }

                // Written only when this point is reached, so an early return from Moteur.Lancer
                // does not trace "fin".
                PivoineManager.trace("fin");
            }
            catch (Exception exc)
            {
                string texte = "Un problème s'est produit lors du traitement. L'erreur est la suivante : ";
                texte += Environment.NewLine + Environment.NewLine + exc.Message;
                MessageBox.Show(texte, "PIVOINE - Traitement des données", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool InitMoteur()
        {
            try
            {
                int trimestre = 0;
                this.MAJ_Params();

                // The trimester comes from the selected month entry; the engine later gets its
                // month as trimester times three. For example, trimester 2 gives month "6".
                Utils.CalcNoTrimestre(out trimestre, cbxMoisTraitement.SelectedIndex);
                // The selected year item is converted with Convert.ToInt32; if nothing is selected
                // the item is null, which converts to 0.
                Utils.SaveParams(trimestre, Convert.ToInt32(cbxAnneeTraitement.SelectedItem));
                // All four paths are saved, empty ones included, so the next start restores
                // exactly what was on screen.
                Utils.SaveParamsRPS(txtFichierRPS.Text);
                Utils.SaveParamsRPA(txtFichierRPA.Text);
                Utils.SaveParamsANOHOSP(txtFichierAnoHosp.Text);
                Utils.SaveParamsHOSPPMSI(txtFichierHospPmsi.Text);
                this.MAJ_InfoTitre();

                // The FINESS comes from the last file read through GetFINESS, not from the text
                // box.
                string finess = Moteur.ChaineNoFiness;
                string annee = Utils.LireANNEE();
                // The saved trimester is read back and multiplied by three, so the engine is
                // always given a month number that ends a quarter.
                string mois = Convert.ToString(Convert.ToInt32(Utils.LireTRIMESTRE()) * 3);

                if (!Moteur.Initialiser(finess, annee, mois))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors raised while saving parameters or initialising the engine are shown here
                // and turned into false, so callers only need to test the result.
                string texte = "Un problème s'est produit lors de l'initialisation du moteur de traitement. L'erreur est la suivante : ";
                texte += Environment.NewLine + Environment.NewLine + ex.Message;
                MessageBox.Show(texte, "PIVOINE - Initialisation du moteur de traitement", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void Traitement()
        {

            try
            {

                #region Traitement RPS
                // The RPS chain runs only when the path names an existing file; an empty box
                // simply skips it and BoolTraitementRPS stays as it was.
                if (File.Exists(txtFichierRPS.Text))
                {
                    Moteur.FichierRPS = txtFichierRPS.Text;
                    Moteur.FichierAnoHosp = txtFichierAnoHosp.Text;
                    PivoineManager.trace("debut traitement rps");

                    TraitementRPS trt = new TraitementRPS();
                    trt.FichierRPS = txtFichierRPS.Text;
                    trt.FichierAnoHosp = txtFichierAnoHosp.Text;
                    trt.FichierHospPmsi = txtFichierHospPmsi.Text;
                    trt.Annee = Convert.ToInt32(cbxAnneeTraitement.SelectedItem);
                    trt.IndexCombo = cbxMoisTraitement.SelectedIndex;

                    // Traitement Préliminaire.
                    PivoineManager.trace("debut traitement preli rps");
                    // The preliminary check runs before the HOSP-PMSI question, so an invalid RPS
                    // file fails before the user is asked anything.
                    trt.Tt_Preli_RPS();

                    // A missing HOSP-PMSI file can be generated on request. Otherwise the text as
                    // typed, even if empty, is passed on to both the engine and the chain.
                    if (!File.Exists(txtFichierHospPmsi.Text))
                    {
                        if (MessageBox.Show(Message.HOSP_PMSI_NON_TROUVE, Message.CONF_OPERATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Création de hosp_pmsi
                            trt.Creer_HOSP_PMSI();
                            // The generated path is written back to the box, and from there it is
                            // saved with the parameters on the next run.
                            txtFichierHospPmsi.Text = trt.FichierHospPmsi;
                        }
                        else
                        {
                            Moteur.FichierHospPmsi = txtFichierHospPmsi.Text;
                            trt.FichierHospPmsi = txtFichierHospPmsi.Text;
                        }
                    }
                    else
                    {
                        Moteur.FichierHospPmsi = txtFichierHospPmsi.Text;
                    }
                    PivoineManager.trace("fin traitement preli rps");

                    // Anonymisation.
                    PivoineManager.trace("debut anonymisation rps");
                    // Anonymisation must come before chaining, which works on the anonymised RPS
                    // data.
                    trt.Anonymiser_RPS();
                    PivoineManager.trace("fin anonymisation rps");

                    // Chainage.
                    PivoineManager.trace("debut chainage rps");
                    trt.Chainer_RPS();
                    PivoineManager.trace("fin chainage rps");

                    // The logs are taken only after chaining succeeds. After a failure the form
                    // keeps the logs from the previous run, or the empty datasets.
                    _CtlsLog = trt.CtlsLog;
                    _anoLog = trt.AnoLog; 

                    PivoineManager.trace("fin traitement rps");
                    // Set last, so a failure at any earlier step leaves the flag as it was and the
                    // post-processing reports are not opened for this chain.
                    Moteur.BoolTraitementRPS = true;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // A failed RPS chain marks the whole run as invalid, but the RPA block below still
                // runs because it has its own try.
                Moteur.BoolTraitementOk = false;
                MessageBox.Show(Message.PROB_TRAITEMENT + Environment.NewLine + ex.Message, Message.INFO, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            #region Traitement RPA
            try
            {
                // As with RPS, the RPA chain runs only for an existing file; the two chains do not
                // depend on each other.
                if (File.Exists(txtFichierRPA.Text))
                {
                    Moteur.FichierRPA = txtFichierRPA.Text;
                    PivoineManager.trace("debut traitement rpa");

                    TraitementRPA trt = new TraitementRPA();
                    // The RPA chain takes its working folder directly from Rep.Travail.
                    trt.RepTrav = Rep.Travail;
                    trt.FichierRPA = txtFichierRPA.Text;
                    trt.Annee = Convert.ToInt32(cbxAnneeTraitement.SelectedItem);
                    // The RPA chain receives the raw combo index, the same value the RPS chain
                    // uses, and works out the period from it itself.
                    trt.IndexComboTrimestre = cbxMoisTraitement.SelectedIndex;

                    // Traitement Préliminaire.
                    PivoineManager.trace("debut traitement préliminaire rpa");
                    trt.Tt_Preli_RPA();
                    PivoineManager.trace("fin traitement préliminaire rpa");

                    // Anonymisation.
                    PivoineManager.trace("debut anonymisation rpa");
                    trt.Anonymiser_RPA();
                    PivoineManager.trace("fin anonymisation rpa");

                    // Only the CTLA log comes from this chain; it is kept for the CTLA viewer.
                    _CtlaLog = trt.CtlaLog;

                    PivoineManager.trace("fin traitement rpa");
                    Moteur.BoolTraitementRPA = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Message.PROB_TRAITEMENT + Environment.NewLine + ex.Message, Message.INFO, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failure here also makes BoolTraitementOk false, which blocks Lancer and the
                // completion message in btnTraiter_Click.
                Moteur.BoolTraitementOk = false;
            }

            #endregion

        }

        private void aProposToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                APropos dlgAPropos = new APropos();
                // Both signatures are computed or read when the dialog opens; the Pivoine
                // signature is the one computed in InitAppli.
                dlgAPropos.SignatureEPop = Quatevia.ePOP3.Basket.CalculateEpopSigning();
                dlgAPropos.SignaturePivoine = Moteur.ChaineSignatureVersion;
                dlgAPropos.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExporter_Click(object sender, EventArgs e)
        {
            try
            {
                // && binds tighter than ||, so export is allowed after a valid run, or with no run
                // this session when at least one of the RPS or RAA paths is filled. For example,
                // an empty RPS box, a filled RAA box and a null root name passes.
                if (Moteur.BoolTraitementOk || Moteur.ChaineRacineNomTraitement == null && (txtFichierRPS.Text.Trim() != string.Empty || txtFichierRPA.Text.Trim() != string.Empty))
                {
                    // confirmer exportation anciennes données
                    if (null == Moteur.ChaineRacineNomTraitement)
                    {
                        // With no run this session, the user confirms that the previous run's data
                        // will be sent, and InitMoteur then rebuilds the engine state from the
                        // inputs on screen.
                        if (MessageBox.Show("Vous allez transmettre les données du traitement précédent", "PIVOINE - Export", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
                            == DialogResult.Cancel)
                        {
                            return;
                        }
                        if (!this.InitMoteur())
                        {
                            return;
                        }
                    }

                    fbdExport.Description = "Enregistrement du fichier d'export, indiquez le dossier où sauvegarder l'archive";
                    // Any result other than Cancel continues, and the selected path is then
                    // checked.
                    if (this.fbdExport.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // on teste que le chemin n'est pas le même que le repertoire d'installation
                        if (this.fbdExport.SelectedPath.StartsWith(Application.StartupPath))
                        {
                            string message = "Chemin incorrect, vous ne pouvez pas enregistrer des fichiers dans le répertoire d'installation";
                            MessageBox.Show(message, "PIVOINE - Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // A false result shows nothing here; any message is left to
                        // GenererFichierExport.
                        if (Moteur.GenererFichierExport(this.fbdExport.SelectedPath, Moteur.ChaineRacineNomTraitement))
                        {
                            MessageBox.Show("L'export a réussi et le fichier ANO-RAPSS se trouve dans " + this.fbdExport.SelectedPath, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Exportation annulée", "PIVOINE - Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Vous ne pouvez pas faire d'export, il n'a pas été fait de traitement valide", "PIVOINE - Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Export errors are shown as a warning rather than an error, and the form stays
                // usable.
                MessageBox.Show("Une erreur s'est produite lors de l'export : " + Environment.NewLine + ex.Message, "PIVOINE - Problème lors de l'export", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }

        private void btnFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        #region Visualiser

        #region Chainage des séjours

        private void mniRapportChainageSejour_Click(object sender, EventArgs e)
        {
            // Every report item passes an appSettings key whose value is a file name relative to
            // the log folder; VisuLog handles the missing-file case.
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_CHAINAGE_SEJOUR"]);
        }

        private void mniErreurAnoHospChainageSejour_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["ERREUR_ANO_HOSP_CHAINAGE_SEJOUR"]);
        }

        private void mniErreurHospPmsiChainageSejour_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["ERREUR_HOSP_PMSI_CHAINAGE_SEJOUR"]);
        }
        #endregion

        #region Controles preliminaire des RPS

        private void mniRapportPreliminaireRPS_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_PRELIMINAIRE_RPS"]);
        }

        private void mniListeErreurEnregistrementPreliminaireRPS_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_LISTE_ERREUR_ENREGIST_PRE_RPS"]);
        }

        #endregion

        #region Contrôle de format des RPS

        private void mniRapportFormatRPS_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_FORMAT_RPS"]);
        }

        private void mniEnregistrementErreurFormatRPS_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["ENREGISTREMENT_ERREUR_FORMAT_RPS"]);
        }
        #endregion



        private void mniControleSequenceCTLS_Click(object sender, EventArgs e)
        {
            try
            {
                // The CTLS viewer is bound to the in-memory dataset and shows its table named
                // "ERREUR". It opens without a modal wait, so several viewers can be open at once.
                frmReportView showReport = new frmReportView();
                showReport.ModuleRapport = frmReportView.Module.Ctls;
                showReport.RepertoireTravail = Rep.Travail;
                showReport.TitreReport = Message.RAPPORT_CTLS;
                // The dataset object is handed over directly; the next Traitement assigns a new
                // object to the field, so a viewer that is already open is not switched to the new
                // log.
                showReport.DataSetXml = _CtlsLog;
                showReport.NomDataTable = "ERREUR";
                showReport.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK);
            }
        }

        #region Contrôle préliminaire des RPA

        private void mniRapportPreliminaireRPA_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_PRELIMINAIRE_RPA"]);
        }

        private void mniListeEnregistrementErreurPreliminaireRPA_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["LISTE_ERREUR_ENREGIST_PRE_RPA"]);
        }

        #endregion

        #region Contrôle de format des RPA

        private void mniRapportFormatRPA_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["RAPPORT_FORMAT_RPA"]);
        }

        private void mniListeEnregistrementErreurFormatRPA_Click(object sender, EventArgs e)
        {
            VisuLog(ConfigurationSettings.AppSettings["ENREGISTREMENT_ERREUR_FORMAT_RPA"]);
        }
        #endregion

        /// <summary>
        /// Same pattern as the CTLS viewer, using the CTLA module, title and log.
        /// </summary>
        private void mniControleActeCTLA_Click(object sender, EventArgs e)
        {
            try
            {
                frmReportView showReport = new frmReportView();
                showReport.ModuleRapport = frmReportView.Module.Ctla;
                showReport.RepertoireTravail = Rep.Travail;
                showReport.TitreReport = Message.RAPPORT_CTLA;
                showReport.DataSetXml = _CtlaLog;
                showReport.NomDataTable = "ERREUR";
                showReport.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK);
            }
        }

        #endregion

        #region Paramétrage

        private void mniParamRep_Click(object sender, EventArgs e)
        {
            // Non-modal: the options window gets the current working folder as its previous value
            // and the main form stays usable while it is open.
            frmOptions dlgOptions = new frmOptions();
            dlgOptions.RepAncien = Rep.Travail;
            dlgOptions.Show();
        }

        private void mniExportParam_Click(object sender, EventArgs e)
        {
            if (fbdExport.ShowDialog() == DialogResult.OK)
            {
                // The archive always goes to export.zip in the chosen folder, and the full path is
                // inserted into the success message.
                if (ParamRepertoire.ExporterParametre("PIVOINE", fbdExport.SelectedPath + "\\export.zip"))
                    MessageBox.Show(string.Format(Message.EXPORT_PARAM_OK, fbdExport.SelectedPath + "\\export.zip"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(Message.EXPORT_PARAM_KO, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void mniImportParam_Click(object sender, EventArgs e)
        {
            if (ofdFichier.ShowDialog() == DialogResult.OK)
            {
                
                // The chosen archive is unpacked into a fixed subfolder of the local (non-roaming)
                // application data folder.
                if (ParamRepertoire.ImporterParametre(ofdFichier.FileName, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\ATIH\"))
                    MessageBox.Show(Message.IMPORT_PARAM_OK, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(Message.IMPORT_PARAM_KO, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion

        private void manuelDutilisationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                // The manual is looked up in a doc subfolder of the executable's folder, set at
                // the start of InitAppli.
                if (File.Exists(Path.Combine(Rep.Demarrage, "doc", "pivoine.pdf")))
                {
                    OuvrirDocument(Path.Combine(Rep.Demarrage, "doc", "pivoine.pdf"));
                }
                else
                {
                    MessageBox.Show("La documentation n'est pas présente, votre installation doit être incomplète.", "PIVOINE - Manuel d'utilisation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                // Any exception from opening the document, such as no application being associated
                // with PDF files, leads to this message.
                MessageBox.Show("Vous n'avez pas l'application pour visualiser le manuel d'utilisation." + Environment.NewLine + "Veuillez installer l'application Acrobat Reader", "PIVOINE - Manuel d'utilisation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void mniFichierAno_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset after the try, which the catch always reaches, so an error
            // does not leave it set.
            this.Cursor = Cursors.WaitCursor;

            try
            {

                frmReportView showReport = new frmReportView();
                showReport.ModuleRapport = frmReportView.Module.Ano;
                showReport.RepertoireTravail = Rep.Travail;
                showReport.TitreReport = Message.CONTROL_FICHIER_ANO;
                // Shows the ANO control log kept from the last RPS chain, or an empty dataset if
                // no chain has run.
                showReport.DataSetXml = _anoLog;
                showReport.NomDataTable = "ERREUR";
                showReport.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK);
            }

            this.Cursor = Cursors.Default;

        }

        #endregion

        #region Méthodes

        private void VisuLog(string fic)
        {
            // Rep.Log and the file name are joined without a separator, so one of them must supply
            // it.
            if (File.Exists(Rep.Log + fic))
            {
                OuvrirDocument(Rep.Log + fic);
            }
            else
            {
                // A missing file is expected when the chain that writes it did not run, so this is
                // shown as information, not an error.
                MessageBox.Show(Message.RAPPORT_NON_GENERER, Message.INFO, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>Ouvre un document dans l'application associée (sous Unix : par xdg-open)</summary>
        private static void OuvrirDocument(string fichier)
        {
            // On Unix the path is quoted and passed to xdg-open so names with spaces stay one
            // argument; elsewhere the file itself is started and opened by its associated
            // application.
            System.Diagnostics.Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", "\"" + fichier + "\"") : new ProcessStartInfo(fichier));
        }

        private void RenseigneComboAnnee()
        {
            try
            {
                // The years come from the "ComboAnnee" group of the embedded Parametre resource,
                // added in the order the group returns them.
                UtileConfig uc = new UtileConfig(Resources.Parametre);
                string[] tabListe = uc.GetGroupeValeur("ComboAnnee");

                foreach (string pString in tabListe)
                {
                    cbxAnneeTraitement.Items.Add(pString);
                }
            }
            catch (Exception exc)
            {
                // The method name is attached to the wrapped exception so that InitAppli's error
                // box shows where filling failed.
                throw new PivoineException(exc.Message, exc, "RenseigneComboAnnee");
            }
        }

        private void RenseigneComboMois()
        {
            try
            {
                // Same source as the years, using the "ComboMois" group; InitParams depends on the
                // position of each entry.
                UtileConfig uc = new UtileConfig(Resources.Parametre);
                string[] tabListe = uc.GetGroupeValeur("ComboMois");

                foreach (string pString in tabListe)
                {
                    cbxMoisTraitement.Items.Add(pString);
                }
            }
            catch (Exception exc)
            {
                throw new PivoineException(exc.Message, exc, "RenseigneComboMois");
            }
        }

        private void InitParams()
        {
            try
            {
                //Combobox trimestre
                string slec = Utils.LireTRIMESTRE();
                // No saved trimester leaves the month combo without a selection.
                if (string.IsNullOrEmpty(slec))
                {
                    cbxMoisTraitement.SelectedIndex = -1;
                }
                else
                {
                    // A saved "0" selects the fifth entry (index 4); any other value n selects
                    // index n − 1. For example, "3" selects index 2.
                    if (slec == "0")
                    {
                        cbxMoisTraitement.SelectedIndex = 4;
                    }
                    else
                    {
                        cbxMoisTraitement.SelectedIndex = Convert.ToInt32(slec) - 1;
                    }
                }

                //Combobox année
                slec = Utils.LireANNEE();
                Int32 i;
                if (string.IsNullOrEmpty(slec))
                {
                    cbxAnneeTraitement.SelectedIndex = -1;
                }
                else
                {
                    // Finds the saved year by exact string comparison with each combo entry.
                    for (i = 0; i < cbxAnneeTraitement.Items.Count; i++)
                    {
                        if (string.Compare(slec, cbxAnneeTraitement.Items[i].ToString()) == 0)
                        {
                            break;
                        }
                    }

                    if (i < cbxAnneeTraitement.Items.Count)
                    {
                        cbxAnneeTraitement.SelectedIndex = i;
                    }
                    else
                    {
                        // A saved year that is no longer in the list falls back to the first
                        // entry.
                        cbxAnneeTraitement.SelectedIndex = 0;
                    }
                }

                txtFichierRPA.Text = Utils.LireRPA();
                if (txtFichierRPA.Text.Trim() != string.Empty)
                {
                    // Each restored file is read again for its FINESS; if it moved or became
                    // unreadable, ReprendreFichier clears the box.
                    this.ReprendreFichier(txtFichierRPA);
                }

                txtFichierRPS.Text = Utils.LireRPS();
                if (txtFichierRPS.Text.Trim() != string.Empty)
                {
                    // RPS is read after RPA, so when both are set the RPS file's FINESS is the one
                    // that ends up in Moteur.
                    this.ReprendreFichier(txtFichierRPS);
                }

                txtFichierHospPmsi.Text = Utils.LireHOSPPMSI();
                // HOSP-PMSI and ANO-HOSP paths are restored as they are, without any check.
                txtFichierAnoHosp.Text = Utils.LireANOHOSP();
                this.MAJ_InfoTitre();

                //Sauvegarde des infos dans les paramètres
                Utils.SaveParams(cbxMoisTraitement.SelectedIndex + 1, Convert.ToInt32(cbxAnneeTraitement.SelectedItem));
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "InitParam");
            }


        }

        private void MAJ_InfoTitre()
        {
            // Without a FINESS the title shows only the product name and version; with one, it is
            // appended in brackets and copied into txtFINESS. The box keeps its old value in the
            // first case.
            if (null == Moteur.ChaineNoFiness || Moteur.ChaineNoFiness.Trim() == "")
            {
                this.Text = Application.ProductName + " " + Application.ProductVersion;
            }
            else
            {
                this.Text = Application.ProductName + " " + Application.ProductVersion + "  [" + Moteur.ChaineNoFiness + "]";
                txtFINESS.Text = Moteur.ChaineNoFiness;
            }
        }

        /// <summary>
        /// FINESS du fichier du dernier traitement ; s'il a été déplacé ou est illisible, on le fait choisir à nouveau
        /// </summary>
        private void ReprendreFichier(TextBox txtFichier)
        {
            try
            {
                // Called from InitParams for each restored file, so a failure for one file does
                // not stop initialisation.
                this.GetFINESS(txtFichier.Text);
            }
            catch (Exception exc)
            {
                txtFichier.Clear();
                // The box is cleared before the message so that the path is not saved again by the
                // next run.
                MessageBox.Show(exc.Message, Message.ERREUR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void GetFINESS(string fic)
        {
            // initialisation du flux en lecture
            StreamReader sr = null;
            string chaine = string.Empty;

            try
            {
                // L'encodage indique à cette application qu'il s'agit d'un fichier ANSI
                sr = new StreamReader(fic, System.Text.Encoding.Default);
                // lecture de la premiere ligne
                chaine = sr.ReadLine();

                // recuperation du finess geographique et finess juridique
                Moteur.ChaineNoFiness = chaine.Substring(0, 9);
                // Characters 0–8 hold the legal FINESS and 9–17 the geographic one. Both are
                // stored before the format check, so a rejected value stays in Moteur.
                Moteur.ChaineNoFinessGeo = chaine.Substring(9, 9);

                // teste de validité du fichier fichier
                if (!Regex.IsMatch(Moteur.ChaineNoFiness, @"^(\d{2}|[2][AB])\d{7}$"))
                {
                    // A valid FINESS is two digits or "2A"/"2B", followed by seven digits. For
                    // example, "2A1234567" and "751234567" pass, while "7512345A7" fails.
                    throw new Exception(string.Format(Message.FORMAT_FINESS_INCORRECT, Moteur.ChaineNoFiness) + Environment.NewLine + fic);
                }

                // affichage
                this.MAJ_InfoTitre();
            }
            catch (Exception e)
            {
                // Every failure, format or read, becomes a PivoineException so the browse and
                // restore handlers can clear the box and show one message.
                throw new PivoineException(e.Message, e, Message.DETERMINATION_FINESS_IMP);
            }
            finally
            {
                if (sr != null)
                {
                    // Closed in finally so the file is released even when the format check throws.
                    sr.Close();
                }
            }

        }

        private void Clean_Dossier(string sDir)
        {
            DirectoryInfo dir = new DirectoryInfo(sDir);
            // Only files directly in the folder are listed; subfolders and their contents are left
            // in place. The listing is outside the try, so a missing folder raises its own
            // exception, not a PivoineException.
            FileInfo[] fichiers = dir.GetFiles();
            try
            {
                for (Int32 cptFichier = 0; cptFichier < fichiers.Length; cptFichier++)
                {
                    fichiers[cptFichier].Delete();
                }
            }
            catch (Exception exc)
            {
                throw new PivoineException(exc.Message, exc, "Clean Dossier");
            }
        }

        private void MAJ_Params()
        {
            try
            {
                // On chercher l'indice du mois correspond au trimestre.
                int trimestre= 0;
                // Saves the trimester and year without the file paths and refreshes the title;
                // InitMoteur calls this first.
                Utils.CalcNoTrimestre(out trimestre, cbxMoisTraitement.SelectedIndex);
                Utils.SaveParams(trimestre, Convert.ToInt32(cbxAnneeTraitement.SelectedItem));

                this.MAJ_InfoTitre();
            }
            catch (Exception ex)
            {
                throw new PivoineException(ex.Message, ex, "Maj Params");
            }
        }

        #endregion
        #endregion
    }
}
