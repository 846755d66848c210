/*
 * Tests GestionBD operations against databases named by S.CrearBD or S.CrearBDVacia: creation,
 * version reading, the update scripts and their checks, translation, table and connection checks,
 * GO-separated scripts and connection strings. The update tests first set PGT_VersionBD back to an
 * older version or language through a data context and seed rows. They then run GestionBD and read
 * the results back through a new context. Message dictionaries are keyed by integer version, and
 * key -1 holds the general messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BD;
using InterfazBD.Properties;
using Xunit;
using S = InterfazBD.Tests.Servidor;

namespace InterfazBD.Tests
{
    // Trabajos de GestionBD contra el sustituto de SQL Server
    public class BaseDatosTests
    {
        /// <summary>
        /// Integer version written into PGT_VersionBD so that ActualizarBD has every later script
        /// left to run.
        /// </summary>
        const int Version_1_0_1 = 16777472;

        /// <summary>
        /// Reads the stored version integer. The tests expect -1 from a database made by
        /// S.CrearBDVacia.
        /// </summary>
        static int Version(string bd) => GestionBD.LeerVersionBD(S.Nombre, bd, S.Usuario, S.Password);

        [Fact]
        public void CrearBD_SeListaYTieneLaUltimaVersion()
        {
            string bd = S.CrearBD("Nueva");

            Assert.Contains(bd, GestionBD.LeerListaBdUsuario(S.Nombre, S.Usuario, S.Password));
            // A new database is stamped one above LeerMaximaVersionDisponible, which is why no
            // updates remain for it.
            Assert.Equal(GestionBD.LeerMaximaVersionDisponible() + 1, Version(bd));
            Assert.Equal("1.1.11.3", GestionBD.GetVersionCompletaDesdeEntero(Version(bd)));
            Assert.False(GestionBD.HayActualizacionesBDDisponibles(S.Nombre, bd, S.Usuario, S.Password));
        }

        [Fact]
        public void CrearBD_NombreVacioOExistente_NoCreaNiCambiaNada()
        {
            Dictionary<int, List<string>> mensajes;
            // An empty name is rejected before anything is created, and the error text goes under
            // key -1.
            Assert.False(GestionBD.CrearBD(S.Nombre, "", S.Usuario, S.Password, out mensajes));
            Assert.Contains(Resources.ErrorNombreBDVacio, mensajes[-1]);

            string bd = S.CrearBD("Existe");
            using (var dc = S.Contexto(bd))
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Tipo = {0}", "Propia");

            // The Tipo value "Propia" written above must survive this call, which proves the
            // existing database was not recreated or overwritten.
            Assert.False(GestionBD.CrearBD(S.Nombre, bd, S.Usuario, S.Password, out mensajes));
            Assert.NotEmpty(mensajes[-1]);
            using (var dc = S.Contexto(bd))
                Assert.Equal("Propia", dc.PGT_VersionBDs.Single().Tipo);
        }

        [Fact]
        public void LeerVersionBD_YActualizacionesPendientes()
        {
            string vacia = S.CrearBDVacia();
            Assert.Equal(-1, Version(vacia));
            Assert.False(GestionBD.HayActualizacionesBDDisponibles(S.Nombre, vacia, S.Usuario, S.Password));

            string bd = S.CrearBD("Version");
            int maxima = GestionBD.LeerMaximaVersionDisponible();
            using (var dc = S.Contexto(bd))
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Version = {0}", maxima);
            // Lowering the version to exactly LeerMaximaVersionDisponible is enough for updates to
            // be reported as pending.
            Assert.Equal(maxima, Version(bd));
            Assert.True(GestionBD.HayActualizacionesBDDisponibles(S.Nombre, bd, S.Usuario, S.Password));
        }

        [Fact]
        public void ActualizarBD_AplicaLosScriptsYLasComprobaciones()
        {
            string bd = S.CrearBD("Actualizar");
            var png = new MemoryStream();
            // A 64 by 48 PNG, so that the update has an image to fill TamX, TamY and the 32 by 32
            // Icono32 from.
            new Bitmap(64, 48).Save(png, System.Drawing.Imaging.ImageFormat.Png);
            using (var dc = S.Contexto(bd))
            {
                // English is set so the translated group names checked later come out in English,
                // for example "Supervisors" for group -3.
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Version = {0}, Idioma = {1}", Version_1_0_1, (int)GestionBD.Idioma.EnumIdioma.en);
                var config = dc.PGT_Configuracions.Single(x => x.ID == 1).Configuracion;
                // The configuration XML is edited in memory and written back as text. The update
                // is expected to turn "Inmediato" into "CadaXDias" and add HoraNotificacionDiaria
                // 23.
                config.Element("PeriodicidadNotificacion").Value = "Inmediato";
                config.Element("EmailNotificacionDestino").Value = "avisos@fenbenia.es";
                dc.ExecuteCommand("UPDATE PGT_Configuracion SET Configuracion = {0} WHERE ID = 1", config.ToString());
                dc.SBA_TipoMotivoAccions.InsertOnSubmit(new SBA_TipoMotivoAccion { ID = 1, Nombre = "Aseo", IDTipoAccion = 7 });
                var persona = new PAC_Persona { NombreCompleto = "Ana", TelefonoFijo = "911", TelefonoMovil = "600" };
                dc.PAC_Personas.InsertOnSubmit(persona);
                dc.PAC_Imagens.InsertOnSubmit(new PAC_Imagen { Formato = "png", Imagen = png.ToArray() });
                // This first submit is needed so persona.ID is set before the contact and worker
                // rows below reference it.
                dc.SubmitChanges();
                dc.CLI_Cliente_Contactos.InsertOnSubmit(new CLI_Cliente_Contacto { IDCliente = 3, IDPersona = persona.ID });
                dc.TRA_Trabajadors.InsertOnSubmit(new TRA_Trabajador { IDPersona = persona.ID, IDGrupoTrabajador = -10 });
                dc.SubmitChanges();
            }

            Dictionary<int, List<string>> mensajes;
            Assert.True(GestionBD.ActualizarBD(S.Nombre, bd, S.Usuario, S.Password, out mensajes));

            Assert.Equal("1.1.11.3", GestionBD.GetVersionCompletaDesdeEntero(Version(bd)));
            // Eleven version keys besides the general key -1 receive messages during this update.
            Assert.Equal(11, mensajes.Keys.Count(k => k != -1));
            Assert.Contains(string.Format(Resources.ActualizacionBaseDeDatosAVersion0OK, "1.1.11.3"), mensajes[GestionBD.GetVersionDesdeString("1.1.11.2")]);
            Assert.Equal(new[] { Resources.SeHaAplicadoElParcheDeTraduccion, Resources._FGestionBD_ActualizacionBDOK }, mensajes[-1]);
            using (var dc = S.Contexto(bd))
            {
                var config = dc.PGT_Configuracions.Single(x => x.ID == 1).Configuracion;
                Assert.Equal("CadaXDias", config.Element("PeriodicidadNotificacion").Value);
                Assert.Equal("23", config.Element("HoraNotificacionDiaria").Value);

                var grupos = dc.TRA_GrupoTrabajadors.ToDictionary(x => x.ID);
                // After the update, groups -3 and -5 map to worker type -1, group -10 maps to -2
                // and group -7 maps to -3. The worker in group -10 therefore ends with type -2.
                Assert.Equal(new int?[] { -1, -1, -2, -3 }, new[] { -3, -5, -10, -7 }.Select(id => grupos[id].IDTipoTrabajador));
                Assert.True(grupos[-3].EsSupervisorLocal);
                Assert.False(grupos[-5].EsSupervisorLocal);
                Assert.Equal("Supervisors", grupos[-3].Nombre);
                Assert.Equal(-2, dc.TRA_Trabajadors.Single().IDTipoTrabajador);

                var motivo = dc.SBA_TipoMotivoAccions.Single();
                Assert.True(motivo.Activo && motivo.RealizarEnHabitacion);
                // The update copies the reason's IDTipoAccion 7 into the link row for worker type
                // -1.
                Assert.Equal(7, motivo.SBA_TipoMotivoAccion_TipoTrabajadors.Single(x => x.IDTipoTrabajador == -1).IDTipoAccion);

                // The person's landline and mobile numbers each become a separate row, named "Ana
                // (Fijo)" and "Ana (Móvil)", ordered here by TipoTelefono.
                var telefonos = dc.PAC_TelefonosContactosClientes.OrderBy(x => x.TipoTelefono).ToList();
                Assert.Equal(new[] { "Ana (Fijo)", "Ana (Móvil)" }, telefonos.Select(x => x.Nombre));
                Assert.Equal(new[] { "911", "600" }, telefonos.Select(x => x.Telefono));

                var imagen = dc.PAC_Imagens.Single();
                Assert.Equal(new int?[] { 64, 48 }, new[] { imagen.TamX, imagen.TamY });
                using (var icono = Image.FromStream(new MemoryStream(imagen.Icono32.ToArray())))
                    Assert.Equal(new Size(32, 32), icono.Size);
            }
        }

        [Fact]
        public void ActualizarBD_UnScriptQueFallaDeshaceSuPaso()
        {
            string bd = S.CrearBD("Falla");
            using (var dc = S.Contexto(bd))
            {
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Version = {0}", Version_1_0_1);
                // With PGT_Configuracion gone, the run stops at 1.1.9, and ActualizarBD returns
                // false.
                dc.ExecuteCommand("DROP TABLE PGT_Configuracion");
            }

            Dictionary<int, List<string>> mensajes;
            Assert.False(GestionBD.ActualizarBD(S.Nombre, bd, S.Usuario, S.Password, out mensajes));

            // Los scripts anteriores a 1.1.9 quedan; el de 1.1.9 (cuya comprobación falla) se deshace
            Assert.Equal(GestionBD.GetVersionDesdeString("1.1.8.1"), Version(bd));
            Assert.True(mensajes.ContainsKey(GestionBD.GetVersionDesdeString("1.1.8")));
            // The general messages name the failing step by its integer version.
            Assert.Contains(mensajes[-1], m => m.Contains(GestionBD.GetVersionDesdeString("1.1.9").ToString()));
            Assert.Contains(Resources.ErrorActualizandoBD, mensajes[-1]);
        }

        [Fact]
        public void MigrarDisparosAActividades_UnFalloNoSeDaPorBueno()
        {
            string bd = S.CrearBD("Disparos");
            using (var dc = S.Contexto(bd))
            {
                // Un aviso de terminal sin origen
                dc.ExecuteCommand("INSERT INTO SBA_Aviso (ID, IDTipoOrigen, IDOrigen) VALUES ({0}, {1}, NULL)", 1, (int)TipoTelefono.TERMINAL);
                // The check class is called directly on the context, so the test sees the
                // exception itself rather than a result flag.
                Assert.Throws<InvalidOperationException>(() => new Clases.Acciones_ActualizacionBD.ComprobarActualizacionV1_1_11_2().MigrarDisparosAActividades(dc));
            }
        }

        [Fact]
        public void TraducirBD_CambiaTextosEIdiomaJuntos()
        {
            string bd = S.CrearBD("Traducir");

            // The stored language and the texts change in the same call: French gives "Infirmier"
            // for worker type -2.
            GestionBD.TraducirBD(S.Nombre, bd, S.Usuario, S.Password, GestionBD.Idioma.EnumIdioma.fr, false);
            using (var dc = S.Contexto(bd))
            {
                Assert.Equal((int)GestionBD.Idioma.EnumIdioma.fr, dc.PGT_VersionBDs.Single().Idioma);
                Assert.Equal("Infirmier", dc.SBA_TipoTrabajadors.Single(x => x.ID == -2).Nombre);
                // Catalan is stored here so the null-language call below must read it from the
                // database and produce "Metges" for group -7.
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Idioma = {0}", (int)GestionBD.Idioma.EnumIdioma.ca);
            }

            // Sin idioma se usa el guardado en la base de datos
            GestionBD.TraducirBD(S.Nombre, bd, S.Usuario, S.Password, null, false);
            using (var dc = S.Contexto(bd))
                Assert.Equal("Metges", dc.TRA_GrupoTrabajadors.Single(x => x.ID == -7).Nombre);
        }

        [Fact]
        public void ExisteTablaYPuedeConectar()
        {
            string bd = S.CrearBD("Tablas");
            Assert.True(GestionBD.ExisteTabla(S.Nombre, bd, S.Usuario, S.Password, "PGT_VersionBD"));
            Assert.False(GestionBD.ExisteTabla(S.Nombre, bd, S.Usuario, S.Password, "NoExiste"));

            Assert.True(GestionBD.PuedeConectarConBD(S.Cadena(bd)));
            // The empty database exists, yet it does not count as connectable.
            Assert.False(GestionBD.PuedeConectarConBD(S.Cadena(S.CrearBDVacia())));
            Assert.False(GestionBD.PuedeConectarConBD(GestionBD.CrearCadenaConexion(S.Nombre, bd, S.Usuario, "mala")));
        }

        [Fact]
        public void EjecutarScript_SeparaPorGO()
        {
            string bd = S.CrearBDVacia();
            using (var dc = new System.Data.Linq.DataContext(S.Cadena(bd)))
            {
                // Three statements separated by GO lines. The brackets and dbo. prefixes must be
                // accepted, and two rows must result.
                GestionBD.EjecutarScript(dc, "CREATE TABLE [dbo].[Prueba] ([ID] INT NOT NULL PRIMARY KEY)\r\nGO\r\nINSERT INTO [dbo].[Prueba] ([ID]) VALUES (1)\r\nGO\r\nINSERT INTO [dbo].[Prueba] ([ID]) VALUES (2)");
                Assert.Equal(2, dc.ExecuteQuery<int>("SELECT COUNT(*) FROM Prueba").Single());
                // Una línea que acaba en una palabra terminada en GO no separa
                GestionBD.EjecutarScript(dc, "INSERT INTO [dbo].[Prueba] ([ID]) SELECT 3 AS CODIGO\nWHERE 1 = 1\nGO");
                Assert.Equal(3, dc.ExecuteQuery<int>("SELECT COUNT(*) FROM Prueba").Single());
                // A statement that fails makes EjecutarScript throw rather than return.
                Assert.ThrowsAny<Exception>(() => GestionBD.EjecutarScript(dc, "INSERT INTO [dbo].[NoExiste] ([ID]) VALUES (1)"));
            }
        }

        [Fact]
        public void CadenaDeConexion_IdaYVuelta()
        {
            // A server with a port after a comma and an empty password must come back unchanged
            // from the parsed connection string.
            string cadena = GestionBD.CrearCadenaConexion("servidor,1500", "Datos", "usuario", "");
            string servidor, bd, usuario, password;
            GestionBD.ObtenerParametrosConexionDeCadena(cadena, out servidor, out bd, out usuario, out password);
            Assert.Equal(new[] { "servidor,1500", "Datos", "usuario", "" }, new[] { servidor, bd, usuario, password });

            string nula = null;
            // An empty user makes CrearCadenaConexion return null. The only message title captured
            // is Resources.CrearCadenaConexion.
            var titulos = S.ResponderMensajes(() => nula = GestionBD.CrearCadenaConexion("servidor", "Datos", "", "x"));
            Assert.Null(nula);
            Assert.Equal(new[] { Resources.CrearCadenaConexion }, titulos);
        }
    }
}
