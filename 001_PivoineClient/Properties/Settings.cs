using System.Configuration;

namespace Quatevia.PIVOINE.Properties
{
    /// <summary>
    /// Réglages de l'utilisateur propres au programme
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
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
        /// Vrai tant que les réglages d'une version précédente n'ont pas été repris (Upgrade)
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool UpdateRequired
        {
            // Defaults to True, so a user settings file with no stored value reads True until it
            // is set to false and saved.
            get { return ((bool)(this["UpdateRequired"])); }
            set { this["UpdateRequired"] = value; }
        }
    }
}
