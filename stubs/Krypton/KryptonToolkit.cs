// Sustituto (stand-in) de Krypton Toolkit, que NuGet no sirve: solo los tipos y miembros que usa
// _FGestionBD, cada uno sobre su equivalente de Windows Forms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit {

	/// <summary>
	/// Valores de un control: Text lee y escribe el Text del propio control.
	/// </summary>
	public class ValoresTexto {
		readonly Control _control;

		internal ValoresTexto(Control control) {
			_control = control;
		}

		public string Text {
			get { return _control.Text; }
			set { _control.Text = value; }
		}
	}

	/// <summary>
	/// Valores de una cabecera: Heading e Image se muestran en la etiqueta de la cabecera.
	/// </summary>
	public class ValoresCabecera {
		readonly Label _etiqueta;

		internal ValoresCabecera(Label etiqueta) {
			_etiqueta = etiqueta;
		}

		public string Heading {
			get { return _etiqueta.Text; }
			set { _etiqueta.Text = value; }
		}

		public Image Image {
			get { return _etiqueta.Image; }
			set { _etiqueta.Image = value; }
		}
	}

	public class KryptonForm : Form {
	}

	public class KryptonLabel : Label {
		public KryptonLabel() {
			AutoSize = true;
			Values = new ValoresTexto(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValoresTexto Values { get; }
	}

	public class KryptonButton : Button {
		public KryptonButton() {
			Values = new ValoresTexto(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValoresTexto Values { get; }
	}

	/// <summary>
	/// Botón con DialogResult (el de Button).
	/// </summary>
	public class KryptonCheckButton : KryptonButton {
	}

	public class KryptonTextBox : TextBox {
	}

	public class KryptonRadioButton : RadioButton {
		public KryptonRadioButton() {
			AutoSize = true;
			Values = new ValoresTexto(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValoresTexto Values { get; }
	}

	public class KryptonComboBox : ComboBox, ISupportInitialize {
		bool _cambiandoDatos;

		/// <summary>
		/// Como en el ListControl de .NET Framework, un cambio de DataSource hecho desde los eventos
		/// que lanza otro cambio en curso se ignora (el de Mono lo aplica y puede volver a entrar).
		/// </summary>
		public new object DataSource {
			get { return base.DataSource; }
			set {
				if(_cambiandoDatos)
					return;
				_cambiandoDatos = true;
				try {
					base.DataSource = value;
				} finally {
					_cambiandoDatos = false;
				}
			}
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>
	/// Panel interior de KryptonHeaderGroup.
	/// </summary>
	public class KryptonGroupPanel : Panel, ISupportInitialize {
		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>
	/// Contenedor con una cabecera arriba (ValuesPrimary), otra abajo (ValuesSecondary) y Panel
	/// ocupando el resto.
	/// </summary>
	public class KryptonHeaderGroup : Panel, ISupportInitialize {
		public KryptonHeaderGroup() {
			Label primaria = new Label {
				Dock = DockStyle.Top, Height = 30, Padding = new Padding(6, 0, 0, 0),
				BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText,
				TextAlign = ContentAlignment.MiddleLeft, ImageAlign = ContentAlignment.MiddleRight
			};
			primaria.Font = new Font(primaria.Font.FontFamily, 10f, FontStyle.Bold);
			Label secundaria = new Label {
				Dock = DockStyle.Bottom, Height = 22, Padding = new Padding(6, 0, 0, 0),
				BackColor = SystemColors.InactiveCaption, ForeColor = SystemColors.ControlText,
				TextAlign = ContentAlignment.MiddleLeft
			};
			Panel = new KryptonGroupPanel { Dock = DockStyle.Fill };
			// El panel va primero para que el acoplamiento coloque antes las dos cabeceras.
			Controls.Add(Panel);
			Controls.Add(primaria);
			Controls.Add(secundaria);
			ValuesPrimary = new ValoresCabecera(primaria);
			ValuesSecondary = new ValoresCabecera(secundaria);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KryptonGroupPanel Panel { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValoresCabecera ValuesPrimary { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValoresCabecera ValuesSecondary { get; }

		public void BeginInit() { }
		public void EndInit() { }
	}
}
