using System;
using System.Windows.Forms;
using InterfazBD;

namespace Ejemplo {
	static class Program {
		/// <summary>
		/// Deja elegir la base de datos y muestra lo que GestionBD lee con la conexión guardada.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			GestionBD.MostrarVentanaSeleccionBD();

			string servidor, bd, usuario, password;
			GestionBD.ObtenerParametrosConexionDeCadena(BD.Properties.Settings.Default.ConexionBD, out servidor, out bd, out usuario, out password);
			MessageBox.Show("Servidor: " + servidor + "\nBase de datos: " + bd +
				"\nTipo de base de datos: " + (GestionBD.LeerTipoBD() ?? "(desconocido)") +
				"\nSe puede conectar: " + (GestionBD.PuedeConectarConBD() ? "sí" : "no"),
				"Ejemplo de InterfazBD");
		}
	}
}
