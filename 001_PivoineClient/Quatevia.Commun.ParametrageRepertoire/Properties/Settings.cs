using System;
using System.Configuration;

namespace Quatevia.Commun.ParametrageRepertoire.Properties
{
    /// <summary>
    /// Réglages de l'utilisateur : répertoires de travail et de sauvegarde
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized lets the single shared instance be used from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// An empty string, never null, means no directory has been chosen yet.
        /// </summary>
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
        /// Mono 6.8 ne sait pas répondre (NotImplementedException) : il ne range pas ses réglages
        /// par version, il n'y a donc pas de version précédente.
        /// </summary>
        public new object GetPreviousVersion(string propertyName)
        {
            // Because this is declared with `new`, it hides the base method instead of overriding
            // it. The fallback applies only to calls made through this Settings type; a call
            // through an ApplicationSettingsBase reference reaches the base method and can still
            // throw.
            try
            {
                return base.GetPreviousVersion(propertyName);
            }
            catch (NotImplementedException)
            {
                // Null is also what the base method returns when no previous value exists.
                return null;
            }
        }
    }
}
