/*
 * Drives the database selection form _FGestionBD the way a person would, and checks the connection
 * it saves. Each test opens the form on a connection string, finds controls by name, sets their
 * values and clicks buttons. Clicks go through Servidor.ResponderMensajes, whose timer closes any
 * MessageBox so the test is not blocked. Every test creates its own uniquely named databases with
 * S.CrearBD. The saved connection string is a process-wide setting, which is why test
 * parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InterfazBD.Properties;
using Xunit;
using S = InterfazBD.Tests.Servidor;

namespace InterfazBD.Tests
{
    // El diálogo de selección de base de datos, manejado como lo hace una persona, y la conexión guardada
    public class DialogoTests
    {
        /// <summary>
        /// Searches the form's whole control tree; Single throws if the name matches no control or
        /// several, so a renamed control fails the test at lookup.
        /// </summary>
        static T C<T>(Form f, string nombre) where T : Control => (T)f.Controls.Find(nombre, true).Single();

        static _FGestionBD Abrir(string cadena)
        {
            // CadenaCodificacion is set before Show so that the form loads with that connection;
            // DoEvents then lets queued window messages run before the asserts read control state.
            var dialogo = new _FGestionBD { CadenaCodificacion = cadena };
            dialogo.Show();
            Application.DoEvents();
            return dialogo;
        }

        /// <summary>
        /// Any message box the click opens is closed with respuesta (OK by default) instead of
        /// waiting for a person.
        /// </summary>
        static void Pulsar(Form f, string boton, DialogResult respuesta = DialogResult.OK) =>
            S.ResponderMensajes(() => C<Button>(f, boton).PerformClick(), respuesta);

        /// <summary>
        /// Last throws when no warnings window is open, so a step that should have shown warnings
        /// fails here; callers dispose the window they get.
        /// </summary>
        static VentanaAvisos Avisos() => Application.OpenForms.OfType<VentanaAvisos>().Last();

        [Fact]
        public void SeAbreConLaConexionGuardada()
        {
            string bd = S.CrearBD("Dialogo");
            using (var f = Abrir(S.Cadena(bd)))
            {
                Assert.Equal(S.Nombre, C<ComboBox>(f, "_CBServidor").Text);
                Assert.Contains(bd, C<ComboBox>(f, "_CBSeleccionarBD").Items.Cast<string>());
                Assert.Equal(bd, C<ComboBox>(f, "_CBSeleccionarBD").SelectedItem);
                Assert.Equal("1.1.11.3", C<TextBox>(f, "_EVersionBD").Text);
                Assert.False(C<Button>(f, "_BActualizarBD").Enabled);
                Assert.True(C<ComboBox>(f, "_CBIdioma").Enabled);
            }
            // Con un servidor al que no se llega la BD guardada se ve, sin versión y sin activar nada
            using (var f = Abrir(GestionBD.CrearCadenaConexion("localhost,1", bd, S.Usuario, S.Password) + ";Connect Timeout=2"))
            {
                // Port 1 on localhost with Connect Timeout=2 makes the connection fail within
                // about two seconds; the database name still comes from the string itself.
                Assert.Equal(bd, C<ComboBox>(f, "_CBSeleccionarBD").SelectedItem);
                Assert.Equal("", C<TextBox>(f, "_EVersionBD").Text);
                Assert.False(C<ComboBox>(f, "_CBSeleccionarBD").Enabled);
                Assert.False(C<Button>(f, "_BAceptar").Enabled);
            }
        }

        [Fact]
        public void Conectar_ListaLasBDOMuestraElError()
        {
            string bd = S.CrearBD("Conectar");
            // With a null string nothing is preloaded, so server, user and password are typed in
            // below.
            using (var f = Abrir(null))
            {
                C<ComboBox>(f, "_CBServidor").Text = S.Nombre;
                C<TextBox>(f, "_EUsuario").Text = S.Usuario;
                C<TextBox>(f, "_EPassword").Text = "mala";
                // A wrong password must produce exactly one message box, titled LeerTodasBD, and
                // must leave the database list disabled.
                var titulos = S.ResponderMensajes(() => C<Button>(f, "_BConectar").PerformClick());
                Assert.Equal(new[] { Resources.LeerTodasBD }, titulos);
                Assert.False(C<ComboBox>(f, "_CBSeleccionarBD").Enabled);

                C<TextBox>(f, "_EPassword").Text = S.Password;
                Pulsar(f, "_BConectar");
                Assert.True(C<ComboBox>(f, "_CBSeleccionarBD").Enabled);
                Assert.Contains(bd, C<ComboBox>(f, "_CBSeleccionarBD").Items.Cast<string>());
            }
        }

        [Fact]
        public void ElegirBD_MuestraSuVersionYActivaActualizar()
        {
            string actual = S.CrearBD("Actual"), antigua = S.CrearBD("Antigua");
            using (var dc = S.Contexto(antigua))
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Version = {0}", GestionBD.GetVersionDesdeString("1.1.9"));
            using (var f = Abrir(S.Cadena(actual)))
            {
                Assert.False(C<Button>(f, "_BActualizarBD").Enabled);
                C<ComboBox>(f, "_CBSeleccionarBD").SelectedItem = antigua;
                Assert.Equal("1.1.9.0", C<TextBox>(f, "_EVersionBD").Text);
                Assert.True(C<Button>(f, "_BActualizarBD").Enabled);
                Assert.True(C<ComboBox>(f, "_CBIdioma").Enabled);
            }
        }

        [Fact]
        public void Actualizar_AplicaLosScriptsYMuestraLosAvisos()
        {
            string bd = S.CrearBD("Pendiente");
            using (var dc = S.Contexto(bd))
                dc.ExecuteCommand("UPDATE PGT_VersionBD SET Version = {0}", GestionBD.GetVersionDesdeString("1.1.9"));
            using (var f = Abrir(S.Cadena(bd)))
            {
                // The update runs the pending scripts from 1.1.9 up to 1.1.11.3.
                Pulsar(f, "_BActualizarBD");
                Assert.Equal("1.1.11.3", C<TextBox>(f, "_EVersionBD").Text);
                Assert.False(C<Button>(f, "_BActualizarBD").Enabled);
                using (var avisos = Avisos())
                {
                    Assert.Contains(Resources._FGestionBD_ActualizacionBDOK, avisos.ListaMensajes[-1]);
                    Assert.Contains("1.1.11.2", C<TextBox>(avisos, "_EMensajes").Text);
                }
            }
        }

        [Fact]
        public void NuevaBD_SeCreaSeListaYSeElige()
        {
            // Eight hex characters of a Guid keep the new name from clashing with databases left
            // over from earlier runs.
            string existente = S.CrearBD("Base"), nueva = "Creada" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var f = Abrir(S.Cadena(existente)))
            {
                C<RadioButton>(f, "_RBNuevaBD").Checked = true;
                Assert.True(C<TextBox>(f, "_ENuevaBD").Enabled);
                // With an empty name, exactly these two messages are expected, in this order,
                // under key -1.
                Pulsar(f, "_BNuevaBD");
                using (var avisos = Avisos())
                    Assert.Equal(new[] { Resources.ErrorNombreBDVacio, Resources.CreacionBDError }, avisos.ListaMensajes[-1]);

                C<TextBox>(f, "_ENuevaBD").Text = nueva;
                Pulsar(f, "_BNuevaBD");
                using (var avisos = Avisos())
                    Assert.Contains(Resources.CreacionBDOk, avisos.ListaMensajes[-1]);
                // After creation the new database is added to the list, selected, and shown at the
                // script's version.
                Assert.Contains(nueva, C<ComboBox>(f, "_CBSeleccionarBD").Items.Cast<string>());
                Assert.Equal(nueva, C<ComboBox>(f, "_CBSeleccionarBD").SelectedItem);
                Assert.Equal("1.1.11.3", C<TextBox>(f, "_EVersionBD").Text);
            }
        }

        [Fact]
        public void Traducir_TrasConfirmarCambiaElIdioma()
        {
            string bd = S.CrearBD("Idioma");
            using (var f = Abrir(S.Cadena(bd)))
            {
                C<ComboBox>(f, "_CBIdioma").SelectedItem = GestionBD.Idioma.EnumToCadena(GestionBD.Idioma.EnumIdioma.pt_pt);
                // Answering Yes should produce exactly two message boxes, both with the
                // translation title.
                var titulos = S.ResponderMensajes(() => C<Button>(f, "_BIdioma").PerformClick(), DialogResult.Yes);
                Assert.Equal(new[] { Resources.GestionBD_TraduccionDeBaseDeDatos, Resources.GestionBD_TraduccionDeBaseDeDatos }, titulos);
            }
            // The database is read once more after the form is disposed, to see that the language
            // code and the translated row were stored.
            using (var dc = S.Contexto(bd))
            {
                Assert.Equal((int)GestionBD.Idioma.EnumIdioma.pt_pt, dc.PGT_VersionBDs.Single().Idioma);
                Assert.Equal("Enfermagem", dc.TRA_GrupoTrabajadors.Single(x => x.ID == -10).Nombre);
            }
        }

        // Abre el diálogo como lo hacen los programas y pulsa el botón indicado
        static bool MostrarYPulsar(Action<Form> accion)
        {
            using (var temporizador = new Timer { Interval = 200 })
            {
                temporizador.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<_FGestionBD>().FirstOrDefault();
                    if (f == null || !f.Visible) return;
                    temporizador.Stop();
                    accion(f);
                };
                temporizador.Start();
                return GestionBD.MostrarVentanaSeleccionBD();
            }
        }

        [Fact]
        public void AceptarGuardaLaConexionYCancelarNo()
        {
            string primera = S.CrearBD("Guardada"), segunda = S.CrearBD("Elegida");
            // Seeds the saved setting so that the Cancel case has a known value to keep.
            GestionBD.EstablecerCadenaConexion(S.Cadena(primera));

            // Cancel returns false and leaves the stored string as it was.
            Assert.False(MostrarYPulsar(f => C<Button>(f, "_BCancelar").PerformClick()));
            Assert.Equal(S.Cadena(primera), BD.Properties.Settings.Default.ConexionBD);

            Assert.True(MostrarYPulsar(f =>
            {
                C<ComboBox>(f, "_CBSeleccionarBD").SelectedItem = segunda;
                C<Button>(f, "_BAceptar").PerformClick();
            }));
            Assert.Equal(S.Cadena(segunda), BD.Properties.Settings.Default.ConexionBD);
            // A new Settings instance loads its values again instead of sharing Default, so this
            // checks the value that was persisted and not just the one held in memory.
            Assert.Equal(S.Cadena(segunda), new BD.Properties.Settings().ConexionBD);
        }

        [Fact]
        public void EstablecerCadenaConexion_GuardaProtegidaYSeLeeAlVolverAEmpezar()
        {
            string bd = S.CrearBD("Config");
            // Saving twice checks that a second write replaces a connection that is already stored
            // and protected.
            GestionBD.EstablecerCadenaConexion(S.Cadena(S.CrearBD("Anterior")));
            GestionBD.EstablecerCadenaConexion(S.Cadena(bd));

            // The raw config file must hold an EncryptedData section and no plain-text password,
            // while the settings class still reads back the original string.
            string fichero = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            Assert.Contains("EncryptedData", fichero);
            Assert.DoesNotContain(S.Password, fichero);
            Assert.Equal(S.Cadena(bd), new BD.Properties.Settings().ConexionBD);

            string servidor, nombre, usuario, password;
            // Splits the stored string back into server, database, user and password.
            GestionBD.ObtenerParametrosConexionDeCadena(out servidor, out nombre, out usuario, out password);
            Assert.Equal(new[] { S.Nombre, bd, S.Usuario, S.Password }, new[] { servidor, nombre, usuario, password });
            Assert.True(GestionBD.PuedeConectarConBD());
            Assert.Equal("Residencias", GestionBD.LeerTipoBD());
        }

        [Fact]
        public void ListaDeServidores_SinDescubrimientoOfreceElGuardado()
        {
            // The database name does not need to exist; only the server part matters here.
            using (var f = Abrir(S.Cadena("Cualquiera")))
            {
                C<ComboBox>(f, "_CBServidor").Text = "";
                // The private DropDown handler is invoked through reflection with a null sender.
                // If the handler is renamed, GetMethod returns null and the test throws. Even when
                // discovery finds no servers, the saved server must be offered.
                typeof(_FGestionBD).GetMethod("_CBServidor_DropDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(f, new object[] { null, EventArgs.Empty });
                Assert.Contains(S.Nombre, C<ComboBox>(f, "_CBServidor").Items.Cast<string>());
            }
        }
    }
}
