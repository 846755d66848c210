/*
 * Lets the user edit a SQL Server connection string. The caller sets CadenaCodificacion; Load
 * splits it into the server, user and password fields and, if it connects, lists the user's
 * databases and selects the stored catalog. Choosing a database reads its version, whether updates
 * exist and its language through GestionBD, and those results enable or disable the update,
 * language and Accept controls. The form can also create a new database or translate an existing
 * one. On any close other than Cancel, FormClosing validates the choice and writes the rebuilt
 * string back to CadenaCodificacion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;


namespace InterfazBD {
	internal partial class _FGestionBD : KryptonForm {

		/// <summary>
		/// Database names from the last list read. SeleccionarBD tests membership against this.
		/// While it is still null that test throws, the exception is swallowed, and the selection
		/// falls back to the disabled state.
		/// </summary>
		IEnumerable<string> _listaBD;
		string _CadenaCodificacion;

		/// <summary>
		/// Read on Load and after the form closes. Only an accepted FormClosing replaces it.
		/// </summary>
		public string CadenaCodificacion {
			get { return _CadenaCodificacion; }
			set { _CadenaCodificacion = value; }
		}

		#region Constructor

		/// <summary>
		/// Servers offered in the server drop-down. It is filled on the first drop-down that finds
		/// it empty.
		/// </summary>
		List<string> listaServidores = new List<string>();

		public _FGestionBD() {
			InitializeComponent();

			// The explicit disable afterwards leaves every database and language control off until
			// a load or connection succeeds, whatever the checked-change handler enabled when the
			// radio button was set.
			_RBSeleccionarBD.Checked = true;
			ActivarControlesBD(false);
		}
		

		#endregion

		private void _FGestionBD_Load(object sender, EventArgs e) {
			if(_CadenaCodificacion != null) {
				// Parsing happens before the try, so the handler below does not catch a malformed
				// stored string.
				SqlConnectionStringBuilder cadenaconexion = new SqlConnectionStringBuilder(_CadenaCodificacion);

				try {
					Cursor.Current = Cursors.WaitCursor;
					_CBServidor.Text = cadenaconexion.DataSource;
					_EUsuario.Text = cadenaconexion.UserID;
					_EPassword.Text = cadenaconexion.Password;

					CargarListaIdiomas();

					// When the stored string connects, the list, selection and language come from
					// the server. Otherwise the stored catalog name is only shown in a disabled
					// list, and Accept stays disabled.
					if(GestionBD.PuedeConectarConBD(_CadenaCodificacion)) {
						CargarListaBD(cadenaconexion.DataSource, cadenaconexion.UserID, cadenaconexion.Password);
						SeleccionarBD(cadenaconexion.InitialCatalog, true);
						SeleccionarIdiomaBD(cadenaconexion.DataSource, cadenaconexion.InitialCatalog, cadenaconexion.UserID, cadenaconexion.Password);

					} else {
						SeleccionarBD(cadenaconexion.InitialCatalog, false);
					}

					Cursor.Current = Cursors.Default;
				} catch(Exception ex) {
					Cursor.Current = Cursors.Default;
					MessageBox.Show(Properties.Resources.ErrorConectandoBD + ex.Message,
								Properties.Resources.ConexionBD);

					SeleccionarBD(cadenaconexion.InitialCatalog, false);
				}
			}
		}

		private void CargarListaIdiomas() {
			List<string> listaidiomas = new List<string>();
			foreach(GestionBD.Idioma.EnumIdioma idioma in Enum.GetValues(typeof(GestionBD.Idioma.EnumIdioma))) {
				listaidiomas.Add(GestionBD.Idioma.EnumToCadena(idioma));
			}
			// Every value of the language enum is listed, sorted case-insensitively by comparing
			// upper-cased text.
			_CBIdioma.DataSource = listaidiomas.OrderBy(x => x.ToUpper()).ToList<string>();
		}

		private void SeleccionarIdiomaBD(string servidor, string bd, string usuario, string pass) {
			try {
				using(BD.BDDataContext db = new BD.BDDataContext(GestionBD.CrearCadenaConexion(servidor, bd, usuario, pass))) {
					// Takes the language from the first row of the version table. An empty table,
					// a null language or a failed connection all end in the catch, which falls
					// back to the es value.
					_CBIdioma.SelectedItem = GestionBD.Idioma.EnumToCadena((GestionBD.Idioma.EnumIdioma)db.PGT_VersionBDs.FirstOrDefault().Idioma.Value);
				}
			} catch(Exception) { _CBIdioma.SelectedItem = GestionBD.Idioma.EnumToCadena(GestionBD.Idioma.EnumIdioma.es); }
		}
		private void CargarListaBD(string servidor, string usuario, string pass) {
			try {
				Cursor.Current = Cursors.WaitCursor;
				// These checks throw inside the try, so an empty server or user is reported by the
				// same message box as a connection failure and never reaches the caller.
				if(string.IsNullOrEmpty(servidor))
					throw new ArgumentException(Properties.Resources.ErrorNombreServidorBDVacio);
				if(string.IsNullOrEmpty(usuario))
					throw new ArgumentException(Properties.Resources.ErrorUsuarioBDVacio);

				_listaBD = GestionBD.LeerListaBdUsuario(servidor, usuario, pass);
				// With no names, the list is unbound and has no selection. Otherwise, selecting
				// index 0 can raise SelectedIndexChanged, which selects that database through
				// SeleccionarBD.
				if(_listaBD.Count() > 0) {
					_CBSeleccionarBD.DataSource = _listaBD;
					_CBSeleccionarBD.SelectedIndex = 0;
				} else {
					_CBSeleccionarBD.DataSource = null;
					_CBSeleccionarBD.SelectedIndex = -1;
				}
				Cursor.Current = Cursors.Default;
			} catch(Exception ex) {
				Cursor.Current = Cursors.Default;
				MessageBox.Show(Properties.Resources.ErrorConectandoBD + ex.Message,
							Properties.Resources.ConexionBD);

				// If the read itself failed, _listaBD keeps its previous value, so a later
				// SeleccionarBD may still match names from an earlier read.
				_CBSeleccionarBD.DataSource = null;
			
				_EVersionBD.Text = string.Empty;
			}
		}

		/// <summary>
		/// Turning off disables the whole database group and the language controls. Turning on
		/// enables both radio buttons and enables each side according to which one is checked; the
		/// update button is left to ActualizarInfoVersion.
		/// </summary>
		private void ActivarControlesBD(bool activar) {
			if(!activar) {
				_RBSeleccionarBD.Enabled = false;
				_CBSeleccionarBD.Enabled = false;
				_LVersionBD.Enabled = false;
				_EVersionBD.Enabled = false;
				_BActualizarBD.Enabled = false;

				_RBNuevaBD.Enabled = false;
				_ENuevaBD.Enabled = false;
				_BNuevaBD.Enabled = false;

				ActivarControlesIdioma(false);

			} else {

				_RBSeleccionarBD.Enabled = true;

				_RBNuevaBD.Enabled = true;

				_CBSeleccionarBD.Enabled = _RBSeleccionarBD.Checked;
				_LVersionBD.Enabled = _RBSeleccionarBD.Checked;
				_EVersionBD.Enabled = _RBSeleccionarBD.Checked;

				// Refreshes the version, update and language state for the current selection. With
				// nothing selected, the empty name clears them.
				ActualizarInfoVersion(_CBSeleccionarBD.SelectedItem != null ? _CBSeleccionarBD.SelectedItem.ToString() : "");

				_ENuevaBD.Enabled = !_RBSeleccionarBD.Checked;
				_BNuevaBD.Enabled = !_RBSeleccionarBD.Checked;
			}
		}

		private void ActivarControlesIdioma(bool activar) {
			_LIdioma.Enabled = activar;
			_CBIdioma.Enabled = activar;
			_BIdioma.Enabled = activar;

			if(activar) {
				// Enabling re-reads the stored language of the selected database, using the
				// current server, user and password fields.
				SeleccionarIdiomaBD(_CBServidor.Text, _CBSeleccionarBD.SelectedItem != null ? _CBSeleccionarBD.SelectedItem.ToString() : "", _EUsuario.Text, _EPassword.Text);
			}
		}
		/// <summary>
		/// For a named database, reads its version number and shows it as text. The language
		/// controls are enabled only in select mode and only when the version is not -1. An empty
		/// name clears the version and disables the update and language controls.
		/// </summary>
		private void ActualizarInfoVersion(string BD) {

			if(string.IsNullOrEmpty(BD)) {
				_EVersionBD.Text = "";
				_BActualizarBD.Enabled = false;
				ActivarControlesIdioma(false);
			} else {
				int version = GestionBD.LeerVersionBD(_CBServidor.Text, BD, _EUsuario.Text, _EPassword.Text);
				_EVersionBD.Text = GestionBD.GetVersionCompletaDesdeEntero(version);

				//Una vez ha seleccionado una BD, activa los controles de Idioma
				ActivarControlesIdioma(_RBSeleccionarBD.Checked && version != -1);

				_BActualizarBD.Enabled = GestionBD.HayActualizacionesBDDisponibles(_CBServidor.Text, BD, _EUsuario.Text, _EPassword.Text);
			}
		}

		private void SeleccionarBD(string BD, bool activar) {
			_RBSeleccionarBD.Checked = true;


			if(activar) {
				try {
					ActivarControlesBD(true);

					// A name missing from _listaBD leaves nothing selected, so the refresh below
					// gets an empty name and clears the version state. Setting SelectedItem can
					// raise SelectedIndexChanged, whose handler calls this method again with the
					// same name.
					if(_listaBD.Contains(BD))
						_CBSeleccionarBD.SelectedItem = BD;
					else
						_CBSeleccionarBD.SelectedIndex = -1;

					ActualizarInfoVersion(_CBSeleccionarBD.SelectedItem != null ? _CBSeleccionarBD.SelectedItem.ToString() : "");

					_BAceptar.Enabled = true;
					return;
				}
				catch { }
			}

			// Reached when activar is false, or when the try above threw, for example on a null
			// _listaBD or a failing GestionBD query.
			_BAceptar.Enabled = false;

			_CBSeleccionarBD.DataSource = null;

			ActivarControlesBD(false);

			// The single-item list keeps the requested name visible while the controls stay
			// disabled; its selection is not handled, so it neither queries nor enables anything.
			if(!string.IsNullOrEmpty(BD)) {
				_CBSeleccionarBD.SelectedIndexChanged -= _CBSeleccionarBD_SelectedIndexChanged;
				_CBSeleccionarBD.DataSource = new List<string> { BD };
				_CBSeleccionarBD.SelectedItem = BD;
				_CBSeleccionarBD.SelectedIndexChanged += _CBSeleccionarBD_SelectedIndexChanged;
			}
		}
		/// <summary>
		/// Ignores a null or empty selection; otherwise enables everything for the selected name.
		/// </summary>
		private void SeleccionarBD() {
			if(_CBSeleccionarBD.SelectedItem == null || _CBSeleccionarBD.SelectedItem.ToString() == "")
				return;

			SeleccionarBD(_CBSeleccionarBD.SelectedItem.ToString(), true);
		}

		private void _BConectar_Click(object sender, EventArgs e) {
			try {
				Cursor.Current = Cursors.WaitCursor;

				// This first read only tests the credentials, and a null result becomes an
				// exception so both failures take the same catch. CargarListaBD then reads the
				// list again and reports its own errors instead of throwing.
				var listabd = GestionBD.LeerListaBdUsuario(_CBServidor.Text, _EUsuario.Text, _EPassword.Text);
				if(listabd != null) {
					var cadenaconexion = new SqlConnectionStringBuilder(_CadenaCodificacion);
					CargarListaBD(_CBServidor.Text, _EUsuario.Text, _EPassword.Text);
					// Reselects the catalog of the stored string rather than the previous
					// selection, so a catalog absent on the new server leaves the list unselected.
					SeleccionarBD(cadenaconexion.InitialCatalog, true);
				} else
					throw new Exception();

			}
			catch {
				// An empty name clears the list completely, with no placeholder item.
				SeleccionarBD("", false);
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Any change of this radio button re-applies the enable rules, moving the enabled inputs
		/// between selecting and creating.
		/// </summary>
		private void _RBSeleccionarBD_CheckedChanged(object sender, EventArgs e) {
			ActivarControlesBD(true);
		}

		private void _CBSeleccionarBD_SelectedIndexChanged(object sender, EventArgs e) {
			SeleccionarBD();
		}

		private void _BActualizarBD_Click(object sender, EventArgs e) {
			// The out argument replaces this entry, so the notice window shows whatever dictionary
			// ActualizarBD returns.
			Dictionary<int, List<string>> mensajes = new Dictionary<int, List<string>> { { -1, new List<string>() } };
			try {

				var result = GestionBD.ActualizarBD(_CBServidor.Text, _CBSeleccionarBD.Text, _EUsuario.Text, _EPassword.Text, out mensajes);
				if(result)
					ActualizarInfoVersion(_CBSeleccionarBD.SelectedItem != null ? _CBSeleccionarBD.SelectedItem.ToString() : "");

				// Values.Count counts keys, so the window opens whenever the dictionary has any
				// key, even one holding an empty list.
				if(mensajes.Values.Count > 0) {
					new VentanaAvisos() { ListaMensajes = mensajes }.Show();
				}
			}
			catch(Exception ex) {
				MessageBox.Show(ex.Message, 
					Properties.Resources.ActualizacionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void _BNuevaBD_Click(object sender, EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			Dictionary<int, List<string>> mensajes = new Dictionary<int, List<string>>();

			var result = GestionBD.CrearBD(_CBServidor.Text, _ENuevaBD.Text, _EUsuario.Text, _EPassword.Text, out mensajes);
			if(result) {
				// Relies on CrearBD returning a dictionary that already holds key -1. This method
				// has no catch around these lookups.
				mensajes[-1].Add(Properties.Resources.CreacionBDOk);

				CargarListaBD(_CBServidor.Text, _EUsuario.Text, _EPassword.Text);
				// Selecting the new name switches back to select mode and enables Accept if the
				// reloaded list contains it.
				SeleccionarBD(_ENuevaBD.Text, true);
			} else {
				mensajes[-1].Add(Properties.Resources.CreacionBDError);
			}

			Cursor.Current = Cursors.Default;

			if(mensajes.Values.Count > 0) {
				var dlg = new VentanaAvisos() { ListaMensajes = mensajes };
				dlg.Show();
			}
		}

		private void _FGestionBD_FormClosing(object sender, FormClosingEventArgs e) {
			
			// A Cancel result closes without checks and leaves CadenaCodificacion unchanged.
			if(this.DialogResult == DialogResult.Cancel) {
				e.Cancel = false;
				return;
			}

			// Any other close requires a non-empty selection in the database list, whichever radio
			// button is checked.
			if(_CBSeleccionarBD.SelectedItem == null || _CBSeleccionarBD.SelectedItem.ToString() == "") {
				MessageBox.Show(Properties.Resources._FGestionBD_DebeSeleccionarUnaBaseDeDatos,
								Properties.Resources.CreacionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}

			//Obtener la cadena de conexión
			var cadenaconexion = GestionBD.CrearCadenaConexion(_CBServidor.Text, _RBSeleccionarBD.Checked ? _CBSeleccionarBD.Text : _ENuevaBD.Text, _EUsuario.Text, _EPassword.Text);
			// A null string from CrearCadenaConexion keeps the form open without a message.
			if(cadenaconexion == null) {
				e.Cancel = true;
				return;
			}

			//Comprobar si tiene acceso a la BD
			if(!GestionBD.PuedeConectarConBD(cadenaconexion)) {
				MessageBox.Show(Properties.Resources._FGestionBD_ErrorConexionBD,
								Properties.Resources.CreacionBD, MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}

			//Comprobar que la estructura de la BD es correcta
			if(string.IsNullOrEmpty( _EVersionBD.Text) || _EVersionBD.Text == "-1") {
				// Empty version text or the literal "-1" counts as a wrong structure. Answering
				// Yes accepts it anyway, and the update check below is then skipped.
				var resUsuario = MessageBox.Show(Properties.Resources._FGestionBD_ErrorEstructuraBDIncorrecta,
								Properties.Resources.CreacionBD, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				//Si es 'No'
				if(resUsuario == DialogResult.No) {
					e.Cancel = true;
					return;
				}
			}

			//Comprobar que la BD esta actualizada
			else if(GestionBD.HayActualizacionesBDDisponibles(_CBServidor.Text, _CBSeleccionarBD.SelectedItem.ToString(), _EUsuario.Text, _EPassword.Text)) {
				// Only a readable version reaches this check. Answering No keeps the form open so
				// the user can update first.
				var resUsuario = MessageBox.Show(Properties.Resources._FGestionBD_PreguntaBDNoActualizada,
								Properties.Resources.CreacionBD, MessageBoxButtons.YesNo);
				//Si es 'No'
				if(resUsuario == DialogResult.No) {
					e.Cancel = true;
					return;
				}
			}

			//Guardar la cadena en el resultado
			_CadenaCodificacion = GestionBD.CrearCadenaConexion(_CBServidor.Text, _RBSeleccionarBD.Checked ? _CBSeleccionarBD.Text : _ENuevaBD.Text, _EUsuario.Text, _EPassword.Text);

			//Aceptar
			this.DialogResult = DialogResult.OK;
			// Sets OK whenever validation passes, even if the close was not started by the Accept
			// button.
			e.Cancel = false;
		}

		private void _BIdioma_Click(object sender, EventArgs e) {

			var dlgres = MessageBox.Show(Properties.Resources._FGestionBD_EstaSeguroDeQueDeseaTraducirLosCamposDeLaBaseD_Etc, 
				Properties.Resources.GestionBD_TraduccionDeBaseDeDatos, MessageBoxButtons.YesNo);
			if(dlgres == DialogResult.Yes)
				GestionBD.TraducirBD(_CBServidor.Text, _CBSeleccionarBD.Text, _EUsuario.Text, _EPassword.Text, GestionBD.Idioma.CadenaToEnumIdioma(_CBIdioma.Text), true);
		}

		/// <summary>
		/// Builds the list once: the current text first, then each discovered instance that is not
		/// an exact repeat of it. If nothing is found and the field is empty, the list stays empty
		/// and the next drop-down searches again.
		/// </summary>
		private void _CBServidor_DropDown(object sender, EventArgs e) {
			//Rellena la lista con los servidores que detecte
			if(listaServidores.Count == 0) {
				try {
					Cursor.Current = Cursors.WaitCursor;

					//Agrega el servidor que ya tenia
					if(!string.IsNullOrEmpty( _CBServidor.Text))
						listaServidores.Add(_CBServidor.Text);

					DataTable dataTableServidores = SqlDataSourceEnumerator.Instance.GetDataSources();
					foreach(DataRow fila in dataTableServidores.Rows) {
						var sqlserver = fila[0].ToString();
						// Column 0 holds the server name and column 1 the instance name. A named
						// instance becomes server\instance; for example, HOST and SQLEXPRESS give
						// HOST\SQLEXPRESS.
						if(!string.IsNullOrEmpty(fila[1].ToString()))
							sqlserver = sqlserver + "\\" + fila[1].ToString();
						if(sqlserver != _CBServidor.Text)
							listaServidores.Add(sqlserver);
					}

					_CBServidor.DataSource = listaServidores;

					Cursor.Current = Cursors.Default;
				} catch(Exception) {
					// On failure the list holds only the server from the stored connection string.
					// Because the list is then non-empty, later drop-downs do not rebuild it.
					listaServidores.Clear();
					Cursor.Current = Cursors.Default;
					var cadenaconexion = new SqlConnectionStringBuilder(_CadenaCodificacion);
					listaServidores.Add(cadenaconexion.DataSource);
					_CBServidor.DataSource = listaServidores;
				}
			}


		}
	}
}
