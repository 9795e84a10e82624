// Bouchon (stand-in) du client ePOP de la plate-forme e-PMSI, serveur qu'on ne peut pas avoir ici.
// EPOPClientConfiguration : paramètres du client, gardés dans epop.config (petit fichier XML à côté
// du programme) : adresse de la plate-forme et dossier local où le bouchon dépose les paniers.
using System;
using System.IO;
using System.Xml;

namespace Quatevia.ePOP3.Interface.Client
{
    /// <summary>
    /// Paramètres du client ePOP, lus et écrits dans epop.config
    /// </summary>
    public class EPOPClientConfiguration
    {
        /// <summary>Nom du fichier de configuration, dans le répertoire du programme</summary>
        public const string NomFichier = "epop.config";

        private string _fileName = string.Empty;
        private string _epmsiURL = string.Empty;
        private string _dossierDepot = string.Empty;

        /// <summary>Chemin du fichier de configuration chargé ou enregistré, sinon chaîne vide</summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>Adresse de la plate-forme e-PMSI</summary>
        public string EpmsiURL
        {
            get { return _epmsiURL; }
            set { _epmsiURL = value ?? string.Empty; }
        }

        /// <summary>Dossier local où le bouchon dépose les paniers transmis</summary>
        public string DossierDepot
        {
            get { return _dossierDepot; }
            set { _dossierDepot = value ?? string.Empty; }
        }

        private static string CheminFichier
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NomFichier); }
        }

        /// <summary>
        /// Lit epop.config s'il existe ; FileName est alors son chemin, sinon chaîne vide
        /// </summary>
        public void LoadFromFile()
        {
            string chemin = CheminFichier;
            _fileName = string.Empty;
            if (!File.Exists(chemin))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(chemin);
            _epmsiURL = Valeur(doc, "EpmsiURL");
            _dossierDepot = Valeur(doc, "DossierDepot");
            _fileName = chemin;
        }

        /// <summary>
        /// Ecrit epop.config et retient son chemin dans FileName
        /// </summary>
        public void SaveToFile()
        {
            string chemin = CheminFichier;
            XmlWriterSettings reglages = new XmlWriterSettings();
            reglages.Indent = true;
            using (XmlWriter xw = XmlWriter.Create(chemin, reglages))
            {
                xw.WriteStartDocument();
                xw.WriteStartElement("epop");
                xw.WriteElementString("EpmsiURL", _epmsiURL);
                xw.WriteElementString("DossierDepot", _dossierDepot);
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
            _fileName = chemin;
        }

        private static string Valeur(XmlDocument doc, string nom)
        {
            XmlNode noeud = doc.DocumentElement == null ? null : doc.DocumentElement.SelectSingleNode(nom);
            return noeud == null ? string.Empty : noeud.InnerText;
        }
    }
}
