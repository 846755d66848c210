using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Data.SqlClient;
using System.Configuration;
using InterfazBD.Properties;
using System.Linq.Expressions;
using BD;
using System.Drawing;
using System.Transactions;
using System.Text.RegularExpressions;

namespace InterfazBD
{
    public static class GestionBD
    {
        #region BBDD version y Script
        /// <summary>
        /// Calcula la versión de la base de datos desde su versión en texto
        /// </summary>
        /// <param name="valor">versión de la base en texto</param>
        /// <remarks>Formatos aceptados son:
        /// formato mayor.menor.version[.subversion]
        /// formato version completa en entero (tal y como la devuelve la función GetVersionCompletaDesdeEntero)</remarks>
        /// <returns>Version de la base en formato entre -1 y Int32.Max. Retorna -1 si se produce un error</returns>
        public static int GetVersionDesdeString(string valor)
        {
            // Returns -1 on any failure, including a null or non-numeric string; the catch turns
            // parse errors and null into -1 instead of throwing.
            Int32 resultado = -1;
            try
            {
                // A plain integer n is read as the old short form 1.0.n and packed like "1.0.n.0".
                // For example "45" gives (1<<24) + (45<<8) = 16777216 + 11520 = 16788736.
                if (Int32.TryParse(valor, out resultado))
                {
                    // Si el valor se puede parsear lo convertimos a formato completo
                    resultado = (1<<24) + (resultado << 8);
                }
                else
                {
                    // En caso contrario parseamos la versión en formato mayor.menor.version[.subversion]
                    Int32 mayor, menor, version, subversion = 0;
                    string[] versiones = valor.Split('.');
                    // Only three or four parts are accepted. Any other count returns -1.
                    if (versiones.Count() == 3 || versiones.Count() == 4)
                    {
                        mayor = (Int32.Parse(versiones[0]) << 24);
                        menor = (Int32.Parse(versiones[1]) << 16);
                        version = (Int32.Parse(versiones[2]) << 8);
                        if (versiones.Count() == 4)
                            subversion = Int32.Parse(versiones[3]);
                        // y calculamos la versión en el formato usado por el programa
                        resultado = mayor + menor + version + subversion;
                    }
                    else
                        resultado = -1;
                }
            }
            catch
            {
                resultado = -1;
            }
            return resultado;
        }

        /// <summary>
        /// Calcula la versión de la base de datos desde su versión en formato entero
        /// </summary>
        /// <param name="valor">versión de la base</param>
        /// <returns>Cadena con la versión en formato mayor.menor.version[.subversion]. Retorna "-1" si se produce un error o si la versión es incorrecta</returns>
        public static string GetVersionCompletaDesdeEntero(int valor)
        {
            // -1 is the error value from GetVersionDesdeString and is passed through unchanged.
            if (valor == -1)
                return "-1";
            // Values below 46 are old short versions and come back as "1.0.n". Parsing that string
            // again gives the packed form, so ObtenerVersionBD can turn a stored 45 into 1.0.45.0.
            // Values from 46 up are read as already packed.
            if (valor < 46)
                return "1.0." + valor.ToString();
            // The masks are unsigned constants, so the expression is widened to long and needs the
            // cast back to int. The other three fields fit without a cast.
            int mayor =   (int)((valor & 0xff000000) >> 24);
            int menor =        ((valor & 0x00ff0000) >> 16);
            int version =      ((valor & 0x0000ff00) >> 8 );
            int subversion =   ((valor & 0x000000ff)      );
            return string.Format("{0}.{1}.{2}.{3}", mayor, menor, version, subversion);
        }
        #endregion

        #region Idioma
        /// <summary>
        /// Turns language enum values into the localized display names and back.
        /// </summary>
        public static class Idioma
        {
            // Los idiomas se corresponden con los existentes en la BD y en el campo Idioma de la tabla PGT_VersionBD
            public enum EnumIdioma
            {
                /// <summary>
                /// These numbers are stored in PGT_VersionBD.Idioma and written by TraducirBD, so
                /// existing values must not be renumbered. TraducirBD also builds resource names
                /// from the member names ("Traduccion_" + name), so renaming a member breaks the
                /// lookup of its translation script.
                /// </summary>
                es = 1,
                en = 2,
                pt_pt = 3,
                fr = 4,
                x_es_re = 5,
                x_es_ho = 6,
                ca = 7
            }
            // Las cadenas para un idioma para residencias y hospitales tienen que ser las mismas porque en los recursos funciona asi
            // Y en los parches todos los idiomas de residencias se renombraron con um segundo ".ho" para identificarlos como hospital
            private static readonly string _Cad_Castellano_Hospitales = Resources.GestionBD_CastellanoHospitales;
            private static readonly string _Cad_Castellano_Residencias = Resources.GestionBD_CastellanoResidencias;

            /// <summary>
            /// Unknown values fall back to the Spanish name.
            /// </summary>
            public static string EnumToCadena(EnumIdioma idioma)
            {
                switch (idioma)
                {
                    case EnumIdioma.es: return Resources.GestionBD_Castellano;
                    case EnumIdioma.en: return Resources.GestionBD_Ingles;
                    case EnumIdioma.pt_pt: return Resources.GestionBD_Portugues;
                    case EnumIdioma.fr: return Resources.GestionBD_Frances;
                    case EnumIdioma.x_es_ho: return _Cad_Castellano_Hospitales;
                    case EnumIdioma.x_es_re: return _Cad_Castellano_Residencias;
                    case EnumIdioma.ca: return Resources.GestionBD_Catalan;
                    default: return Resources.GestionBD_Castellano;
                }
            }

            /// <summary>
            /// The two Spanish variants are tested with hospitals first. If both resource strings
            /// are equal, as the comment above requires, x_es_ho is returned and x_es_re is never
            /// returned. Any unmatched string, including null, gives es.
            /// </summary>
            public static EnumIdioma CadenaToEnumIdioma(string cadena)
            {
                if (cadena == Resources.GestionBD_Castellano) return EnumIdioma.es;
                if (cadena == Resources.GestionBD_Ingles) return EnumIdioma.en;
                if (cadena == Resources.GestionBD_Portugues) return EnumIdioma.pt_pt;
                if (cadena == Resources.GestionBD_Frances) return EnumIdioma.fr;
                if (cadena == Resources.GestionBD_Catalan) return EnumIdioma.ca;
                if (cadena == _Cad_Castellano_Hospitales) return EnumIdioma.x_es_ho;
                if (cadena == _Cad_Castellano_Residencias) return EnumIdioma.x_es_re;
                else return EnumIdioma.es;
            }
        }

        #endregion

        #region Variables

        private const String _MascaraFicherosActualizacion = "ActualizacionDesdeVersion*.sql";
        private const String _RutaFicherosActualización = @".";
        private static String _CadenaConexion = String.Empty;
        private static int _Version = -1;

        #endregion

        #region Pantalla

        /// <summary>
        /// Shows the settings dialog and saves a new connection string only if it changed. Returns
        /// true only when the user accepted with a different string. Errors are shown to the user
        /// and return false.
        /// </summary>
        public static Boolean MostrarVentanaSeleccionBD()
        {
            try
            {
                Boolean cambioBD = false;
                _FGestionBD _ventanaConfiguracionBD = new _FGestionBD();
                _ventanaConfiguracionBD.CadenaCodificacion = BD.Properties.Settings.Default.ConexionBD;
                _ventanaConfiguracionBD.ShowDialog();
                if (_ventanaConfiguracionBD.DialogResult == DialogResult.OK)
                {
                    String cadenaConexionActual = BD.Properties.Settings.Default.ConexionBD;
                    // The stored string is read before saving, so the comparison below still sees
                    // the old value.
                    if (cadenaConexionActual != _ventanaConfiguracionBD.CadenaCodificacion)
                    {
                        EstablecerCadenaConexion(_ventanaConfiguracionBD.CadenaCodificacion);
                    }
                    cambioBD = (cadenaConexionActual != _ventanaConfiguracionBD.CadenaCodificacion);
                }
                _ventanaConfiguracionBD.Dispose();
                return cambioBD;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, Resources.MostrarVentanaBD);
                return false;
            }
        }

        #endregion
        #region Donde Conecta
        /// <summary>
        /// Establece la cadena de conexión con la base de datos actual para la entidad
        /// </summary>
        /// <param name="cadena">cadena de conexión correctamente codificada</param>
        public static void EstablecerCadenaConexion(String cadena)
        {
            // First updates the in-memory setting so the running process uses the new string. If
            // this fails, the error is ignored and the file is still written.
            try
            {
                BD.Properties.Settings.Default.PropertyValues["ConexionBD"].PropertyValue = cadena;
            }
            catch (Exception)
            {
            }

            // Rewrites the connection string in the executable's config file under the name the BD
            // settings read, encrypted with the named protected-configuration provider.
            Configuration cfg2 = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConnectionStringsSection conxSett = (ConnectionStringsSection)cfg2.GetSection("connectionStrings");
            // Remove comes before Add because adding an entry whose name already exists throws.
            conxSett.ConnectionStrings.Remove("BD.Properties.Settings.ConexionBD");
            conxSett.ConnectionStrings.Add(new ConnectionStringSettings("BD.Properties.Settings.ConexionBD", cadena));
            conxSett.SectionInformation.ProtectSection("PGProtectedConfigurationProvider");
            cfg2.AppSettings.SectionInformation.ForceSave = true;
            cfg2.Save(ConfigurationSaveMode.Modified);
            // Makes ConfigurationManager read the section again from the saved file instead of
            // using its cached copy.
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        /// Retorna una cadena de conexión correctamente codificada a partir de sus componentes
        /// </summary>
        /// <param name="servidor">servidor de la BBDD</param>
        /// <param name="bd">base de datos</param>
        /// <param name="usuario">identificador de usuario</param>
        /// <param name="password">password del usuario</param>
        /// <returns>cadena correctamente codificada si todos los parámetros son correctos o null 
        /// si hubo algún error o los parámetros son incorrectos</returns>
        public static String CrearCadenaConexion(String servidor, String bd, String usuario, String password)
        {
            // Server, database and user must not be empty, but the password may be empty or null.
            // Validation errors are shown in a message box and give null, so callers check for
            // null or empty.
            try
            {
                if (String.IsNullOrEmpty(servidor)) 
                    throw new ArgumentException(Resources.ErrorNombreServidorBDVacio); 
                if (String.IsNullOrEmpty(bd)) 
                    throw new ArgumentException(Resources.ErrorNombreBDVacio); 
                if (String.IsNullOrEmpty(usuario)) 
                    throw new ArgumentException(Resources.ErrorUsuarioBDVacio); 

                SqlConnectionStringBuilder cadenaConexion = new SqlConnectionStringBuilder();
                cadenaConexion.DataSource = servidor;
                cadenaConexion.UserID = usuario;
                cadenaConexion.Password = password;
                cadenaConexion.InitialCatalog = bd;
                // PersistSecurityInfo keeps the password inside ConnectionString.
                // ObtenerParametrosConexionDeCadena relies on this to read it back.
                cadenaConexion.PersistSecurityInfo = true;
                // Pooling is turned off, so every context opens its own physical connection.
                cadenaConexion.Pooling = false;
                cadenaConexion.MaxPoolSize = 300;
                return cadenaConexion.ConnectionString;
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.CrearCadenaConexionError + e.Message, Resources.CrearCadenaConexion, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        #endregion

        #region Leer Versión
        /// <summary>
        /// Lee la versión de la base de datos asociada a la BBDD indicada
        /// </summary>
        /// <param name="servidor">servidor de la BBDD</param>
        /// <param name="bd">base de datos</param>
        /// <param name="usuario">identificador de usuario</param>
        /// <param name="password">password del usuario</param>
        /// <returns>-1 si hubo un error, el número de versión + 1 si la base está totalmente actualizada o en blanco, o número de versión de la base de datos</returns>
        public static Int32 LeerVersionBD(String servidor, String bd, String usuario, String password)
        {
            // Returns -1 both for invalid parameters and for a failed read. See ObtenerVersionBD
            // for the meaning of the result.
            try
            {
                String cadenaConexion = CrearCadenaConexion(servidor, bd, usuario, password);
                if (String.IsNullOrEmpty(cadenaConexion))
                    return -1;
                else
                    return ObtenerVersionBD(cadenaConexion);
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.LeerVersionBDError + e.Message, Resources.LeerVersionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// Any error becomes null, the same as a missing version row.
        /// </summary>
        public static String LeerTipoBD()
        {
            String tipo = null;
            try
            {
                tipo = ObtenerTipoBD();
            }
            catch (Exception)
            {
            }
            return tipo;
        }

        /// <summary>
        /// Actualiza la base a última versión, o instala una base de datos en blanco usando el formato de la última base de datos
        /// </summary>
        /// <param name="servidor">Servidor seleccionado</param>
        /// <param name="bd">Base de datos</param>
        /// <param name="usuario">nombre de usuario</param>
        /// <param name="password">password</param>
        /// <param name="mensajes"></param>
        /// <returns></returns>
        public static Boolean ActualizarBD(String servidor, String bd, String usuario, String password, out Dictionary<Int32, List<String>> mensajes)
        {
            // Key -1 holds general messages. Other keys are the packed version of each applied
            // script and hold its messages.
            mensajes = new Dictionary<int, List<String>> { { -1, new List<string>() } };

            try
            {
                String cadenaConexion = CrearCadenaConexion(servidor, bd, usuario, password);
                if (String.IsNullOrEmpty(cadenaConexion))
                {
                    mensajes[-1].Add(Resources.ErrorParamsConexion);
                    return false;
                }
                else
                {
                    // This out call replaces the dictionary created above. Later general messages
                    // go into the new one.
                    Boolean res = AplicarActualizaciones(cadenaConexion, out mensajes);

                    // The image steps run even when the scripts failed. Each image that cannot be
                    // read is skipped silently and the others go on.
                    using (BDDataContext bdLinq = new BDDataContext(cadenaConexion))
                    {
                        // 1.0.65.4
                        var listaFormatosImagenes = new List<string> { "JPG", "PNG", "BMP", "EMF" };

                        // Generar los miniaturas de iconos de 32x32 píxeles a partir de las imagenes existentes
                        foreach (var iObj in bdLinq.PAC_Imagens.Where(i => listaFormatosImagenes.Contains(i.Formato.ToUpper())).Where(i => i.Icono32 == null))
                        {
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            try
                            {
                                // Icono32 is filled only where it is null, so running this again
                                // only processes new images.
                                Image imagen = Utilidades.GenerarBitmapDeImagen(Utilidades.LeerImagen(iObj), new Size(32, 32));
                                imagen.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                iObj.Icono32 = new System.Data.Linq.Binary(ms.GetBuffer());
                                // The thumbnail is released unless it is the cached source itself,
                                // which the size step below reads again.
                                if (imagen != iObj._ObjetoImagenCache)
                                    imagen.Dispose();
                            }
                            catch { }

                            ms.Close();
                        }
                        // All thumbnails are saved in a single SubmitChanges after the loop.
                        bdLinq.SubmitChanges();

                        // 1.0.67.1
                        // Obtener el tamaño de las imagenes no existentes
                        foreach (var iObj in bdLinq.PAC_Imagens.Where(i => listaFormatosImagenes.Contains(i.Formato.ToUpper())).Where(i => i.Imagen != null && i.TamX == null))
                        {
                            try
                            {
                                Image imagen = Utilidades.LeerImagen(iObj);
                                iObj.TamX = imagen.Width;
                                iObj.TamY = imagen.Height;
                            }
                            catch { }
                        }
                        bdLinq.SubmitChanges();
                        if (res)
                            mensajes[-1].Add(Resources._FGestionBD_ActualizacionBDOK);
                        else
                            mensajes[-1].Add(Resources.ErrorActualizandoBD);
                    }

                    // If there is no version row or Idioma is null, the exception is swallowed and
                    // no translation is applied.
                    try
                    {
                        using (BDDataContext bdLinq = new BDDataContext(cadenaConexion))
                        {
                            var ver = bdLinq.PGT_VersionBDs.FirstOrDefault();

                            Idioma.EnumIdioma idioma = (Idioma.EnumIdioma)ver.Idioma.Value;

                            // Si el idioma de la Base de Datos es distinto a Es tenemos que actualizar de nuevo
                            // los textos por los del idioma por si se ha instalado un cambio en los textos
                            if (idioma != Idioma.EnumIdioma.es)
                            {
                                // The translation is reapplied because updates may have reset
                                // texts to Spanish. Errors here are silent because messages are
                                // off.
                                TraducirBD(servidor, bd, usuario, password, idioma, false);

                                // Inserted at index 0 so it is listed before the update result.
                                mensajes[-1].Insert(0, Properties.Resources.SeHaAplicadoElParcheDeTraduccion);
                            }
                        }
                    }
                    catch { }

                    // The result reflects only the scripts, not the image or translation steps.
                    return res;
                }
            }
            catch (Exception e)
            {
                mensajes[-1].Add(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Crea una base de datos en blanco de la versión actual
        /// </summary>
        /// <param name="servidor">Servidor seleccionado</param>
        /// <param name="bd">Base de datos</param>
        /// <param name="usuario">nombre de usuario</param>
        /// <param name="password">password</param>
        /// <param name="mensajes"></param>
        /// <returns></returns>
        public static Boolean CrearBD(String servidor, String bd, String usuario, String password, out Dictionary<Int32, List<String>> mensajes)
        {
            // Creates the database from master, runs the creation script in it, and drops it again
            // if the script fails.
            mensajes = new Dictionary<int, List<String>> { { -1, new List<string>() } };

            try
            {
                if (String.IsNullOrEmpty(bd))
                {
                    mensajes[-1].Add(Resources.ErrorNombreBDVacio);
                    return false;
                }

                String cadenaConexion = CrearCadenaConexion(servidor, "master", usuario, password);
                if (String.IsNullOrEmpty(cadenaConexion))
                {
                    mensajes[-1].Add(Resources.ErrorParamsConexion);
                    return false;
                }
                
                using (System.Data.Linq.DataContext bdLinq = new System.Data.Linq.DataContext(cadenaConexion))
                {
                    // Doubling ']' keeps the name inside the bracketed identifier, so a name such
                    // as a]b becomes [a]]b].
                    String cmd = "CREATE DATABASE [" + bd.Replace("]", "]]") + "];";
                    bdLinq.ExecuteCommand(cmd);

                    cadenaConexion = CrearCadenaConexion(servidor, bd, usuario, password);
                    if (String.IsNullOrEmpty(cadenaConexion))
                    {
                        mensajes[-1].Add(Resources.ErrorParamsConexion);
                        return false;
                    }

                    // CrearNuevaBD replaces the message dictionary, so only its messages are
                    // returned.
                    if (!CrearNuevaBD(cadenaConexion, out mensajes))
                    {
                        using (System.Data.Linq.DataContext bdLinqBD = new System.Data.Linq.DataContext(cadenaConexion))
                        {
                            // Drops the just-created database so a failed creation leaves no
                            // partial database behind.
                            bdLinqBD.DeleteDatabase();
                        }
                        return false;
                    }
                    else
                        return true;
                }
            }
            catch (Exception e)
            {
                mensajes[-1].Add(e.Message);
                return false;
            }
        }

        #endregion

        #region General
        /// <summary>
        /// Comprueba si existe una determinada tabla en la base de datos
        /// </summary>
        /// <param name="servidor">nombre del servidor donde está la BBDD con la que se desea conectar</param>
        /// <param name="bd">catálogo de la BBDD con la que se desea conectar</param>
        /// <param name="usuario">el usuario con el que se va a hacer la conexión</param>
        /// <param name="password">el password de usuario</param>
        /// <param name="tabla">el nombre de la tabla a comprobar si existe en la BBDD</param>
        /// <returns>True si existe la tabla, false en caso contrario</returns>
        public static bool ExisteTabla(String servidor, String bd, String usuario, String password, String tabla)
        {
            // Returns false for invalid parameters, for connection errors and when the table is
            // missing. Only errors from this method itself are shown in a message box.
            try
            {
                String cadenaConexion = CrearCadenaConexion(servidor, bd, usuario, password);
                if (String.IsNullOrEmpty(cadenaConexion))
                    return false;
                else
                    return ExisteTablaBD(new System.Data.Linq.DataContext(cadenaConexion), tabla);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.ActualizacionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        #region General BBDD

        /// <summary>
        /// Ejecutar un script de SQL en una base de datos
        /// </summary>
        /// <param name="bd">conexión con la bases de datos a actualizar</param>
        /// <param name="script">texto con el script de SQL a ejecutar</param>
        public static void EjecutarScript(System.Data.Linq.DataContext bd, String script)
        {
            // Line endings are made uniform first, so CRLF scripts split the same way. The
            // separator is a line holding only the text "GO" (spaces or tabs around it allowed),
            // matched case-sensitively. Blank pieces are dropped.
            String[] comandos = Regex.Split(script.Replace("\r\n", "\n"), @"^[ \t]*GO[ \t]*$", RegexOptions.Multiline).Where(x => !String.IsNullOrWhiteSpace(x)).ToArray();

            try
            {
                // Commands run in order. A failure stops the rest and is rethrown with its stack,
                // so the caller's transaction can roll back.
                foreach (String comando in comandos)
                {
                    bd.ExecuteCommand(comando);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Comprobaciones

        /// <summary>
        /// Comprueba si se puede actualizar la base de datos indicada, no comprueba versiones
        /// </summary>
        /// <param name="servidor"></param>
        /// <param name="bd"></param>
        /// <param name="usuario"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static Boolean HayActualizacionesBDDisponibles(String servidor, String bd, String usuario, String password)
        {
            // Returns true when the highest bundled script key is at least the current version,
            // including when they are equal. Returns false when the version cannot be read.
            try
            {
                if (String.IsNullOrEmpty(servidor))
                    throw new ArgumentException(Resources.ErrorNombreServidorBDVacio);
                if (String.IsNullOrEmpty(bd))
                    throw new ArgumentException(Resources.ErrorNombreBDVacio);
                if (String.IsNullOrEmpty(usuario))
                    throw new ArgumentException(Resources.ErrorUsuarioBDVacio);

                int versionActual = LeerVersionBD(servidor, bd, usuario, password);

                if (versionActual == -1)
                    return false;
                else
                {
                    // Is -1 when no scripts are bundled, which is below any valid version and so
                    // gives false.
                    int versionLeida = LeerMaximaVersionDisponible();
                    return versionLeida >= versionActual;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.CrearCadenaConexionError + e.Message, Resources.CrearCadenaConexion, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Indica si se puede acceder a una base de datos con la cadena de conexión actual
        /// </summary>
        /// <returns>true si se puede establecer conexión a la base de datos, false en caso contrario</returns>
        public static bool PuedeConectarConBD()
        {
            try
            {
                // Uses the default connection string of BDDataContext.
                return ComprobarTablas(new BDDataContext());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Indica si se puede acceder a una base de datos con la cadena de conexión actual
        /// </summary>
        /// <param name="cadenaConexion">La cadena de conexión</param>
        /// <returns>true si se puede establecer conexión a la base de datos, false en caso contrario</returns>
        public static bool PuedeConectarConBD(string cadenaConexion)
        {
            try
            {
                return ComprobarTablas(new System.Data.Linq.DataContext(cadenaConexion));
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Auxiliares
        /// <summary>
        /// Obtiene los parámetros de la conexión actual
        /// </summary>
        /// <param name="cadenaConexion">Cadena de conexión a desglosar</param>
        /// <param name="servidor"></param>
        /// <param name="bd"></param>
        /// <param name="usuario"></param>
        /// <param name="password"></param>
        public static void ObtenerParametrosConexionDeCadena(String cadenaConexion, out String servidor, out String bd, out String usuario, out String password)
        {
            // Throws if the string is malformed. Missing keys come back as empty strings.
            SqlConnectionStringBuilder cadena = new SqlConnectionStringBuilder(cadenaConexion);
            servidor = cadena.DataSource;
            bd = cadena.InitialCatalog;
            usuario = cadena.UserID;
            password = cadena.Password;
        }

        /// <summary>
        /// Obtiene los parámetros de la conexión actual
        /// </summary>
        /// <param name="servidor"></param>
        /// <param name="bd"></param>
        /// <param name="usuario"></param>
        /// <param name="password"></param>
        public static void ObtenerParametrosConexionDeCadena(out String servidor, out String bd, out String usuario, out String password)
        {
            // The password is present only when PersistSecurityInfo was true in the stored string.
            ObtenerParametrosConexionDeCadena(BD.Properties.Settings.Default.ConexionBD, out servidor, out bd, out usuario, out password);
        }

        /// <summary>
        /// Método para traducir los datos de la base de datos en base al idioma de la base de datos en la tabla de relevancias
        /// </summary>
        /// <param name="servidor">Cadena de servidor</param>
        /// <param name="bd">Cadena de base de datos</param>
        /// <param name="usuario">Cadena de usuario</param>
        /// <param name="password">Cadena de password</param>
        /// <param name="idioma">Idioma a aplicar; si no se indica se usa el de la base de datos</param>
        /// <param name="MostrarMensajes">Indica si se muestran los mensajes del resultado</param>
        public static void TraducirBD(String servidor, String bd, String usuario, String password, Idioma.EnumIdioma? idioma, bool MostrarMensajes)
        {
            // If the parameters are invalid the connection string is null, the message is shown by
            // CrearCadenaConexion, and the first query fails.
            BDDataContext bdLinq = new BDDataContext(CrearCadenaConexion(servidor, bd, usuario, password));

            Idioma.EnumIdioma enumIdioma;

            // With no language given, the language stored in the database is used. A missing row
            // or null value falls back to Spanish.
            if (!idioma.HasValue)
            {
                try
                {
                    var ver = bdLinq.PGT_VersionBDs.FirstOrDefault();

                    enumIdioma = (Idioma.EnumIdioma)ver.Idioma.Value;
                }
                catch(Exception)
                {
                    enumIdioma = Idioma.EnumIdioma.es;
                }
            }
            else
            {
                enumIdioma = idioma.Value;
            }

            // For example pt_pt looks up "Traduccion_pt_pt".
            String nombreRecursoTraduccion = "Traduccion_" + enumIdioma.ToString();

            String traduccion = Resources.ResourceManager.GetString(nombreRecursoTraduccion);

            // Si no existe el recurso de traduccion salimos
            if (traduccion == null)
                return;

            try
            {
                // The texts and the stored language change together or not at all.
                using (System.Transactions.TransactionScope scope = new TransactionScope())
                {
                    EjecutarScript(bdLinq, traduccion);
                    // The numeric enum value is stored, which CadenaToEnumIdioma-independent
                    // readers cast back.
                    bdLinq.ExecuteCommand(String.Format("UPDATE PGT_VersionBD SET Idioma = {0}", (int)enumIdioma));

                    scope.Complete();
                }

                if (MostrarMensajes)
                {
                    MessageBox.Show(Resources.GestionBD_LaInformacionDeLaBaseDeDatosSeHaTraducidoCorre_Etc,
                    Resources.GestionBD_TraduccionDeBaseDeDatos,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception)
            {
                // Errors are always swallowed. When messages are off, the caller gets no sign of
                // failure.
                if (MostrarMensajes)
                {
                    MessageBox.Show(Resources.GestionBD_SeHanProducidoErroresAlTraducirLaBaseDeDatos,
                    Resources.GestionBD_TraduccionDeBaseDeDatos,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Auxiliares BBDD
        /// <summary>
        /// Comprueba si en la base de datos existen las tablas guardadas en la entidad
        /// </summary>
        /// <returns></returns>
        private static Boolean ComprobarTablas(System.Data.Linq.DataContext dc)
        {
            try
            {
                // TOP 0 returns no rows. It only proves that PGT_Perfil exists and can be read
                // through the mapping.
                var resultado = dc.ExecuteQuery<BD.PGT_Perfil>("SELECT TOP 0 * FROM PGT_Perfil").FirstOrDefault();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps the dialog's connection and version in static fields shared by the whole process.
        /// </summary>
        internal static void GuardarInfoDialog(String servidor, String bd, String usuario, String password, int version)
        {
            _CadenaConexion = CrearCadenaConexion(servidor, bd, usuario, password);
            _Version = version;
        }

        internal static List<string> LeerListaBdUsuario(string servidor, string usuario, string password)
        {
            try
            {
                // Connects to master to list databases. Returns null, not an empty list, on
                // invalid parameters or errors.
                String cadenaConexion = CrearCadenaConexion(servidor, "master", usuario, password);
                if (String.IsNullOrEmpty(cadenaConexion))
                    return null;
                List<string> bDUsuario = new List<string>();
                using (System.Data.Linq.DataContext bdLinq = new System.Data.Linq.DataContext(cadenaConexion))
                {
                    // A short timeout keeps the dialog from freezing on an unreachable server.
                    bdLinq.CommandTimeout = 2;   // 2 segundos
                    // dbid 1 to 4 are SQL Server's system databases, so only user databases are
                    // listed.
                    bDUsuario.AddRange(bdLinq.ExecuteQuery<string>("SELECT name FROM dbo.sysdatabases WHERE dbid >= 5 ORDER BY name"));
                }
                return bDUsuario;
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.LeerTodasBDError + e.Message, Resources.LeerTodasBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Comprueba si existe un determinado objeto en la base de datos
        /// </summary>
        /// <param name="bd">conexión con la base de datos</param>
        /// <param name="tabla">Nombre del objeto a buscar en la base de datos</param>
        /// <returns>Indica si la tabla existe o no</returns>
        private static bool ExisteTablaBD(System.Data.Linq.DataContext bd, String tabla)
        {
            try
            {
                List<string> tablasBD = new List<string>();
                // The name is sent as a query parameter, and null is searched as an empty string.
                // Only user tables (xtype 'U') count.
                tablasBD.AddRange(bd.ExecuteQuery<string>("SELECT name FROM sysobjects WHERE xtype = 'U' AND Name = {0}", tabla ?? String.Empty));
                return tablasBD.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Obtiene la versión de la base de datos ubicada en la cadena de conexión
        /// </summary>
        /// <param name="cadenaConexion">cadena de conexión</param>
        /// <returns>-1 si hubo un error, el número de versión + 1 si la base está completamente actualizada o en blanco, o número de versión de la base de datos</returns>
        private static Int32 ObtenerVersionBD(String cadenaConexion)
        {

            // InvalidDataException marks a database without the version table. It returns -1
            // without a message, while other connection errors are shown.
            try
            {
                BDDataContext bd = new BDDataContext(cadenaConexion);
                if (!ExisteTablaBD(bd, "PGT_VersionBD"))
                    throw new InvalidDataException(Resources.LeerVersionBDNoEstructura);
                else
                {
                    try
                    {
                        // An empty version table counts as an error.
                        if (bd.PGT_VersionBDs.Count() == 0)
                            throw new InvalidDataException(Resources.LeerVersionBDNoVersion);

                        // Only the first row is used. The round trip turns legacy short integers
                        // into packed form.
                        return GetVersionDesdeString(GetVersionCompletaDesdeEntero(bd.PGT_VersionBDs.Select(x => x.Version).First()));
                    }
                    catch (Exception)
                    {
                        return -1;
                    }
                }
            }
            catch (Exception Ex)
            {
                if (!(Ex is InvalidDataException))
                    MessageBox.Show(Resources.LeerVersionBDError + Ex.Message, Resources.LeerVersionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
        }

        /// <summary>
        /// Obtiene el tipo de base de datos ubicada en la cadena de conexión
        /// </summary>
        /// <returns>null si hubo un error o el tipo</returns>
        private static String ObtenerTipoBD()
        {
            try
            {
                // Uses the default connection string of BDDataContext.
                BDDataContext bd = new BDDataContext();
                if (!ExisteTablaBD(bd, "PGT_VersionBD"))
                    throw new InvalidDataException(Resources.LeerVersionBDNoEstructura);
                else
                {
                    try
                    {
                        var version = bd.PGT_VersionBDs.FirstOrDefault();
                        if (version == null) return null;
                        return version.Tipo;
                    }
                    catch (Exception)
                    {
                        // Fallback when the mapped entity cannot be read, for example when the
                        // table does not match the mapping. Only Tipo is read.
                        return bd.ExecuteQuery<String>("SELECT Tipo FROM PGT_VersionBD").First();
                    }
                }
            }
            catch (Exception Ex)
            {
                if (!(Ex is InvalidDataException))
                    MessageBox.Show(Resources.LeerVersionBDError + Ex.Message, Resources.LeerVersionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }
        }

        /// <summary>
        /// Aplica las actualizaciones correspondientes a la base de datos
        /// </summary>
        /// <param name="cadenaConexion">cadena de conexión</param>
        /// <param name="version">versión a actualizar</param>
        /// <param name="listaMensajes"></param>
        /// <returns></returns>
        private static Boolean AplicarActualizaciones(String cadenaConexion, Int32 version, out Dictionary<Int32, List<String>> listaMensajes)
        {
            listaMensajes = new Dictionary<int, List<String>> { { -1, new List<string>() } };

            // -1 means the version could not be read, so nothing is applied.
            if (version == -1)
            {
                listaMensajes[-1].Add(Resources.ActualizacionBDEstructuraIncorrecta);
                return false;
            }

            // Check classes are loaded by reflection from InterfazBD.dll and need a public
            // parameterless constructor. A check is used only if its Version equals a script key
            // exactly.
            SortedDictionary<string, Type> listaClases = LeerEnsamblado.LeerSubClasesFichero("InterfazBD.dll", typeof(ComprobarBD));

            List<ComprobarBD> listaComprobacionesBD = new List<ComprobarBD>();

            foreach (Type tipoClase in listaClases.Values)
            {
                ComprobarBD comprobarBD = (ComprobarBD) Activator.CreateInstance(tipoClase);
                listaComprobacionesBD.Add(comprobarBD);
            }

            SortedDictionary<Int32, String> listaActualizaciones = BuscarScriptsActualizacionBD();
            foreach (KeyValuePair<Int32, String> item in listaActualizaciones)
            {
                // Every script whose key is at least the current version is applied, in ascending
                // key order from the sorted dictionary. A script keyed with the current version is
                // run too.
                if (version <= item.Key)
                {
                    List<String> listaComprobaciones = new List<String>();

                    // El tiempo máximo para ejecutar el parche es de 30 minutos
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TimeSpan(0, 30, 0)))
                    {
                        using (BDDataContext bdLinq = new BDDataContext(cadenaConexion))
                        {
                            ComprobarBD comprobacion = listaComprobacionesBD.FirstOrDefault(x => x.Version == item.Key);
                            if (comprobacion != null)
                            {
                                try
                                {
                                    comprobacion.EjecutarCodigoPRE(bdLinq);
                                    // Messages are read after PRE and again after POST. If
                                    // DaListaMensajes does not reset its list, earlier messages
                                    // show up twice.
                                    listaComprobaciones.AddRange(comprobacion.DaListaMensajes());
                                }
                                catch (Exception e)
                                {
                                    throw new Exception(String.Format("Error ejecutando Acción_PRE script con Key {0}: {1}", item.Key, e.Message));
                                }
                            }

                            try
                            {
                                EjecutarScript(bdLinq, item.Value);
                            }
                            catch (Exception e)
                            {
                                throw new Exception(String.Format("Error ejecutando script con Key {0}: {1}", item.Key, e.Message));
                            }

                            if (comprobacion != null)
                            {
                                try
                                {
                                    comprobacion.EjecutarCodigoPOST(bdLinq);
                                    listaComprobaciones.AddRange(comprobacion.DaListaMensajes());
                                }
                                catch (Exception e)
                                {
                                    throw new Exception(String.Format("Error ejecutando Acción_POST script con Key {0}: {1}", item.Key, e.Message));
                                }
                            }
                        }

                        scope.Complete();
                        listaComprobaciones.Add(String.Format(Resources.ActualizacionBaseDeDatosAVersion0OK, GetVersionCompletaDesdeEntero(item.Key + 1)));
                        listaMensajes[item.Key] = listaComprobaciones;
                    }
                    // Lets the UI process pending messages between scripts, since the whole update
                    // runs on the calling thread.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            // Reaching here means every pending script succeeded. Failures leave by an exception
            // that the overload below catches.
            return true;
        }

        /// <summary>
        /// Aplica las actualizaciones correspondientes a la base de datos
        /// </summary>
        /// <param name="cadenaConexion">cadena de conexión</param>
        /// <param name="listaMensajes"></param>
        /// <returns></returns>
        private static Boolean AplicarActualizaciones(String cadenaConexion, out Dictionary<Int32, List<String>> listaMensajes)
        {
            listaMensajes = new Dictionary<int, List<String>> { { -1, new List<string>() } };

            try
            {
                // If the version cannot be read it is -1, and the overload reports the structure
                // as incorrect.
                Int32 version = ObtenerVersionBD(cadenaConexion);
                return AplicarActualizaciones(cadenaConexion, version, out listaMensajes);
            }
            catch (Exception e)
            {
                listaMensajes[-1].Add(Resources.ActualizacionBD + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Crea una nueva bd
        /// </summary>
        /// <param name="cadenaConexion"></param>
        /// <param name="listaMensajes"></param>
        /// <returns></returns>
        private static Boolean CrearNuevaBD(String cadenaConexion, out Dictionary<Int32, List<String>> listaMensajes)
        {
            listaMensajes = new Dictionary<int, List<String>> { { -1, new List<string>() } };

            try
            {
                // The whole creation script runs in one transaction, so a failure leaves the new
                // database empty, ready to be dropped.
                String script = Resources.ResourceManager.GetString("ScriptCreacion");
                using (TransactionScope scope = new TransactionScope())
                {
                    using (BDDataContext bdLinq = new BDDataContext(cadenaConexion))
                    {
                        EjecutarScript(bdLinq, script);
                    }
                    scope.Complete();
                }
                return true;
            }
            catch (Exception e)
            {
                listaMensajes[-1].Add(Resources.CreacionBD + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Lee la máxima versión disponible en la aplicación para actualizar una base de datos
        /// </summary>
        /// <returns></returns>
        internal static Int32 LeerMaximaVersionDisponible()
        {
            // Returns the highest packed key, or -1 when no script resources exist.
            SortedDictionary<Int32, String> listaActualizaciones = BuscarScriptsActualizacionBD();
            if (listaActualizaciones.Count == 0)
                return -1;
            else
                return listaActualizaciones.Keys.Max();
        }

        /// <summary>
        /// Finds update scripts named like "ActualizacionDesdeVersion{v}_{uu}_{ff}", for example
        /// v=1, update=2, fix=3 gives "ActualizacionDesdeVersion1_02_03", keyed as the packed
        /// "1.2.3".
        /// </summary>
        private static SortedDictionary<Int32, String> BuscarScriptsActualizacionBD()
        {
            SortedDictionary<Int32, String> listaActualizaciones = new SortedDictionary<int, string>();
            try
            {
                Boolean existeArchivoActualizacion = false;
                Boolean existeArchivosActualizacionVersion = false;
                // Fixes start at 1 and stop at the first gap. Updates start at 0. A version whose
                // update 00 has no fix 01 ends the whole search, so numbering must have no gaps at
                // those points. A missing fix 01 in a later update only skips that update.
                for (int version = 1; version < 1000; version++)
                {
                    existeArchivosActualizacionVersion = false;
                    for (int update = 0; update < 1000; update++)
                    {
                        existeArchivoActualizacion = false;
                        for (int fix = 1; fix < 1000; fix++)
                        {
                            string id = String.Format("{0}_{1:D2}_{2:D2}", version, update, fix);

                            string script = Resources.ResourceManager.GetString("ActualizacionDesdeVersion" + id);

                            if (script == null)
                            {
                                if (fix != 1)
                                    break;
                                else
                                {
                                    existeArchivoActualizacion = true;
                                    break;
                                }
                            }
                            // Fix or update numbers above 255 overflow into the next byte of the
                            // key and can collide with other keys.
                            listaActualizaciones[GetVersionDesdeString(String.Format("{0}.{1}.{2}", version, update, fix))] = script;
                        }
                        if (existeArchivoActualizacion && update == 0)
                        {
                            existeArchivosActualizacionVersion = true;
                            break;
                        }
                    }
                    if (existeArchivosActualizacionVersion)
                        break;
                }

                // Este existían antes de poder leer la versión completa en cada script
                string clave = "ActualizacionDesdeVersion1_01_10_1";
                string script_1_01_10_1 = Resources.ResourceManager.GetString(clave);
                if (script_1_01_10_1 != null)
                    listaActualizaciones[GetVersionDesdeString("1.1.10.1")] = script_1_01_10_1;

                clave = "ActualizacionDesdeVersion1_01_11_0";
                string script_11 = Resources.ResourceManager.GetString(clave);
                if (script_11 != null)
                    listaActualizaciones[GetVersionDesdeString("1.1.11.0")] = script_11;

                clave = "ActualizacionDesdeVersion1_01_11_1";
                string script_111 = Resources.ResourceManager.GetString(clave);
                if (script_111 != null)
                    listaActualizaciones[GetVersionDesdeString("1.1.11.1")] = script_111;

                clave = "ActualizacionDesdeVersion1_01_11_2";
                string script_112 = Resources.ResourceManager.GetString(clave);
                if (script_112 != null)
                    listaActualizaciones[GetVersionDesdeString("1.1.11.2")] = script_112;

                clave = "ActualizacionDesdeVersion1_01_11_3";
                string script_113 = Resources.ResourceManager.GetString(clave);
                if (script_113 != null)
                    listaActualizaciones[GetVersionDesdeString("1.1.11.3")] = script_113;
            }
            catch (Exception)
            {
            }
            // Any error during the search returns the scripts found so far.
            return listaActualizaciones;
        }
        #endregion
    }
}
