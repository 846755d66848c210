namespace InterfazBD {
	partial class VentanaAvisos {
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
			this._EMensajes = new System.Windows.Forms.TextBox();
			this._PBotones = new System.Windows.Forms.Panel();
			this._BCerrar = new System.Windows.Forms.Button();
			this._PBotones.SuspendLayout();
			this.SuspendLayout();
			// 
			// _EMensajes
			// 
			this._EMensajes.BackColor = System.Drawing.SystemColors.Window;
			this._EMensajes.Dock = System.Windows.Forms.DockStyle.Fill;
			this._EMensajes.Multiline = true;
			this._EMensajes.Name = "_EMensajes";
			this._EMensajes.ReadOnly = true;
			this._EMensajes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._EMensajes.TabIndex = 1;
			// 
			// _PBotones
			// 
			this._PBotones.Controls.Add(this._BCerrar);
			this._PBotones.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._PBotones.Name = "_PBotones";
			this._PBotones.Size = new System.Drawing.Size(520, 44);
			this._PBotones.TabIndex = 0;
			// 
			// _BCerrar
			// 
			this._BCerrar.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._BCerrar.Location = new System.Drawing.Point(408, 8);
			this._BCerrar.Name = "_BCerrar";
			this._BCerrar.Size = new System.Drawing.Size(100, 28);
			this._BCerrar.TabIndex = 0;
			this._BCerrar.Text = "Cerrar";
			this._BCerrar.Click += new System.EventHandler(this._BCerrar_Click);
			// 
			// VentanaAvisos
			// 
			this.AcceptButton = this._BCerrar;
			this.CancelButton = this._BCerrar;
			this.ClientSize = new System.Drawing.Size(520, 320);
			this.Controls.Add(this._EMensajes);
			this.Controls.Add(this._PBotones);
			this.Name = "VentanaAvisos";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Avisos de la base de datos";
			this._PBotones.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox _EMensajes;
		private System.Windows.Forms.Panel _PBotones;
		private System.Windows.Forms.Button _BCerrar;
	}
}
