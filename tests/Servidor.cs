using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BD;
using Xunit;

namespace InterfazBD.Tests
{
    // El sustituto de SQL Server que arranca tests/run.sh (SERVIDOR_BD dice dónde escucha)
    internal static class Servidor
    {
        internal static readonly string Nombre = Environment.GetEnvironmentVariable("SERVIDOR_BD") ?? "localhost";
        internal const string Usuario = "sa";
        internal const string Password = "InterfazBD.2026";

        internal static string Cadena(string bd) => GestionBD.CrearCadenaConexion(Nombre, bd, Usuario, Password);

        internal static BDDataContext Contexto(string bd) => new BDDataContext(Cadena(bd));

        // Crea una base de datos nueva con el script de creación, como lo hace el diálogo
        internal static string CrearBD(string prefijo)
        {
            string bd = prefijo + Guid.NewGuid().ToString("N").Substring(0, 8);
            Dictionary<int, List<string>> mensajes;
            Assert.True(GestionBD.CrearBD(Nombre, bd, Usuario, Password, out mensajes), string.Join(" ", mensajes[-1]));
            return bd;
        }

        // Base de datos vacía, sin las tablas de la aplicación
        internal static string CrearBDVacia()
        {
            string bd = "Vacia" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var master = new System.Data.Linq.DataContext(Cadena("master")))
                master.ExecuteCommand("CREATE DATABASE [" + bd + "]");
            return bd;
        }

        // Ejecuta una acción que muestra mensajes (MessageBox) y responde a cada uno con el botón indicado.
        // Devuelve los títulos de los mensajes que se mostraron.
        internal static List<string> ResponderMensajes(Action accion, DialogResult respuesta = DialogResult.OK)
        {
            var titulos = new List<string>();
            using (var temporizador = new Timer { Interval = 200 })
            {
                temporizador.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name.StartsWith("MessageBox")).ToList())
                    {
                        titulos.Add(f.Text);
                        f.DialogResult = respuesta;
                    }
                };
                temporizador.Start();
                accion();
            }
            return titulos;
        }
    }
}
