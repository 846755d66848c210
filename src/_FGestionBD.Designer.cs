namespace InterfazBD {
	partial class _FGestionBD {
		/// <summary>
		/// Variable del diseñador necesaria.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Limpiar los recursos que se estén usando.
		/// </summary>
		/// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de Windows Forms

		/// <summary>
		/// Método necesario para admitir el Diseñador. No se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(_FGestionBD));
			this._LPassword = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._BConectar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._GBBaseDatos = new System.Windows.Forms.GroupBox();
			this._BNuevaBD = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._BActualizarBD = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._ENuevaBD = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._RBNuevaBD = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this._EVersionBD = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._LVersionBD = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._CBSeleccionarBD = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this._RBSeleccionarBD = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this._LUsuario = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._LServidorBD = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._BAceptar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._BCancelar = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
			this._EPassword = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._EUsuario = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._BIdioma = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._LIdioma = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this._CBIdioma = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._CBServidor = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this._GBBaseDatos.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBSeleccionarBD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
			this.kryptonHeaderGroup1.Panel.SuspendLayout();
			this.kryptonHeaderGroup1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBIdioma)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBServidor)).BeginInit();
			this.SuspendLayout();
			// 
			// _LPassword
			// 
			resources.ApplyResources(this._LPassword, "_LPassword");
			this._LPassword.Name = "_LPassword";
			this.toolTip1.SetToolTip(this._LPassword, resources.GetString("_LPassword.ToolTip"));
			this._LPassword.Values.Text = resources.GetString("_LPassword.Values.Text");
			// 
			// _BConectar
			// 
			resources.ApplyResources(this._BConectar, "_BConectar");
			this._BConectar.Name = "_BConectar";
			this.toolTip1.SetToolTip(this._BConectar, resources.GetString("_BConectar.ToolTip"));
			this._BConectar.Values.Text = resources.GetString("_BConectar.Values.Text");
			this._BConectar.Click += new System.EventHandler(this._BConectar_Click);
			// 
			// _GBBaseDatos
			// 
			this._GBBaseDatos.BackColor = System.Drawing.Color.Transparent;
			this._GBBaseDatos.Controls.Add(this._BNuevaBD);
			this._GBBaseDatos.Controls.Add(this._BActualizarBD);
			this._GBBaseDatos.Controls.Add(this._ENuevaBD);
			this._GBBaseDatos.Controls.Add(this._RBNuevaBD);
			this._GBBaseDatos.Controls.Add(this._EVersionBD);
			this._GBBaseDatos.Controls.Add(this._LVersionBD);
			this._GBBaseDatos.Controls.Add(this._CBSeleccionarBD);
			this._GBBaseDatos.Controls.Add(this._RBSeleccionarBD);
			resources.ApplyResources(this._GBBaseDatos, "_GBBaseDatos");
			this._GBBaseDatos.Name = "_GBBaseDatos";
			this._GBBaseDatos.TabStop = false;
			// 
			// _BNuevaBD
			// 
			resources.ApplyResources(this._BNuevaBD, "_BNuevaBD");
			this._BNuevaBD.Name = "_BNuevaBD";
			this.toolTip1.SetToolTip(this._BNuevaBD, resources.GetString("_BNuevaBD.ToolTip"));
			this._BNuevaBD.Values.Text = resources.GetString("_BNuevaBD.Values.Text");
			this._BNuevaBD.Click += new System.EventHandler(this._BNuevaBD_Click);
			// 
			// _BActualizarBD
			// 
			resources.ApplyResources(this._BActualizarBD, "_BActualizarBD");
			this._BActualizarBD.Name = "_BActualizarBD";
			this.toolTip1.SetToolTip(this._BActualizarBD, resources.GetString("_BActualizarBD.ToolTip"));
			this._BActualizarBD.Values.Text = resources.GetString("_BActualizarBD.Values.Text");
			this._BActualizarBD.Click += new System.EventHandler(this._BActualizarBD_Click);
			// 
			// _ENuevaBD
			// 
			resources.ApplyResources(this._ENuevaBD, "_ENuevaBD");
			this._ENuevaBD.Name = "_ENuevaBD";
			this.toolTip1.SetToolTip(this._ENuevaBD, resources.GetString("_ENuevaBD.ToolTip"));
			// 
			// _RBNuevaBD
			// 
			resources.ApplyResources(this._RBNuevaBD, "_RBNuevaBD");
			this._RBNuevaBD.Name = "_RBNuevaBD";
			this.toolTip1.SetToolTip(this._RBNuevaBD, resources.GetString("_RBNuevaBD.ToolTip"));
			this._RBNuevaBD.Values.Text = resources.GetString("_RBNuevaBD.Values.Text");
			// 
			// _EVersionBD
			// 
			resources.ApplyResources(this._EVersionBD, "_EVersionBD");
			this._EVersionBD.Name = "_EVersionBD";
			this._EVersionBD.ReadOnly = true;
			this.toolTip1.SetToolTip(this._EVersionBD, resources.GetString("_EVersionBD.ToolTip"));
			// 
			// _LVersionBD
			// 
			resources.ApplyResources(this._LVersionBD, "_LVersionBD");
			this._LVersionBD.Name = "_LVersionBD";
			this.toolTip1.SetToolTip(this._LVersionBD, resources.GetString("_LVersionBD.ToolTip"));
			this._LVersionBD.Values.Text = resources.GetString("_LVersionBD.Values.Text");
			// 
			// _CBSeleccionarBD
			// 
			this._CBSeleccionarBD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._CBSeleccionarBD.DropDownWidth = 207;
			resources.ApplyResources(this._CBSeleccionarBD, "_CBSeleccionarBD");
			this._CBSeleccionarBD.Name = "_CBSeleccionarBD";
			this.toolTip1.SetToolTip(this._CBSeleccionarBD, resources.GetString("_CBSeleccionarBD.ToolTip"));
			this._CBSeleccionarBD.SelectedIndexChanged += new System.EventHandler(this._CBSeleccionarBD_SelectedIndexChanged);
			// 
			// _RBSeleccionarBD
			// 
			resources.ApplyResources(this._RBSeleccionarBD, "_RBSeleccionarBD");
			this._RBSeleccionarBD.Name = "_RBSeleccionarBD";
			this.toolTip1.SetToolTip(this._RBSeleccionarBD, resources.GetString("_RBSeleccionarBD.ToolTip"));
			this._RBSeleccionarBD.Values.Text = resources.GetString("_RBSeleccionarBD.Values.Text");
			this._RBSeleccionarBD.CheckedChanged += new System.EventHandler(this._RBSeleccionarBD_CheckedChanged);
			// 
			// _LUsuario
			// 
			resources.ApplyResources(this._LUsuario, "_LUsuario");
			this._LUsuario.Name = "_LUsuario";
			this.toolTip1.SetToolTip(this._LUsuario, resources.GetString("_LUsuario.ToolTip"));
			this._LUsuario.Values.Text = resources.GetString("_LUsuario.Values.Text");
			// 
			// _LServidorBD
			// 
			resources.ApplyResources(this._LServidorBD, "_LServidorBD");
			this._LServidorBD.Name = "_LServidorBD";
			this._LServidorBD.TabStop = false;
			this.toolTip1.SetToolTip(this._LServidorBD, resources.GetString("_LServidorBD.ToolTip"));
			this._LServidorBD.Values.Text = resources.GetString("_LServidorBD.Values.Text");
			// 
			// _BAceptar
			// 
			this._BAceptar.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._BAceptar, "_BAceptar");
			this._BAceptar.Name = "_BAceptar";
			this.toolTip1.SetToolTip(this._BAceptar, resources.GetString("_BAceptar.ToolTip"));
			this._BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
			// 
			// _BCancelar
			// 
			this._BCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._BCancelar, "_BCancelar");
			this._BCancelar.Name = "_BCancelar";
			this.toolTip1.SetToolTip(this._BCancelar, resources.GetString("_BCancelar.ToolTip"));
			this._BCancelar.Values.Text = resources.GetString("_BCancelar.Values.Text");
			// 
			// _EPassword
			// 
			resources.ApplyResources(this._EPassword, "_EPassword");
			this._EPassword.Name = "_EPassword";
			this.toolTip1.SetToolTip(this._EPassword, resources.GetString("_EPassword.ToolTip"));
			// 
			// _EUsuario
			// 
			resources.ApplyResources(this._EUsuario, "_EUsuario");
			this._EUsuario.Name = "_EUsuario";
			this.toolTip1.SetToolTip(this._EUsuario, resources.GetString("_EUsuario.ToolTip"));
			// 
			// kryptonHeaderGroup1
			// 
			resources.ApplyResources(this.kryptonHeaderGroup1, "kryptonHeaderGroup1");
			this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
			// 
			// kryptonHeaderGroup1.Panel
			// 
			this.kryptonHeaderGroup1.Panel.Controls.Add(this.groupBox2);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._GBBaseDatos);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._LServidorBD);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._BCancelar);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._LUsuario);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._BAceptar);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this._LPassword);
			this.kryptonHeaderGroup1.Panel.Controls.Add(this.groupBox1);
			this.kryptonHeaderGroup1.ValuesPrimary.Heading = resources.GetString("kryptonHeaderGroup1.ValuesPrimary.Heading");
			this.kryptonHeaderGroup1.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup1.ValuesPrimary.Image")));
			this.kryptonHeaderGroup1.ValuesSecondary.Heading = resources.GetString("kryptonHeaderGroup1.ValuesSecondary.Heading");
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this._BIdioma);
			this.groupBox2.Controls.Add(this._LIdioma);
			this.groupBox2.Controls.Add(this._CBIdioma);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// _BIdioma
			// 
			resources.ApplyResources(this._BIdioma, "_BIdioma");
			this._BIdioma.Name = "_BIdioma";
			this.toolTip1.SetToolTip(this._BIdioma, resources.GetString("_BIdioma.ToolTip"));
			this._BIdioma.Values.Text = resources.GetString("_BIdioma.Values.Text");
			this._BIdioma.Click += new System.EventHandler(this._BIdioma_Click);
			// 
			// _LIdioma
			// 
			resources.ApplyResources(this._LIdioma, "_LIdioma");
			this._LIdioma.Name = "_LIdioma";
			this.toolTip1.SetToolTip(this._LIdioma, resources.GetString("_LIdioma.ToolTip"));
			this._LIdioma.Values.Text = resources.GetString("_LIdioma.Values.Text");
			// 
			// _CBIdioma
			// 
			this._CBIdioma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._CBIdioma.DropDownWidth = 207;
			resources.ApplyResources(this._CBIdioma, "_CBIdioma");
			this._CBIdioma.Name = "_CBIdioma";
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this._CBServidor);
			this.groupBox1.Controls.Add(this._BConectar);
			this.groupBox1.Controls.Add(this._EPassword);
			this.groupBox1.Controls.Add(this._EUsuario);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _CBServidor
			// 
			this._CBServidor.DropDownWidth = 197;
			resources.ApplyResources(this._CBServidor, "_CBServidor");
			this._CBServidor.Name = "_CBServidor";
			this._CBServidor.DropDown += new System.EventHandler(this._CBServidor_DropDown);
			// 
			// _FGestionBD
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.kryptonHeaderGroup1);
			this.Name = "_FGestionBD";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._FGestionBD_FormClosing);
			this.Load += new System.EventHandler(this._FGestionBD_Load);
			this._GBBaseDatos.ResumeLayout(false);
			this._GBBaseDatos.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBSeleccionarBD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
			this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
			this.kryptonHeaderGroup1.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
			this.kryptonHeaderGroup1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBIdioma)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._CBServidor)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LPassword;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BConectar;
		private System.Windows.Forms.GroupBox _GBBaseDatos;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BNuevaBD;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BActualizarBD;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox _ENuevaBD;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox _EVersionBD;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LVersionBD;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox _CBSeleccionarBD;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton _RBSeleccionarBD;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LUsuario;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LServidorBD;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BAceptar;
		private ComponentFactory.Krypton.Toolkit.KryptonCheckButton _BCancelar;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox _EPassword;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox _EUsuario;
		private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox _CBIdioma;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton _RBNuevaBD;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LIdioma;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BIdioma;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox _CBServidor;
	}
}
