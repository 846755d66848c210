//------------------------------------------------------------------------------
// Clase de recursos fuertemente tipados, como la genera ResXFileCodeGenerator
// a partir de Resources.resx.
//------------------------------------------------------------------------------

namespace InterfazBD.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("InterfazBD.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ActualizacionBD => ResourceManager.GetString("ActualizacionBD", resourceCulture);
        internal static string ActualizacionBDEstructuraIncorrecta => ResourceManager.GetString("ActualizacionBDEstructuraIncorrecta", resourceCulture);
        internal static string ActualizacionBaseDeDatosAVersion0OK => ResourceManager.GetString("ActualizacionBaseDeDatosAVersion0OK", resourceCulture);
        internal static string ConexionBD => ResourceManager.GetString("ConexionBD", resourceCulture);
        internal static string CreacionBD => ResourceManager.GetString("CreacionBD", resourceCulture);
        internal static string CreacionBDError => ResourceManager.GetString("CreacionBDError", resourceCulture);
        internal static string CreacionBDOk => ResourceManager.GetString("CreacionBDOk", resourceCulture);
        internal static string CrearCadenaConexion => ResourceManager.GetString("CrearCadenaConexion", resourceCulture);
        internal static string CrearCadenaConexionError => ResourceManager.GetString("CrearCadenaConexionError", resourceCulture);
        internal static string ErrorActualizandoBD => ResourceManager.GetString("ErrorActualizandoBD", resourceCulture);
        internal static string ErrorConectandoBD => ResourceManager.GetString("ErrorConectandoBD", resourceCulture);
        internal static string ErrorNombreBDVacio => ResourceManager.GetString("ErrorNombreBDVacio", resourceCulture);
        internal static string ErrorNombreServidorBDVacio => ResourceManager.GetString("ErrorNombreServidorBDVacio", resourceCulture);
        internal static string ErrorParamsConexion => ResourceManager.GetString("ErrorParamsConexion", resourceCulture);
        internal static string ErrorUsuarioBDVacio => ResourceManager.GetString("ErrorUsuarioBDVacio", resourceCulture);
        internal static string GestionBD_Castellano => ResourceManager.GetString("GestionBD_Castellano", resourceCulture);
        internal static string GestionBD_CastellanoHospitales => ResourceManager.GetString("GestionBD_CastellanoHospitales", resourceCulture);
        internal static string GestionBD_CastellanoResidencias => ResourceManager.GetString("GestionBD_CastellanoResidencias", resourceCulture);
        internal static string GestionBD_Catalan => ResourceManager.GetString("GestionBD_Catalan", resourceCulture);
        internal static string GestionBD_Frances => ResourceManager.GetString("GestionBD_Frances", resourceCulture);
        internal static string GestionBD_Ingles => ResourceManager.GetString("GestionBD_Ingles", resourceCulture);
        internal static string GestionBD_LaInformacionDeLaBaseDeDatosSeHaTraducidoCorre_Etc => ResourceManager.GetString("GestionBD_LaInformacionDeLaBaseDeDatosSeHaTraducidoCorre_Etc", resourceCulture);
        internal static string GestionBD_Portugues => ResourceManager.GetString("GestionBD_Portugues", resourceCulture);
        internal static string GestionBD_SeHanProducidoErroresAlTraducirLaBaseDeDatos => ResourceManager.GetString("GestionBD_SeHanProducidoErroresAlTraducirLaBaseDeDatos", resourceCulture);
        internal static string GestionBD_TraduccionDeBaseDeDatos => ResourceManager.GetString("GestionBD_TraduccionDeBaseDeDatos", resourceCulture);
        internal static string LeerTodasBD => ResourceManager.GetString("LeerTodasBD", resourceCulture);
        internal static string LeerTodasBDError => ResourceManager.GetString("LeerTodasBDError", resourceCulture);
        internal static string LeerVersionBD => ResourceManager.GetString("LeerVersionBD", resourceCulture);
        internal static string LeerVersionBDError => ResourceManager.GetString("LeerVersionBDError", resourceCulture);
        internal static string LeerVersionBDNoEstructura => ResourceManager.GetString("LeerVersionBDNoEstructura", resourceCulture);
        internal static string LeerVersionBDNoVersion => ResourceManager.GetString("LeerVersionBDNoVersion", resourceCulture);
        internal static string MostrarVentanaBD => ResourceManager.GetString("MostrarVentanaBD", resourceCulture);
        internal static string PinAsignado => ResourceManager.GetString("PinAsignado", resourceCulture);
        internal static string PinEstabaAsignadoA => ResourceManager.GetString("PinEstabaAsignadoA", resourceCulture);
        internal static string PinMultiple => ResourceManager.GetString("PinMultiple", resourceCulture);
        internal static string PinRepetido => ResourceManager.GetString("PinRepetido", resourceCulture);
        internal static string SeHaAplicadoElParcheDeTraduccion => ResourceManager.GetString("SeHaAplicadoElParcheDeTraduccion", resourceCulture);
        internal static string VariosPinsAsignados => ResourceManager.GetString("VariosPinsAsignados", resourceCulture);
        internal static string _FGestionBD_ActualizacionBDOK => ResourceManager.GetString("_FGestionBD_ActualizacionBDOK", resourceCulture);
        internal static string _FGestionBD_DebeSeleccionarUnaBaseDeDatos => ResourceManager.GetString("_FGestionBD_DebeSeleccionarUnaBaseDeDatos", resourceCulture);
        internal static string _FGestionBD_ErrorConexionBD => ResourceManager.GetString("_FGestionBD_ErrorConexionBD", resourceCulture);
        internal static string _FGestionBD_ErrorEstructuraBDIncorrecta => ResourceManager.GetString("_FGestionBD_ErrorEstructuraBDIncorrecta", resourceCulture);
        internal static string _FGestionBD_EstaSeguroDeQueDeseaTraducirLosCamposDeLaBaseD_Etc => ResourceManager.GetString("_FGestionBD_EstaSeguroDeQueDeseaTraducirLosCamposDeLaBaseD_Etc", resourceCulture);
        internal static string _FGestionBD_PreguntaBDNoActualizada => ResourceManager.GetString("_FGestionBD_PreguntaBDNoActualizada", resourceCulture);
    }
}
