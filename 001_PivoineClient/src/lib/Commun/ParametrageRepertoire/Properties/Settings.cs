using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Quatevia.Commun.ParametrageRepertoire.Properties
{
    /// <summary>
    /// Réglages de l'utilisateur : répertoires de travail et de sauvegarde
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string RepertoireTravail
        {
            get { return ((string)(this["RepertoireTravail"])); }
            set { this["RepertoireTravail"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string RepertoireSauvegarde
        {
            get { return ((string)(this["RepertoireSauvegarde"])); }
            set { this["RepertoireSauvegarde"] = value; }
        }

        /// <summary>
        /// Valeur du réglage gardée par une version précédente du programme, sinon null.
        /// Mono 6.8 ne sait pas répondre (NotImplementedException) : on cherche alors soi-même
        /// le user.config des dossiers de version plus anciens, à côté de celui du programme
        /// (LocalApplicationData/Société/NomDuProgramme.exe_.../version/user.config).
        /// Mono ne range pas ses réglages par version : il n'y en a alors pas, et la réponse est null.
        /// </summary>
        public new object GetPreviousVersion(string propertyName)
        {
            try
            {
                return base.GetPreviousVersion(propertyName);
            }
            catch (NotImplementedException)
            {
                return ChercherVersionPrecedente(propertyName);
            }
        }

        private object ChercherVersionPrecedente(string propertyName)
        {
            SettingsProperty propriete = Properties[propertyName];
            if (propriete == null)
            {
                throw new SettingsPropertyNotFoundException(propertyName);
            }
            try
            {
                Assembly programme = Assembly.GetEntryAssembly() ?? typeof(Settings).Assembly;
                Version versionActuelle = programme.GetName().Version;
                string societe = ParamRepertoire.DOSSIER_EDITEUR;
                object[] attributs = programme.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributs.Length > 0 && !string.IsNullOrEmpty(((AssemblyCompanyAttribute)attributs[0]).Company))
                {
                    societe = ((AssemblyCompanyAttribute)attributs[0]).Company;
                }
                string racine = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), societe);
                string nomProgramme = Path.GetFileName(programme.Location);
                if (!Directory.Exists(racine) || string.IsNullOrEmpty(nomProgramme))
                {
                    return null;
                }

                // le plus récent des user.config de version antérieure à la version actuelle
                Version meilleure = null;
                string fichier = null;
                foreach (string dossierProgramme in Directory.GetDirectories(racine, nomProgramme + "*"))
                {
                    foreach (string dossierVersion in Directory.GetDirectories(dossierProgramme))
                    {
                        Version version;
                        string config = Path.Combine(dossierVersion, "user.config");
                        if (Version.TryParse(Path.GetFileName(dossierVersion), out version)
                            && version < versionActuelle
                            && (meilleure == null || version > meilleure)
                            && File.Exists(config))
                        {
                            meilleure = version;
                            fichier = config;
                        }
                    }
                }
                if (fichier == null)
                {
                    return null;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(fichier);
                XmlNode valeur = doc.SelectSingleNode("/configuration/userSettings/" + GetType().FullName
                    + "/setting[@name='" + propertyName + "']/value");
                if (valeur == null)
                {
                    return null;
                }
                if (propriete.PropertyType == typeof(string))
                {
                    return valeur.InnerText;
                }
                if (propriete.SerializeAs == SettingsSerializeAs.Xml)
                {
                    return null;
                }
                return TypeDescriptor.GetConverter(propriete.PropertyType).ConvertFromInvariantString(valeur.InnerText);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
