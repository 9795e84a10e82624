namespace Quatevia.Pmsi.Pivoine.Metier
{
    /// <summary>
    /// Répertoires de l'application
    /// </summary>
    public class Rep
    {
        /// <summary>Répertoire du programme</summary>
        public static string Demarrage { get; set; }
        /// <summary>Répertoire de travail de l'utilisateur</summary>
        public static string Travail { get; set; }
        /// <summary>Répertoire des sauvegardes des archives</summary>
        public static string Sauvegarde { get; set; }
        /// <summary>Rapports ouverts par le menu Visualiser</summary>
        public static string Log { get; set; }
        /// <summary>Fichiers de travail et fichiers anonymes du traitement</summary>
        public static string Wks { get; set; }
        /// <summary>Tables de référence livrées avec le programme</summary>
        public static string Ref { get; set; }
        /// <summary>Archives à transmettre</summary>
        public static string Export { get; set; }
    }
}
