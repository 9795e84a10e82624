namespace Quatevia.PIVOINE.SERVICE {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez le fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Requete {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Requete() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quatevia.PIVOINE.SERVICE.Requete", typeof(Requete).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DROP INDEX IDX_HOSP_PMSI_IDADMIN .
        /// </summary>
        internal static string CREATE_INDEX_HOSPPMSI_IDADMIN {
            get {
                return ResourceManager.GetString("CREATE_INDEX_HOSPPMSI_IDADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_HOSP_PMSI_NOSEJ ON HOSP_PMSI(TRIM_NOSEJ) .
        /// </summary>
        internal static string CREATE_INDEX_HOSPPMSI_NOSEJ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_HOSPPMSI_NOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_DATDEBSEQ ON RPS (DATDEBSEQ) .
        /// </summary>
        internal static string CREATE_INDEX_IDX_RPS_DATDEBSEQ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_IDX_RPS_DATDEBSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_DATENTSEJ ON RPS (DATENTSEJ) .
        /// </summary>
        internal static string CREATE_INDEX_IDX_RPS_DATENTSEJ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_IDX_RPS_DATENTSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_DATFINSEQ ON RPS (DATFINSEQ) .
        /// </summary>
        internal static string CREATE_INDEX_IDX_RPS_DATFINSEQ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_IDX_RPS_DATFINSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_DATNAISS ON RPS (DATNAISS) .
        /// </summary>
        internal static string CREATE_INDEX_IDX_RPS_DATNAISS {
            get {
                return ResourceManager.GetString("CREATE_INDEX_IDX_RPS_DATNAISS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_IPP ON RPS (IPP) .
        /// </summary>
        internal static string CREATE_INDEX_IDX_RPS_IPP {
            get {
                return ResourceManager.GetString("CREATE_INDEX_IDX_RPS_IPP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX RPA_NOBS ON RPA (NOBS) .
        /// </summary>
        internal static string CREATE_INDEX_RPANOBS {
            get {
                return ResourceManager.GetString("CREATE_INDEX_RPANOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX RPS_NOBS ON RPS (NOBS) .
        /// </summary>
        internal static string CREATE_INDEX_RPSNOBS {
            get {
                return ResourceManager.GetString("CREATE_INDEX_RPSNOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_RPS_NOSEJ ON RPS(NOSEJ) .
        /// </summary>
        internal static string CREATE_INDEX_RPSNOSEJ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_RPSNOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX TABCOR_NOBS ON TABCOR (NOBS).
        /// </summary>
        internal static string CREATE_INDEX_TABCORNOBS {
            get {
                return ResourceManager.GetString("CREATE_INDEX_TABCORNOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX TABCOR_NOSEJ ON TABCOR(NOSEJ).
        /// </summary>
        internal static string CREATE_INDEX_TABCORNOSEJ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_TABCORNOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX TABCOR_NOSEJNOSEQ ON TABCOR(NOSEJ, NOSEQ).
        /// </summary>
        internal static string CREATE_INDEX_TABCORNOSEJNOSEQ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_TABCORNOSEJNOSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX TABCOR_NOSEQ ON TABCOR(NOSEQ).
        /// </summary>
        internal static string CREATE_INDEX_TABCORNOSEQ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_TABCORNOSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX VAR_NOBS ON VAR (NOBS) .
        /// </summary>
        internal static string CREATE_INDEX_VARNOBS {
            get {
                return ResourceManager.GetString("CREATE_INDEX_VARNOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX VAR_NOSEQ ON VAR (NOSEQ) .
        /// </summary>
        internal static string CREATE_INDEX_VARNOSEQ {
            get {
                return ResourceManager.GetString("CREATE_INDEX_VARNOSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE ERR_100 ( NOM_CHAMP varchar(50) NULL, TYPE_ERREUR varchar(20) NOT NULL, NOBS varchar(16) NULL, NOSEQ varchar(7) NULL, VALEUR_ERRONEE varchar(50) NULL) .
        /// </summary>
        internal static string CREATE_TABLE_ERR_100 {
            get {
                return ResourceManager.GetString("CREATE_TABLE_ERR_100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [TABCOR] ([NOBS] [nchar] (16) NOT NULL, [NOSEJ] [nchar] (6) NULL, [NOSEQ] [nchar] (7) NULL, [NODEV] [nchar] (3) NULL) .
        /// </summary>
        internal static string CREATE_TABLE_TABCOR {
            get {
                return ResourceManager.GetString("CREATE_TABLE_TABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX PMSI_NOSEJ ON ANO_PMSI(NOSEJ).
        /// </summary>
        internal static string CREATION_INDEX_ANO_PMSI_NOSEJ {
            get {
                return ResourceManager.GetString("CREATION_INDEX_ANO_PMSI_NOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_ANOFIN_NOBS ON ANOFIN(NOBS).
        /// </summary>
        internal static string CREATION_INDEX_ANOFIN {
            get {
                return ResourceManager.GetString("CREATION_INDEX_ANOFIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_ANOHOSP_IDADMIN ON ANOHOSP(IDADMIN).
        /// </summary>
        internal static string CREATION_INDEX_ANOHOSP {
            get {
                return ResourceManager.GetString("CREATION_INDEX_ANOHOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX ERR_NOBS ON ERR(NOBS).
        /// </summary>
        internal static string CREATION_INDEX_ERR_NOBS {
            get {
                return ResourceManager.GetString("CREATION_INDEX_ERR_NOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX ERRCOD_IDX ON LSTERR(ERRCOD).
        /// </summary>
        internal static string CREATION_INDEX_ERRCOD {
            get {
                return ResourceManager.GetString("CREATION_INDEX_ERRCOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX IDX_INFOSEJV2_NOBS ON INFOSEJV2(NOBS).
        /// </summary>
        internal static string CREATION_INDEX_INFOSEJ {
            get {
                return ResourceManager.GetString("CREATION_INDEX_INFOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX HOSP_PMSI_NOSEJ ON HOSP_PMSI(NOSEJ).
        /// </summary>
        internal static string CREATION_INDEX_NOSEJ {
            get {
                return ResourceManager.GetString("CREATION_INDEX_NOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE INDEX TMPTABCOR_NOBS ON TMPTABCOR(NOBS).
        /// </summary>
        internal static string CREATION_INDEX_TMPTABCOR {
            get {
                return ResourceManager.GetString("CREATION_INDEX_TMPTABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE ANOFIN (
        ///	DATAFF int NOT NULL ,
        ///	NOBS nchar (16) NOT NULL , 
        ///	NOSEJ nchar (13) NULL ,
        ///	NOSEQ nchar (7) NULL 
        ///	)
        ///	.
        /// </summary>
        internal static string CREATION_TABLE_ANO_FINAL {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ANO_FINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [ANOHOSP] (
        ///	    [IDADMIN] [bigint] NOT NULL ,
        ///	    [NOSEJ] [char] (6)  NULL 
        ///	) ON [PRIMARY] .
        /// </summary>
        internal static string CREATION_TABLE_ANO_HOSP {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ANO_HOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [ANOHOSP_TMP] (
        ///	    [IDADMIN] [bigint] NOT NULL ,
        ///	    [NOSEJ] [char] (13)  NULL 
        ///	) ON [PRIMARY] .
        /// </summary>
        internal static string CREATION_TABLE_ANO_HOSP_TMP {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ANO_HOSP_TMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [ANO_PMSI] (
        ///	[NOSEJ] [char] (13)  NOT NULL ,
        ///	[ANO_NOSEJ] [char] (13)  NOT NULL 
        ///	) ON [PRIMARY] .
        /// </summary>
        internal static string CREATION_TABLE_ANOPMSI {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ANOPMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE ERR (
        ///	RPS sysname NULL,
        ///	NOBS nchar (16) NOT NULL , 
        ///	rDATDEB nchar (8) NOT NULL,
        ///	ERRCOD varchar (30) NOT NULL ,
        ///	TYPERR nchar (7) NOT NULL ,
        ///	ERRCHP varchar (50) NOT NULL 
        ///	) ON [PRIMARY]
        ///	.
        /// </summary>
        internal static string CREATION_TABLE_ERR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE ERR_101 ( NOSEJ varchar(6) NULL, IPP varchar(20) NULL) .
        /// </summary>
        internal static string CREATION_TABLE_ERR101 {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ERR101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE HOSP_PMSI (
        ///	DATAFF int NOT NULL ,
        ///	NOSEJ nchar (13) NOT NULL , 
        ///	NOSEJ_ORI nchar (20) NULL 
        ///	)
        ///	.
        /// </summary>
        internal static string CREATION_TABLE_HOSP_PMSI {
            get {
                return ResourceManager.GetString("CREATION_TABLE_HOSP_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE INFOSEJV2 (
        ///	NOSEJ nchar (13) NOT NULL , 
        ///	DATENT int NULL ,
        ///	rSEXE nchar (1) NULL ,
        ///	NAIAN int NULL ,
        ///	CPLOG nchar (5) NULL,
        ///	DATENTHOSP int NULL ,
        ///	DATSORTHOSP int NULL ,
        ///	NOSEQDEB nchar (7) NULL 
        ///	)
        ///	.
        /// </summary>
        internal static string CREATION_TABLE_INFOSEJ {
            get {
                return ResourceManager.GetString("CREATION_TABLE_INFOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE LSTERR (
        ///	ERRCOD varchar (30) NULL ,
        ///	LIBELLE nchar (255) NULL ,
        ///	CODBIL nchar (1) NULL ,
        ///	CODAN nchar (1) NULL ,
        ///	CODST nchar (1) NULL ,
        ///	CODHSST nchar (1) NULL ,
        ///	CODMCO nchar (1) NULL ,
        ///	CODDG nchar (1) NULL ,
        ///	CODSLS nchar (1) NULL ,
        ///	CODMAC nchar (1) NULL ,
        ///	CODARH nchar (1) NULL ,
        ///	CODHAD nchar (1) NULL ,
        ///	CODSMT nchar (1) NULL ,
        ///	CODRSA nchar (1) NULL ,
        ///	CODRPS nchar (1) NULL ,
        ///	CODSEG nchar (1) NULL ,
        ///	CODSOI nchar (1) NULL ,
        ///	CODSMT2 nchar (1) NULL ,
        ///	CODRUM nchar (1) NULL ,
        ///	CODSMT3 nchar (1) NULL ,
        ///	CODRPA nchar (1) NULL ,
        ///	CODODM nchar (1) NULL,
        ///	CODRSS nchar (1) NULL 
        ///	) ON [PRIMARY]
        ///	.
        /// </summary>
        internal static string CREATION_TABLE_LSTERR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_LSTERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE RPA(  FINESS_EJ varchar(30) NOT NULL , FINESS_GEO varchar(30) NOT NULL , TRIMESTRE varchar(1) NOT NULL, ANNEE varchar(4) NOT NULL, EXERCICE nchar(1) NOT NULL, SECTEUR nchar(1) NOT NULL, ANM nchar(8) NOT NULL , NBS nchar(7) NOT NULL , NTYP nchar(2) NOT NULL , NDOS nchar(2) NOT NULL, NPRIO nchar(1) NOT NULL, NU_PRDPSY nchar(9) NOT NULL , R3EM nchar(35) NOT NULL , DATACT nchar(8) NOT NULL, TYPACTPSY nchar(2) NOT NULL, R3A nchar(8) NOT NULL, R3D nchar(8) NOT NULL, UNITSOINS nchar(6) NOT NULL, TYPUNISOIN nchar(2) NOT NULL, NIPHASE nchar(1) NOT NULL, UNTHEMPS nchar(2) NOT NULL, UNDUR nchar(1) NOT NULL, UNINUM nchar(2) NOT NULL, ELEXTCAR nchar(2) NOT NULL, PRODASS nchar(5) NOT NULL, FINACT nchar(4) NOT NULL, QUALIFICATION nchar(1) NOT NULL, NOBS  varc [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string CREATION_TABLE_RPA {
            get {
                return ResourceManager.GetString("CREATION_TABLE_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE RPS(  sDATDEB nchar(8) NOT NULL , CDDC nchar(2) NOT NULL , NUMRUM nchar(1) NOT NULL , MODECOD nchar(1) NOT NULL , FOR_10 nchar(3) NOT NULL , QLM nchar(1) NOT NULL , INDIGENT nchar(1) NOT NULL , ANM nchar(10) NOT NULL , TRIMESTRE nchar (1) NOT NULL, ANNEE nchar (4) NOT NULL, EXERCICE nchar(1) NOT NULL, SECTEUR nchar(1) NOT NULL, NBS nchar(7) NOT NULL , NTYP nchar(2) NOT NULL , NDOS nchar(2) NOT NULL , NOSEJ  [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string CREATION_TABLE_RPS {
            get {
                return ResourceManager.GetString("CREATION_TABLE_RPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [TMPTABCOR] ([NOBS] [char] (13) NOT NULL ,[NOSEJ] [varchar] (6) NULL ,[NOSEQ] [char] (7) NULL ,[NODEV] [char] (3) NULL  ) ON [PRIMARY] .
        /// </summary>
        internal static string CREATION_TABLE_TMPTABCOR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_TMPTABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE VAR(  NOBS nchar(16) NOT NULL , DP nchar (3) NOT NULL , RAA nchar (4) NOT NULL , CCAM nchar (7) NOT NULL , A1 nchar(1) NOT NULL , A2 nchar(1) NOT NULL , wTYPE sysname NULL , FINESS_EJ varchar(30) NULL , NOSEJ nchar(13)  , NOSEQ nchar(7)  ) .
        /// </summary>
        internal static string CREATION_TABLE_VAR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE VARERR( RPS sysname NULL, NOBS nchar (16) NOT NULL , rDATDEB nchar (15) NOT NULL,  DP nchar (3) NOT NULL , RAA nchar (4) NOT NULL , CCAM nchar (7) NOT NULL , A1 nchar(1) NOT NULL , A2 nchar(1) NOT NULL  ) ON [PRIMARY] .
        /// </summary>
        internal static string CREATION_TABLE_VARERR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_VARERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM ANO_HOSP .
        /// </summary>
        internal static string DELETE_ALL_ANO_HOSP {
            get {
                return ResourceManager.GetString("DELETE_ALL_ANO_HOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM ANO_HOSP WHERE NOSEJ != TRIM_NOSEJ .
        /// </summary>
        internal static string DELETE_ANO_HOSP {
            get {
                return ResourceManager.GetString("DELETE_ANO_HOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM ANOHOSP WHERE IDADMIN NOT IN (SELECT IDADMIN FROM HOSP_PMSI) .
        /// </summary>
        internal static string DELETE_ANOHOSP_IDADMIN {
            get {
                return ResourceManager.GetString("DELETE_ANOHOSP_IDADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE ERR WHERE RPS IS NULL .
        /// </summary>
        internal static string DELETE_ERR_WHERE_RPS_ISNULL {
            get {
                return ResourceManager.GetString("DELETE_ERR_WHERE_RPS_ISNULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM HOSP_PMSI WHERE NOSEJ  = &apos;&apos; .
        /// </summary>
        internal static string DELETE_HOSP_PMSI_NOSEJ {
            get {
                return ResourceManager.GetString("DELETE_HOSP_PMSI_NOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE HOSP_PMSI WHERE {0} .
        /// </summary>
        internal static string DELETE_HOSP_PMSI_PAR_NOSEJ {
            get {
                return ResourceManager.GetString("DELETE_HOSP_PMSI_PAR_NOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM INFOSEJv2 .
        /// </summary>
        internal static string DELETE_INFOSEJ {
            get {
                return ResourceManager.GetString("DELETE_INFOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE VAR WHERE NOBS IS NULL .
        /// </summary>
        internal static string DELETE_VAR_NOBSISNULL {
            get {
                return ResourceManager.GetString("DELETE_VAR_NOBSISNULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE VAR WHERE RPS IS NULL .
        /// </summary>
        internal static string DELETE_VARERR_WHERE_RPS_ISNULL {
            get {
                return ResourceManager.GetString("DELETE_VARERR_WHERE_RPS_ISNULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ERR] .
        /// </summary>
        internal static string DROP_ERR {
            get {
                return ResourceManager.GetString("DROP_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ERR_101] .
        /// </summary>
        internal static string DROP_ERR_101 {
            get {
                return ResourceManager.GetString("DROP_ERR_101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [INFOSEJV2] .
        /// </summary>
        internal static string DROP_INFOSEJ {
            get {
                return ResourceManager.GetString("DROP_INFOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [LSTERR] .
        /// </summary>
        internal static string DROP_LSTERR {
            get {
                return ResourceManager.GetString("DROP_LSTERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [RPA] .
        /// </summary>
        internal static string DROP_RPA {
            get {
                return ResourceManager.GetString("DROP_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [RPS] .
        /// </summary>
        internal static string DROP_RPS {
            get {
                return ResourceManager.GetString("DROP_RPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ANOFIN] .
        /// </summary>
        internal static string DROP_TABLE_ANO_FINAL {
            get {
                return ResourceManager.GetString("DROP_TABLE_ANO_FINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ANOHOSP] .
        /// </summary>
        internal static string DROP_TABLE_ANO_HOSP {
            get {
                return ResourceManager.GetString("DROP_TABLE_ANO_HOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ANOHOSP_TMP] .
        /// </summary>
        internal static string DROP_TABLE_ANO_HOSP_TMP {
            get {
                return ResourceManager.GetString("DROP_TABLE_ANO_HOSP_TMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [ANO_PMSI] .
        /// </summary>
        internal static string DROP_TABLE_ANO_PMSI {
            get {
                return ResourceManager.GetString("DROP_TABLE_ANO_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [HOSP_PMSI] .
        /// </summary>
        internal static string DROP_TABLE_HOSP_PMSI {
            get {
                return ResourceManager.GetString("DROP_TABLE_HOSP_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [TABCOR] .
        /// </summary>
        internal static string DROP_TABLE_TABCOR {
            get {
                return ResourceManager.GetString("DROP_TABLE_TABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [TMPTABCOR] .
        /// </summary>
        internal static string DROP_TABLE_TMPTABCOR {
            get {
                return ResourceManager.GetString("DROP_TABLE_TMPTABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [var] .
        /// </summary>
        internal static string DROP_VAR {
            get {
                return ResourceManager.GetString("DROP_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à drop table [varerr] .
        /// </summary>
        internal static string DROP_VARERR {
            get {
                return ResourceManager.GetString("DROP_VARERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à    INSERT INTO [ANOFIN]
        ///	SELECT DATFIN, NOBS, NOSEJ, NOSEQ FROM {0} .
        /// </summary>
        internal static string INSERT_ANO_FINAL {
            get {
                return ResourceManager.GetString("INSERT_ANO_FINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à    INSERT INTO [ANOFIN]
        ///	SELECT DATFIN, NOBS, NOSEJ, NOSEQ FROM TMPTABCOR WHERE TMPTABCOR.NOBS IN
        ///	(SELECT DISTINCT RPS.NOBS FROM RPS INNER JOIN ERR ON RPS.NOBS = ERR.NOBS WHERE ERR.TYPERR in (0, 1))
        ///	UNION
        ///	SELECT DATFIN, NOBS, NOSEJ, NOSEQ FROM TMPTABCOR WHERE TMPTABCOR.NOBS NOT IN (SELECT RPS.NOBS FROM RPS INNER JOIN ERR ON RPS.NOBS = ERR.NOBS)
        ///	INSERT INTO [ANOFIN]
        ///	SELECT DATFIN, TMPTABCOR.NOBS, NOSEJ, NOSEQ FROM RPS INNER JOIN TMPTABCOR ON RPS.NOBS = TMPTABCOR. NOBS
        ///	WHERE TMPTABCOR.NOBS IN (SELECT DISTINCT RPS.NOBS FROM RPS INNER JOIN ERR ON RPS.NOBS = ERR.NOBS WHERE ERR.TYPERR in (0, 1))
        ///	UNION
        ///	SELECT DATFIN, TMPTABCOR.NOBS,  [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string INSERT_ANO_FINAL2 {
            get {
                return ResourceManager.GetString("INSERT_ANO_FINAL2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ANOHOSP_TMP (IDADMIN) VALUES (&apos;{0}&apos;).
        /// </summary>
        internal static string INSERT_ANO_HOSP_TMP {
            get {
                return ResourceManager.GetString("INSERT_ANO_HOSP_TMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ANOHOSP (IDADMIN, NOSEJ)
        ///	SELECT IDADMIN, (CASE WHEN MAX(TMP.NOSEJ) = MIN(TMP.NOSEJ) THEN MAX(TMP.NOSEJ) END) AS SEJ FROM ANOHOSP_TMP AS TMP
        ///	GROUP BY TMP.IDADMIN.
        /// </summary>
        internal static string INSERT_ANO_HOSP_WO_DOUB {
            get {
                return ResourceManager.GetString("INSERT_ANO_HOSP_WO_DOUB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ANO_PMSI (NOSEJ, ANO_NOSEJ) VALUES (&apos;{0}&apos;, &apos;{1}&apos;).
        /// </summary>
        internal static string INSERT_ANO_PMSI {
            get {
                return ResourceManager.GetString("INSERT_ANO_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR (RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS, NOBS, rDATDEB, &apos;100&apos;, &apos;1&apos;, REQID FROM &quot;RPA&quot;
        ///	WHERE NOT (NOBS IN (SELECT NOBS FROM TABCOR))
        ///	AND NOT (ETABREG LIKE &quot;8[1-9][1-9]%&quot; AND REQID = &apos;R3A&apos; AND DATACT &gt;= &apos;20041001&apos;)
        ///	AND (ETABREG NOT LIKE &quot;8[1-9][1-9]%&quot; OR DATACT &lt;= &apos;20030901&apos;).
        /// </summary>
        internal static string INSERT_ERR_100_RPA {
            get {
                return ResourceManager.GetString("INSERT_ERR_100_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS, NOBS, rDATDEB, 101, 1, &apos;IPP&apos;
        ///	FROM &quot;RPA&quot;
        ///	WHERE NOBS IN (SELECT NOBS FROM TABCOR) AND
        ///	EXISTS(SELECT NOSEJ FROM ERR_101 WHERE ERR_101.ipp = &quot;RPA&quot;.IPP AND ERR_101.NOSEJ&lt;&gt;TABCOR.NOSEJ AND NOT(ERR_101.IPP IS NULL)).
        /// </summary>
        internal static string INSERT_ERR_101 {
            get {
                return ResourceManager.GetString("INSERT_ERR_101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS.RPS, RPS.NOBS, RPS.rDATDEB, 34, 1, &apos;B2, B3, B4, B5, B6, B7, B8, B9, B10&apos;
        ///	FROM (RPS INNER JOIN TABCOR ON RPS.NOBS = TABCOR.NOBS) INNER JOIN INFOSEJV2 ON TABCOR.NOSEJ = INFOSEJV2.NOSEJ
        ///	WHERE RPS.DATDEBSEQ &lt; INFOSEJV2.DATENTSEJ.
        /// </summary>
        internal static string INSERT_ERR_DATDEBSEQ_INF_DATENTSEJ {
            get {
                return ResourceManager.GetString("INSERT_ERR_DATDEBSEQ_INF_DATENTSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS.RPS, RPS.NOBS, RPS.rDATDEB, 35, 1, &apos;R2&apos;
        ///	FROM RPS INNER JOIN TABCOR ON RPS.NOBS = TABCOR.NOBS INNER JOIN INFOSEJV2 ON TABCOR.NOSEJ = INFOSEJV2.NOSEJ WHERE RPS.DATDEBSEQ &gt; INFOSEJV2.DATSORTHOSP.
        /// </summary>
        internal static string INSERT_ERR_DATDEBSEQ_SUP_DATSOR {
            get {
                return ResourceManager.GetString("INSERT_ERR_DATDEBSEQ_SUP_DATSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS.RPS, RPS.NOBS, RPS.rDATDEB, 24, 1, &apos;B6, B15&apos;
        ///	FROM RPS INNER JOIN TABCOR ON RPS.NOBS = TABCOR.NOBS INNER JOIN INFOSEJV2 ON TABCOR.NOSEJ = INFOSEJV2.NOSEJ
        ///	WHERE RPS.DATFINSEQ &lt; INFOSEJV2.DATENTSEJ.
        /// </summary>
        internal static string INSERT_ERR_DATFINSEQ_INF_DATDEBSEQ {
            get {
                return ResourceManager.GetString("INSERT_ERR_DATFINSEQ_INF_DATDEBSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS.RPS, RPS.NOBS, RPS.rDATDEB, 36, 1, &apos;R2&apos;
        ///	FROM RPS INNER JOIN TABCOR ON RPS.NOBS = TABCOR.NOBS INNER JOIN INFOSEJV2 ON TABCOR.NOSEJ = INFOSEJV2.NOSEJ
        ///	WHERE RPS.DATFINSEQ &lt; INFOSEJV2.DATENTSEJ.
        /// </summary>
        internal static string INSERT_ERR_DATFINSEQ_INF_DATENTSEJ {
            get {
                return ResourceManager.GetString("INSERT_ERR_DATFINSEQ_INF_DATENTSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT RPS.RPS, RPS.NOBS, RPS.rDATDEB, 25, 1, &apos;B6, B15&apos;
        ///	FROM RPS INNER JOIN TABCOR ON RPS.NOBS = TABCOR.NOBS INNER JOIN INFOSEJV2 ON TABCOR.NOSEJ = INFOSEJV2.NOSEJ
        ///	WHERE RPS.DATFINSEQ &gt; INFOSEJV2.DATSORTHOSP.
        /// </summary>
        internal static string INSERT_ERR_DATFINSEQ_SUP_DATSOR {
            get {
                return ResourceManager.GetString("INSERT_ERR_DATFINSEQ_SUP_DATSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT rps, RPS.NOBS, rDATDEB, &apos;103&apos;, &apos;0&apos;, &apos;IPP&apos;
        ///	FROM &quot;RPS&quot;
        ///	WHERE NOT (NOBS IN (SELECT NOBS FROM TABCOR))
        ///	AND NOT (ipp IS NULL).
        /// </summary>
        internal static string INSERT_ERR101_IP_NOTNULL {
            get {
                return ResourceManager.GetString("INSERT_ERR101_IP_NOTNULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ERR(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT &quot;RPS&quot;.RPS, RPS.NOBS, RPS.rDATDEB, &apos;102&apos;, &apos;1&apos;, RPS.IPP
        ///	FROM &quot;RPS&quot;
        ///	WHERE ipp in (SELECT ipp FROM err_101 WHERE &quot;ipp&quot;=err_101.ipp) AND NOT(IPP IS NULL).
        /// </summary>
        internal static string INSERT_ERR101_IPP_SUP1 {
            get {
                return ResourceManager.GetString("INSERT_ERR101_IPP_SUP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO HOSP_PMSI (NOSEJ, NOSEJ_ORI) VALUES (&apos;{0}&apos;, &apos;{1}&apos;).
        /// </summary>
        internal static string INSERT_HOSP_PMSI {
            get {
                return ResourceManager.GetString("INSERT_HOSP_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO [LSTERR] (ERRCOD, LIBELLE, CODBIL, CODAN, CODST, CODHSST, CODMCO, CODDG, CODSLS, CODMAC, CODARH, CODHAD, CODSMT, CODRSA, CODRPS, CODSEG, CODSOI, CODSMT2, CODRUM, CODSMT3, CODRPA, CODODM, CODRSS)
        ///	VALUES(&apos;{0}&apos;, &apos;{1}&apos;, &apos;{2}&apos;, &apos;{3}&apos;, &apos;{4}&apos;, &apos;{5}&apos;, &apos;{6}&apos;, &apos;{7}&apos;, &apos;{8}&apos;, &apos;{9}&apos;, &apos;{10}&apos;, &apos;{11}&apos;, &apos;{12}&apos;, &apos;{13}&apos;, &apos;{14}&apos;, &apos;{15}&apos;, &apos;{16}&apos;, &apos;{17}&apos;, &apos;{18}&apos;, &apos;{19}&apos;, &apos;{20}&apos;, &apos;{21}&apos;, &apos;{22}&apos;).
        /// </summary>
        internal static string INSERT_LST_ERR {
            get {
                return ResourceManager.GetString("INSERT_LST_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO ANOHOSP (IDADMIN, NOSEJ)
        ///	SELECT IDADMIN, NOSEJ FROM ANOHOSP_TMP.
        /// </summary>
        internal static string INSERTION_ANO_HOSP {
            get {
                return ResourceManager.GetString("INSERTION_ANO_HOSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;ERR&quot;(RPS, NOBS, rDATDEB, ERRCOD, TYPERR, ERRCHP)
        ///	SELECT &quot;RPS&quot;.RPS, &quot;RPS&quot;.NOBS, &quot;RPS&quot;.rDATDEB, &quot;ERRREF&quot;.ERRCOD, &quot;ERRREF&quot;.ERRTYP, &quot;ERRREF&quot;.ERRCHP
        ///	FROM &quot;RPS&quot; INNER JOIN &quot;{0}&quot; ON &quot;RPS&quot;.ANM = &quot;{0}&quot;.IDENTIFIANT
        ///	WHERE ((&quot;RPS&quot;.ANM = &apos;&apos; AND &quot;RPS&quot;.ERRANM = &apos;{1}&apos;) OR &quot;RPS&quot;.ANM &lt;&gt; &apos;&apos;).
        /// </summary>
        internal static string INSERTION_ERR {
            get {
                return ResourceManager.GetString("INSERTION_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO INFOSEJV2(NOSEJ, DATENT, rSEXE, NAIAN, CPLOG, DATENTHOSP, DATSORTHOSP, NOSEQDEB)
        ///	SELECT &quot;RPS&quot;.NOSEJ, &quot;RPS&quot;.DATENTSEJ, &quot;RPS&quot;.SEXE, &quot;RPS&quot;.rDATNAISS DIV 100000, &quot;RPS&quot;.CPLOGDOMICILE, &quot;RPS&quot;.DATENTSEJ, &quot;RPS&quot;.DATFINSEQ, &quot;RPS&quot;.rNOSEQ
        ///	FROM &quot;RPS&quot; INNER JOIN &quot;TABCOR&quot; ON &quot;RPS&quot;.NOBS = &quot;TABCOR&quot;.NOBS.
        /// </summary>
        internal static string INSERTION_INFOSEJ_TABCOR {
            get {
                return ResourceManager.GetString("INSERTION_INFOSEJ_TABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à insert into RPA(  FINESS_EJ  FINESS_GEO  TRIMESTRE  ANNEE EXERCICE  SECTEUR ANM  NBS  NTYP  NDOS NPRIO NU_PRDPSY  R3EM  DATACT TYPACTPSY R3A  R3D  UNITSOINS TYPUNISOIN NIPHASE UNTHEMPS  UNDUR UNINUM ELEXTCAR PRODASS FINACT   QUALIFICATION  NOBS   IPP    TRIM_NOBS   ETABREG )
        ///	select  finess_ej, finess_geo, trimestre, annee, exercice, secteur, anm, nbs, ntyp, ndos, nprio, nu_prdpsy, r3em, datact, typactpsy, r3a, r3d, unitsoins, typunisoin, niphase, unthemps,  undur, uninum, elextcar, prodass, finact,  qualification, nobs, ipp, nobs, etabreg from &quot;{0}&quot;.
        /// </summary>
        internal static string INSERTION_RPA {
            get {
                return ResourceManager.GetString("INSERTION_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO RPS(  FINESS_EJ  FINESS_GEO  TRIMESTRE  ANNEE   EXERCICE  SECTEUR  sDATDEB  DATFINSEQ   DATACCAM   NBS  NTYP  NDOS  NOSEJ  NOSEQ  NOAFF  DATENTSEJ  rNOSEQ  NOMASSDIAG  NOLIT  IPP  rDATNAISS  DATDECOPIE  COMMUNENAISS  SUPASS  SEXE  DATDEBSEQ  rRSD  rRFD  rRFG  rDBS  INDIGENT  NISEJ  CPLOGDOMICILE  ETACOMPOS  ETABREG  CDDC  NUMRUM  MODECOD  FOR_10  QLM  DGN  rdgnasso  rGNAFFINES  rGNAFFINEG  PROVENANCE  rgmtgdeces  rdatantecedents  ROR  rjourhospdeces  ANM  ERRANM  DGNMOTIF  DZR  ERREXECUTANT  ERREXECUTANT2  nbsniveauaffsej  listecdccommune  DATEXPORTSERVER  HEUREEXPORTSERVER  DATIMPORTHOST  HEUREIMPORTHOST  DATEXPORTHOST  HEUREEXPORTHOST  DATRECEPTION  HEURERECEPTION  DATIMPORTSERVER  HEUREIMPORTSERVER  FICHEROR  RWS  ERRNUMEROR  ERRDATASSO  ERRDATSEQ  NOMBEB  ERRHOSP   [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string INSERTION_RPS {
            get {
                return ResourceManager.GetString("INSERTION_RPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à insert into TABCOR(NOBS,NOSEJ,NOSEQ) select distinct t.NOBS,t.NOSEJ,t.NOSEQ from TMPTABCOR t inner join ERR e on t.NOBS=e.NOBS where t.NOSEJ is not null.
        /// </summary>
        internal static string INSERTION_TABCOR {
            get {
                return ResourceManager.GetString("INSERTION_TABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à insert into TMPTABCOR(NOBS,NOSEJ,NOSEQ,DATFIN)
        ///	select distinct NOBS,NOSEJ,NOSEQ, {0} from RPS .
        /// </summary>
        internal static string INSERTION_TMPTABCOR {
            get {
                return ResourceManager.GetString("INSERTION_TMPTABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO VAR(NOBS)  SELECT  A.NOBS  FROM  RPA A INNER JOIN  NOMEN B  ON  B.LETTRE_CLE = 2  AND  B.TABLE_CM = A.REQID  AND  B.ARGUMENT &gt; A.DATACT  AND  B.DATE_FIN &lt; A.DATACT  INNER JOIN  NOMEN C  ON  C.TABLE_CM = SUBSTRING(&apos;{0}&apos;, 1, 1) {1} SUBSTRING(&apos;{0}&apos;, 2, 1)  AND  C.ARGUMENT &gt; A.DATACT  AND  C.DATE_FIN &lt; A.DATACT  AND  C.ARGUMENT2 = SUBSTRING(UPPER(A.R3A), 1, 6).
        /// </summary>
        internal static string INSERTION_VAR {
            get {
                return ResourceManager.GetString("INSERTION_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à insert into varerr(NOBS) SELECT A.NOBS,  rDATDEB FROM RPA A INNER JOIN NOMEN B ON B.LETTRE_CLE = 2 AND B.TABLE_CM = A.REQID AND B.ARGUMENT &gt; A.DATACT AND B.DATE_FIN &lt; A.DATACT INNER JOIN NOMEN C ON C.TABLE_CM = SUBSTRING(&apos;A&apos;, 1, 1)+SUBSTRING(&apos;6&apos;, 1, 1) AND C.ARGUMENT &gt; A.DATACT AND C.DATE_FIN &lt; A.DATACT AND C.ARGUMENT2 = SUBSTRING(UPPER(A.R3A), 1, 6).
        /// </summary>
        internal static string INSERTION_VAR_ERR {
            get {
                return ResourceManager.GetString("INSERTION_VAR_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO [ANOFIN]
        ///	SELECT DATFIN, t.NOBS, NOSEJ, NOSEQ FROM TMPTABCOR t.
        /// </summary>
        internal static string SELECT_ANO_FINAL {
            get {
                return ResourceManager.GetString("SELECT_ANO_FINAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT tabcor.nosej, tabcor.noseq FROM rps INNER JOIN tabcor ON ((rps.nobs= tabcor.nobs)) WHERE tabcor.nosej=&apos;{0}&apos; AND tabcor.noseq=&apos;{1}&apos;.
        /// </summary>
        internal static string SELECT_CORR_NOSEJ_NOSEQ {
            get {
                return ResourceManager.GetString("SELECT_CORR_NOSEJ_NOSEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ERR.RPS FROM ERR WHERE ERR.RPS IN (SELECT CastNum(RPS) FROM ERR GROUP BY RPS HAVING COUNT(DISTINCT(0)) = Count(id) , COUNT(DISTINCT(1)) = Count(id) , COUNT(DISTINCT(2)) = Count(id)) .
        /// </summary>
        internal static string SELECT_ERR_RPA {
            get {
                return ResourceManager.GetString("SELECT_ERR_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT f_name FROM syscolumns WHERE name = &apos;CDRUM&apos; .
        /// </summary>
        internal static string SELECT_ERREUR_CTLS {
            get {
                return ResourceManager.GetString("SELECT_ERREUR_CTLS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT DISTINCT ipp FROM rpa WHERE IPP IS NOT NULL .
        /// </summary>
        internal static string SELECT_HOSP_PMSI {
            get {
                return ResourceManager.GetString("SELECT_HOSP_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT TOP 1 IDADMIN FROM ANOHOSP WHERE IDADMIN=&apos;{0}&apos;.
        /// </summary>
        internal static string SELECT_IDADMIN_SUP_1 {
            get {
                return ResourceManager.GetString("SELECT_IDADMIN_SUP_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT RPA.NOBS, RPA.rDATDEB FROM RPA
        ///	INNER JOIN HOSP_PMSI ON HOSP_PMSI.NOSEJ = RPA.rANO_NOSEJ
        ///	WHERE RPA.NOFINESS IN
        ///	(SELECT RPA.FINESS_GEO FROM RPA GROUP BY RPA.FINESS_GEO HAVING COUNT(DISTINCT(RPA.FINESS_EJ)) = 1)
        ///	AND RPA.FINESS_EJ &lt;&gt; RPA.FINESS_GEO.
        /// </summary>
        internal static string SELECT_INDICANOMALIE_R3A {
            get {
                return ResourceManager.GetString("SELECT_INDICANOMALIE_R3A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT  NOBS,  IPP,  SEXE,  rDATCRE,  rLOGCRE,  rDATMAJ,  rLOGMAJ,  STP_MP,  ANM,  ERRANM,  DATNAISS,  CODNAIS,  MCI,  NUMEROR,  DATASSO,  DATSEQ,  DATASSOORIG,  DATENTSEJ,  NOSEQ,  rQLM,  RANO_DGN_MOTIF,  RANO_DGN_ASSO,  CPLOGDOMICILE,  CPLOGNAISS,  NOMASSDIAG,  NOLIT,  UF024_1,  UF024_2,  UF024_3,  RWS,  NOMBEB,  NUMADMPREC,  NUMRUM,  MODEENTR,  PROVENANCE,  MODESOR,  DESTINATION,  ETABREG,  ETABDEST,  CDDC,  FOR_10,  DGN,  ACTE,  BIOLOGIEM,  TABCOMP,  NUMGHS,  GDOENFANT,  CTLD,  SEANCE,  PRESCRIPTION,  CH,  TAUXDENSITE,  PAYS,  CDSIRET,  CIQ,  PERNAIS,  PERSOR,  DATCE,  HEURECE,  INDICATEUR1,  INDICATEUR2,  INDICATEUR3,  INDICATEUR4,  INDICATEUR5,  rTYPERR,  rERRDATNAISS,  NIR,  SUPASS,  ERRDATASSO,  ERRDAT [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string SELECT_INDICANOMALIE_RPSA {
            get {
                return ResourceManager.GetString("SELECT_INDICANOMALIE_RPSA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT X.NOBS FROM RPA X WHERE EXISTS (SELECT Y.ANO_NOSEJ FROM RPA Y WHERE X.NOBS &lt;&gt; Y.NOBS AND X.ANO_NOSEJ = Y.ANO_NOSEJ AND X.DATACT = Y.DATACT AND X.R3EM = Y.R3EM AND X.UNITSOINS = Y.UNITSOINS).
        /// </summary>
        internal static string SELECT_LSTERR_INNER_TABCOR {
            get {
                return ResourceManager.GetString("SELECT_LSTERR_INNER_TABCOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT DISTINCT nosej FROM hosp_pmsi WHERE NOSEJ like &apos;0%&apos; AND trim(NOSEJ) &lt;&gt; &apos;&apos; AND NOSEJ IS NOT NULL AND NOSEJ NOT IN (SELECT TRIM_NOSEJ FROM HOSP_PMSI).
        /// </summary>
        internal static string SELECT_NOSEJ_HOSP_PMSI {
            get {
                return ResourceManager.GetString("SELECT_NOSEJ_HOSP_PMSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT COUNT(NOSEJ) FROM tabCOR WHERE NOSEJ = &apos;{0}&apos;.
        /// </summary>
        internal static string SELECT_NOSEJ_SUP_1 {
            get {
                return ResourceManager.GetString("SELECT_NOSEJ_SUP_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT finess_ej FROM RPA .
        /// </summary>
        internal static string SELECT_RPA {
            get {
                return ResourceManager.GetString("SELECT_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT DISTINCT datact, nobs FROM rpa WHERE DATACT LIKE &apos;20%&apos; AND TRIM(DATACT) &lt;&gt; &apos;&apos; AND DATACT IS NOT NULL AND ETABREG &lt;&gt; &apos;NULL&apos; AND etabreg &lt;&gt; &apos;&apos; ORDER BY DATACT .
        /// </summary>
        internal static string SELECT_RPA_DATACT_NOBS {
            get {
                return ResourceManager.GetString("SELECT_RPA_DATACT_NOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT [IPP] FROM [rpa] WHERE NOBS =&apos;{0}&apos; .
        /// </summary>
        internal static string SELECT_RPA_IPP_NOBS {
            get {
                return ResourceManager.GetString("SELECT_RPA_IPP_NOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT nobs, datact, dp FROM var .
        /// </summary>
        internal static string SELECT_RPS {
            get {
                return ResourceManager.GetString("SELECT_RPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT [DP],[RAA],[CCAM],[A1],[A2] FROM [var] WHERE NOBS = CAST/*-ND*/({0} AS varchar(16))/*+ND*/ .
        /// </summary>
        internal static string SELECT_VAR_PAR_NOBS {
            get {
                return ResourceManager.GetString("SELECT_VAR_PAR_NOBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE PROCEDURE dbo.SynchOff AS SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED RETURN .
        /// </summary>
        internal static string SYNC_OFF {
            get {
                return ResourceManager.GetString("SYNC_OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE PROCEDURE dbo.SynchOn AS SET TRANSACTION ISOLATION LEVEL SERIALIZABLE RETURN .
        /// </summary>
        internal static string SYNC_ON {
            get {
                return ResourceManager.GetString("SYNC_ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT rps.nomfic as source, nobs, datdebseq, errcod, valeurerr FROM dbo.err inner join dbo.rps on err.rps=rps.rps.
        /// </summary>
        internal static string TABLE_ERR {
            get {
                return ResourceManager.GetString("TABLE_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT f.nomfic as source, [IPP]/*-ND*/CAST(/*+ND*/[IPP],[IDENTIFIANT],[FINESS_EJ],[FINESS_GEO],[TRIMESTRE],[ANNEE],[EXERCICE],[SECTEUR],[ANM],[NBS],[NTYP],[NDOS],[NPRIO],[NU_PRDPSY],[R3EM],[DATACT],[TYPACTPSY],[R3A],[R3D],[UNITSOINS],[TYPUNISOIN],[NIPHASE],[UNTHEMPS],[UNDUR],[UNINUM],[ELEXTCAR],[PRODASS],[FINACT],[QUALIFICATION],[NOBS][ANO_NOSEJ],[ETABREG],[FICHEROR],[DATERR],[HEURERR],[ERREXECUTANT],[ERREXECUTANT2],[CODEMETIER],[ESSAILOC],[IRANM],[IREXECUTANT],[R3AMOD],[TAUXTOLERANCEEM],[ANONYMISATION],[OriginalFIle] FROM [rpa] FULL JOIN dbo.ProvRef f ON [rpa].FINESS_GEO=f.GeoCode .
        /// </summary>
        internal static string TABLE_RPA {
            get {
                return ResourceManager.GetString("TABLE_RPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT f.nomfic as source, [NOBS]/*-ND*/CAST(/*+ND*/[NOBS],[IDENTIFIANT],[FINESS_EJ],[FINESS_GEO],[TRIMESTRE],[ANNEE],[EXERCICE],[SECTEUR],[sDATDEB],[DATFINSEQ],[DATACCAM],[NBS],[NTYP],[NDOS],[NOSEJ],[NOSEQ],[NOAFF],[DATENTSEJ],[rNOSEQ],[NOMASSDIAG],[NOLIT],[IPP],[rDATNAISS],[DATDECOPIE],[COMMUNENAISS],[SUPASS],[SEXE],[DATDEBSEQ],[rRSD],[rRFD],[rRFG],[rDBS],[INDIGENT],[NISEJ],[CPLOGDOMICILE],[ETACOMPOS],[ETABREG],[CDDC],[NUMRUM],[MODECOD],[FOR_10],[QLM],[DGN],[rdgnasso],[rGNAFFINES],[rGNAFFINEG],[PROVENANCE],[rgmtgdeces],[rdatantecedents],[ROR],[rjourhospdeces],[ANM],[ERRANM],[DGNMOTIF],[DZR],[ERREXECUTANT],[ERREXECUTANT2],[nbsniveauaffsej],[listecdccommune],[DATEXPORTSERVER],[HEUREEXPORTSERVER],[DATIMPORTHOST],[HEUREIMPORTHOST],[DATEXPORTHOST],[HEUREEXPORTHOST],[DATRECEPTION],[HEURERECEPTION],[DATIMPORTSERVER],[HEUREIMPORTSERVER],[FICHEROR],[RWS],[ERRNUMEROR],[ERRDATASSO],[ERRDATSEQ],[N [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string TABLE_RPS {
            get {
                return ResourceManager.GetString("TABLE_RPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à select f.nomfic as source, [NOBS]/*-ND*/CAST(/*+ND*/[NOBS],[DP],[RAA],[CCAM],[A1],[A2],[wTYPE],[FINESS_EJ],[NOSEJ],[NOSEQ] FROM dbo.var inner join dbo.reffile f on var.wTYPE=f.code .
        /// </summary>
        internal static string TABLE_VAR {
            get {
                return ResourceManager.GetString("TABLE_VAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à select f.nomfic as source,[RPS]/*-ND*/CAST(/*+ND*/[RPS],[NOBS],[rDATDEB],[DP],[RAA],[CCAM],[A1],[A2] FROM dbo.varerr inner join dbo.reffile f on varerr.RPS=f.code.
        /// </summary>
        internal static string TABLE_VARERR {
            get {
                return ResourceManager.GetString("TABLE_VARERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE ANO_HOSP SET NOSEJ = TRIM_NOSEJ  FROM ANO_HOSP INNER JOIN HOSP_PMSI ON ANO_HOSP.IDADMIN = HOSP_PMSI.IDADMIN .
        /// </summary>
        internal static string UPDATE_ANO_HOSP_TRIMIDADMIN {
            get {
                return ResourceManager.GetString("UPDATE_ANO_HOSP_TRIMIDADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE HOSP_PMSI SET TRIM_NOSEJ = ANO_HOSP.NOSEJ
        ///	FROM HOSP_PMSI INNER JOIN ANO_HOSP ON HOSP_PMSI.IDADMIN = ANO_HOSP.IDADMIN.
        /// </summary>
        internal static string UPDATE_HOSP_PMSI_TRIMIDADMIN {
            get {
                return ResourceManager.GetString("UPDATE_HOSP_PMSI_TRIMIDADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE HOSP_PMSI SET TRIM_NOSEJ = NOSEJ_ORI 
        ///	WHERE TRIM_NOSEJ = &apos;&apos; AND NOSEJ_ORI &lt;&gt; &apos;&apos;.
        /// </summary>
        internal static string UPDATE_HOSP_PMSI_TRIMNOSEJ {
            get {
                return ResourceManager.GetString("UPDATE_HOSP_PMSI_TRIMNOSEJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE TABCOR SET NOSEJ = h.TRIM_NOSEJ FROM TABCOR t INNER JOIN ANOHOSP a ON (CAST(t.NOSEJ AS VARCHAR(30)) = a.NOSEJ) INNER JOIN hosp_pmsi h ON a.IDADMIN = h.IDADMIN WHERE t.NOSEJ IN (SELECT NOSEJ FROM hosp_pmsi WHERE NOSEJ IS NOT NULL).
        /// </summary>
        internal static string UPDATE_TABCOR_TRIM_NOSEJ {
            get {
                return ResourceManager.GetString("UPDATE_TABCOR_TRIM_NOSEJ", resourceCulture);
            }
        }
    }
}
