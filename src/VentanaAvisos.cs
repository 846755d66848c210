using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace InterfazBD {
	/// <summary>
	/// Muestra los mensajes de una creación o actualización de la base de datos: primero los
	/// generales (clave -1) y después los de cada versión bajo una línea con la versión.
	/// </summary>
	internal partial class VentanaAvisos : Form {

		Dictionary<int, List<string>> _ListaMensajes;

		public VentanaAvisos() {
			InitializeComponent();
		}

		public Dictionary<int, List<string>> ListaMensajes {
			get { return _ListaMensajes; }
			set {
				_ListaMensajes = value;
				StringBuilder texto = new StringBuilder();
				if(value != null) {
					// OrderBy pone la clave -1 delante de cualquier versión.
					foreach(var version in value.OrderBy(x => x.Key)) {
						if(version.Key != -1)
							texto.AppendLine(GestionBD.GetVersionCompletaDesdeEntero(version.Key));
						foreach(string mensaje in version.Value)
							texto.AppendLine((version.Key != -1 ? "    " : "") + mensaje);
					}
				}
				_EMensajes.Text = texto.ToString();
			}
		}

		private void _BCerrar_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
