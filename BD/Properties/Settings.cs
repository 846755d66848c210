using System.Configuration;

namespace BD.Properties
{
    public sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public Settings()
        {
            SettingsLoaded += (s, e) =>
            {
                // El proveedor de configuración de Mono no lee <connectionStrings>: se toma de ahí
                // la cadena guardada por GestionBD.EstablecerCadenaConexion, si la hay. Se lee del
                // fichero porque Mono no refresca ConfigurationManager.ConnectionStrings al guardar.
                var guardada = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).ConnectionStrings.ConnectionStrings["BD.Properties.Settings.ConexionBD"];
                if (guardada != null)
                    PropertyValues["ConexionBD"].PropertyValue = guardada.ConnectionString;
            };
        }

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.ConnectionString)]
        [DefaultSettingValue("Data Source=localhost;Initial Catalog=InterfazBD;Persist Security Info=True;User ID=sa;Password=InterfazBD.2026;Pooling=False")]
        public string ConexionBD
        {
            get { return ((string)(this["ConexionBD"])); }
        }
    }
}
