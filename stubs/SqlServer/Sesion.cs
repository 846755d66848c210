// Sustituto de Microsoft SQL Server para pruebas: servidor TDS en loopback que pasa el SQL a SQLite.
// Sesión: una conexión de cliente (PRELOGIN, LOGIN7, lotes SQL, RPC sp_executesql y transacciones).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer {
	enum Tipo { Int, BigInt, SmallInt, TinyInt, Bit, Real, Float, Decimal, Fecha, Fecha2, Guid, Texto, Binario }

	class Sesion {
		static int contador;
		static long contadorTx;
		static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // LCID 0x0409, sin distinguir mayúsculas (Latin1_General_CI_AS)
		static readonly CultureInfo ci = CultureInfo.InvariantCulture;
		const string FormatoFecha = "yyyy-MM-dd HH:mm:ss.fff";

		readonly TcpClient cliente;
		readonly NetworkStream red;
		readonly MemoryStream ms = new MemoryStream();
		readonly BinaryWriter w;
		readonly int id = Interlocked.Increment(ref contador);
		int tamPaquete = 4096;
		string bd;
		SqliteConnection con;
		long transaccion;

		public Sesion(TcpClient c) {
			cliente = c;
			red = c.GetStream();
			w = new BinaryWriter(ms);
		}

		public void Atender() {
			try {
				while (true) {
					byte[] m = Leer(out byte tipo);
					switch (tipo) {
						case 0x12: Prelogin(); break;
						case 0x10: if (!Login(m)) { Enviar(); return; } break;
						case 0x01: Lote(Encoding.Unicode.GetString(m, Cabeceras(m), m.Length - Cabeceras(m)), null, false); break;
						case 0x03: Rpc(m); break;
						case 0x0E: Tm(m); break;
						// An attention packet is answered with a DONE carrying the attention flag.
						// Each request here runs to its end before the next packet is read, so
						// nothing is actually cancelled, whereas SQL Server stops the batch that
						// is running.
						case 0x06: Done(0xFD, 0x20, 0, 0); break;   // atención (cancelar)
						default: throw new IOException("Paquete no soportado: " + tipo);
					}
					Enviar();
				}
			} catch (IOException) {
			} catch (Exception e) {
				Console.Error.WriteLine("[" + id + "] " + e);
			} finally {
				con?.Dispose();
				cliente.Dispose();
			}
		}

		void Log(string texto) {
			if (Programa.Log) Console.Error.WriteLine("[" + id + "] " + texto);
		}

		// ---------------- Paquetes y tokens ----------------

		byte[] Leer(out byte tipo) {
			var m = new MemoryStream();
			var h = new byte[8];
			while (true) {
				red.ReadExactly(h);
				tipo = h[0];
				var datos = new byte[(h[2] << 8 | h[3]) - 8];
				red.ReadExactly(datos);
				m.Write(datos);
				if ((h[1] & 1) != 0) return m.ToArray();
			}
		}

		void Enviar() {
			byte[] d = ms.ToArray();
			ms.SetLength(0);
			for (int n = 0, num = 1; n < d.Length; num++) {
				int l = Math.Min(tamPaquete - 8, d.Length - n);
				var p = new byte[l + 8];
				p[0] = 4;
				p[1] = (byte)(n + l >= d.Length ? 1 : 0);
				p[2] = (byte)((l + 8) >> 8);
				p[3] = (byte)(l + 8);
				p[6] = (byte)num;
				Array.Copy(d, n, p, 8, l);
				red.Write(p);
				n += l;
			}
		}

		static int Cabeceras(byte[] m) => BitConverter.ToInt32(m, 0);   // ALL_HEADERS: empieza por su longitud total
		static byte[] BVarchar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
		static byte[] BVarbyte(byte[] b) => new[] { (byte)b.Length }.Concat(b).ToArray();
		void B(params byte[] b) => w.Write(b);

		void EnvChange(byte tipo, byte[] nuevo, byte[] viejo) {
			B(0xE3);
			w.Write((ushort)(1 + nuevo.Length + viejo.Length));
			B(tipo);
			B(nuevo);
			B(viejo);
		}

		void Error(int numero, byte clase, string mensaje) {
			Log("ERROR " + numero + " " + mensaje);
			B(0xAA);
			w.Write((ushort)(14 + mensaje.Length * 2));
			w.Write(numero);
			B(1, clase);
			w.Write((ushort)mensaje.Length);
			B(Encoding.Unicode.GetBytes(mensaje));
			B(0, 0);     // servidor y procedimiento vacíos
			w.Write(1);  // línea
		}

		/// <summary>DONE, DONEINPROC o DONEPROC; devuelve la posición del estado para poder corregirlo</summary>
		long Done(byte token, int estado, int orden, long filas) {
			B(token);
			long pos = ms.Position;
			w.Write((ushort)estado);
			w.Write((ushort)orden);
			w.Write(filas);
			return pos;
		}

		// ---------------- Inicio de sesión ----------------

		void Prelogin() {
			// VERSION (10.50.1600), ENCRYPTION = NOT_SUP, INSTOPT y MARS; cada entrada: opción, posición y longitud
			B(0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF);
			B(10, 50, 0x06, 0x40, 0, 0, 2, 0, 0);
		}

		bool Login(byte[] m) {
			string Campo(int pos) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, pos), BitConverter.ToUInt16(m, pos + 2) * 2);
			// La contraseña llega con los medios bytes cambiados y XOR 0xA5
			byte[] clave = m.Skip(BitConverter.ToUInt16(m, 44)).Take(BitConverter.ToUInt16(m, 46) * 2)
				.Select(x => (byte)((x ^ 0xA5) << 4 | (x ^ 0xA5) >> 4)).ToArray();
			string usuario = Campo(40), nombreBd = Campo(68);
			Log("LOGIN " + usuario + " " + nombreBd);
			try {
				// Only the single login set in Programa is accepted, with the user name matched
				// ignoring case; SQL Server accepts any login defined on it.
				if (!usuario.Equals(Programa.Usuario, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(clave) != Programa.Password)
					throw new ErrorSql(18456, "Login failed for user '" + usuario + "'.", 14);
				CambiarBd(nombreBd == "" ? "master" : nombreBd);
			} catch (ErrorSql e) {
				Error(e.Numero, e.Clase, e.Message);
				Done(0xFD, 0x02, 0, 0);
				return false;
			}
			EnvChange(7, BVarbyte(Intercalacion), new byte[] { 0 });
			// LOGINACK: interfaz T-SQL, TDS 7.4 y versión 10.50.1600 (SQL Server 2008 R2)
			byte[] programa = BVarchar("Microsoft SQL Server");
			B(0xAD);
			w.Write((ushort)(9 + programa.Length));
			B(1, 0x74, 0, 0, 4);
			B(programa);
			B(10, 50, 0x06, 0x40);
			int tam = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
			EnvChange(4, BVarchar(tam.ToString()), BVarchar("4096"));
			Done(0xFD, 0, 0, 0);
			Enviar();
			tamPaquete = tam;
			return true;
		}

		void CambiarBd(string nombre) {
			var nueva = BasesDatos.Abrir(nombre);
			string real = Path.GetFileNameWithoutExtension(nueva.DataSource);
			con?.Dispose();
			con = nueva;
			EnvChange(1, BVarchar(real), BVarchar(bd ?? "master"));
			bd = real;
		}

		// ---------------- Transacciones: una de SQLite por conexión ----------------

		void Tm(byte[] m) {
			int p = Cabeceras(m), tipo = BitConverter.ToUInt16(m, p);
			Log("TM " + tipo);
			try {
				// Only begin (5), commit (7) and rollback (8) requests are served. A savepoint
				// request or any other type gets error 8501, while SQL Server also handles
				// savepoints.
				if (tipo == 5)
					Empezar();
				else if (tipo == 7 || tipo == 8) {
					var anterior = BitConverter.GetBytes(transaccion);
					if (transaccion != 0) {
						transaccion = 0;
						try { BasesDatos.Ejecutar(con, tipo == 7 ? "COMMIT" : "ROLLBACK"); } catch (SqliteException) when (tipo == 8) { }
					}
					EnvChange((byte)(tipo == 7 ? 9 : 10), new byte[] { 0 }, BVarbyte(anterior));
					int n = p + 3 + m[p + 2] * 2;   // tras el nombre: indicador de empezar otra
					if (m.Length > n && (m[n] & 1) != 0) Empezar();
				} else
					throw new ErrorSql(8501, "Distributed transactions are not supported.");
				Done(0xFD, 0, 0, 0);
			} catch (Exception e) when (e is ErrorSql || e is SqliteException) {
				Error(e is ErrorSql es ? es.Numero : 50000, 16, e.Message);
				Done(0xFD, 0x02, 0, 0);
			}
		}

		void Empezar() {
			// A begin inside an open transaction reuses it and resends the same descriptor, so one
			// commit or rollback ends all the work. In SQL Server a nested begin raises the
			// transaction count, and only the outermost commit ends the transaction.
			if (transaccion == 0) {
				BasesDatos.Ejecutar(con, "BEGIN IMMEDIATE");
				transaccion = Interlocked.Increment(ref contadorTx);
			}
			EnvChange(8, BVarbyte(BitConverter.GetBytes(transaccion)), new byte[] { 0 });
		}

		// ---------------- Ejecución ----------------

		void Rpc(byte[] m) {
			var r = new Lector { m = m, Pos = Cabeceras(m) };
			int largo = r.U16();
			// SQL Server accepts several procedure ids in place of a name, but only 10
			// (sp_executesql) is recognized here. Others, such as sp_prepare or sp_execute, become
			// "?" and are rejected below with error 2812.
			string proc = largo == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Cadena(largo);
			r.U16();
			var pars = new List<KeyValuePair<string, object>>();
			try {
				while (r.Pos < m.Length && m[r.Pos] != 0x80 && m[r.Pos] != 0xFF) {
					string nombre = r.Cadena(r.U8());
					r.U8();
					pars.Add(new KeyValuePair<string, object>(nombre, r.Valor()));
				}
				if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || pars.Count == 0)
					throw new ErrorSql(2812, "Could not find stored procedure '" + proc + "'.");
			} catch (ErrorSql e) {
				Error(e.Numero, 16, e.Message);
				Done(0xFE, 0x02, 0, 0);
				return;
			}
			Lote((string)pars[0].Value, pars.Skip(2).ToList(), true);
		}

		void Lote(string texto, List<KeyValuePair<string, object>> pars, bool rpc) {
			Log(texto + (pars == null ? "" : " | " + string.Join(", ", pars.Select(x => x.Key + "=" + (x.Value is byte[] b ? "byte[" + b.Length + "]" : x.Value ?? "NULL")))));
			byte token = (byte)(rpc ? 0xFF : 0xFD);
			long estado = -1;
			try {
				foreach (var s in Traductor.Dividir(texto))
					estado = Sentencia(s, pars, token);
			} catch (Exception e) when (!(e is IOException)) {
				Error(e is ErrorSql es ? es.Numero : 50000, 16, e.Message);
				estado = Done(token, 0x03, 0, 0);
			}
			if (rpc) {
				B(0x79);     // RETURNSTATUS 0
				w.Write(0);
				// The return status is always 0, even when a statement failed, whereas
				// sp_executesql in SQL Server returns a non-zero status on failure.
				Done(0xFE, estado < 0 ? 0 : ms.GetBuffer()[estado] & 0x02, 0xE0, 0);
			} else if (estado < 0)
				Done(0xFD, 0, 0, 0);
			else {
				// el último DONE del lote va sin DONE_MORE
				ms.GetBuffer()[estado] &= 0xFE;
			}
		}

		long Sentencia(List<string> s, List<KeyValuePair<string, object>> pars, byte token) {
			var pal = s.Where(x => x != " ").Take(3).ToList();
			string p0 = Traductor.Pal(pal[0]), p1 = pal.Count > 1 ? Traductor.Pal(pal[1]) : null;
			if (p0 == "USE" && pal.Count > 1) {
				if (transaccion != 0) throw new ErrorSql(3902, "USE is not allowed inside a transaction.");
				CambiarBd(Traductor.Nombre(pal[1]));
				return Done(token, 0x01, 0, 0);
			}
			if (p1 == "DATABASE" && pal.Count > 2 && (p0 == "CREATE" || p0 == "DROP")) {
				if (p0 == "CREATE") BasesDatos.Crear(Traductor.Nombre(pal[2]));
				else BasesDatos.Borrar(Traductor.Nombre(pal[2]));
				return Done(token, 0x01, 0, 0);
			}
			// SET statements are acknowledged and otherwise ignored, so options such as NOCOUNT or
			// the isolation level have no effect here, unlike in SQL Server.
			if (p0 == "SET")
				return Done(token, 0x01, 0, 0);
			string sql = Traductor.Traducir(s);
			if (sql.Contains("sysdatabases", StringComparison.OrdinalIgnoreCase))
				BasesDatos.Listar(con);
			using var cmd = con.CreateCommand();
			cmd.CommandText = sql;
			foreach (var par in pars ?? new List<KeyValuePair<string, object>>())
				cmd.Parameters.AddWithValue(par.Key, par.Value ?? DBNull.Value);
			using var rd = cmd.ExecuteReader();
			int nc = rd.FieldCount;
			if (nc == 0) {
				int orden = p0 switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
				return Done(token, orden == 0 ? 0x01 : 0x11, orden, orden == 0 ? 0 : Math.Max(0, rd.RecordsAffected));
			}
			// Se lee todo antes de describir las columnas: el tipo de las calculadas sale de sus valores
			var declarados = new string[nc];
			for (int i = 0; i < nc; i++)
				try { declarados[i] = rd.GetDataTypeName(i); } catch (InvalidOperationException) { }
			var filas = new List<object[]>();
			while (rd.Read()) {
				var f = new object[nc];
				for (int i = 0; i < nc; i++) f[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
				filas.Add(f);
			}
			var tipos = new Tipo[nc];
			var escalas = new byte[nc];
			for (int i = 0; i < nc; i++) {
				tipos[i] = TipoColumna(declarados[i], filas.Select(f => f[i]).Where(v => v != null).ToList());
				foreach (var f in filas)
					if (f[i] != null && (f[i] = Convertir(f[i], tipos[i])) is decimal d)
						escalas[i] = (byte)Math.Max(escalas[i], Math.Min(10, (int)d.Scale));
			}
			B(0x81);     // COLMETADATA
			w.Write((ushort)nc);
			for (int i = 0; i < nc; i++) {
				Tipo t = tipos[i];
				w.Write(0);
				w.Write((ushort)0x0009);
				if (t <= Tipo.TinyInt) B(0x26, Largo(t));
				else if (t == Tipo.Bit) B(0x68, 1);
				else if (t == Tipo.Real || t == Tipo.Float) B(0x6D, (byte)(t == Tipo.Real ? 4 : 8));
				else if (t == Tipo.Decimal) B(0x6A, 17, 38, escalas[i]);
				else if (t == Tipo.Fecha) B(0x6F, 8);
				else if (t == Tipo.Fecha2) B(0x2A, 3);
				else if (t == Tipo.Guid) B(0x24, 16);
				else if (t == Tipo.Texto) B(0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34);
				else B(0xA5, 0xFF, 0xFF);
				string nombre = rd.GetName(i);
				B(BVarchar(nombre.Length > 128 ? nombre.Substring(0, 128) : nombre));
			}
			foreach (var f in filas) {
				B(0xD1);     // ROW
				for (int i = 0; i < nc; i++) Valor(f[i], tipos[i], escalas[i]);
			}
			return Done(token, 0x11, 0xC1, filas.Count);
		}

		static byte Largo(Tipo t) => t switch { Tipo.BigInt => 8, Tipo.SmallInt => 2, Tipo.TinyInt => 1, _ => 4 };

		/// <summary>Tipo de la columna: el declarado en la tabla o, en las calculadas, el de sus valores</summary>
		static Tipo TipoColumna(string declarado, List<object> valores) {
			string d = (declarado ?? "").ToUpperInvariant();
			Tipo? t = d.Contains("BIGINT") ? Tipo.BigInt : d.Contains("SMALLINT") ? Tipo.SmallInt : d.Contains("TINYINT") ? Tipo.TinyInt
				: d == "BIT" ? Tipo.Bit : d == "REAL4" ? Tipo.Real : d.Contains("INT") ? Tipo.Int : d.Contains("UNIQUEIDENTIFIER") ? Tipo.Guid
				: d == "DATETIME2" ? Tipo.Fecha2 : d.Contains("DATE") ? Tipo.Fecha : d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("XML") || d == "SYSNAME" ? Tipo.Texto
				: d.Contains("FLOAT") || d.Contains("REAL") || d.Contains("DOUBLE") ? Tipo.Float
				: d.Contains("DEC") || d.Contains("NUMERIC") || d.Contains("MONEY") ? Tipo.Decimal
				: d.Contains("BINARY") || d.Contains("IMAGE") || (d == "BLOB" && valores.All(v => v is byte[])) ? Tipo.Binario : null;
			t ??= valores.FirstOrDefault() switch { long => Tipo.Int, double => Tipo.Float, byte[] => Tipo.Binario, _ => Tipo.Texto };
			return t == Tipo.Int && valores.Any(v => v is long l && (l < int.MinValue || l > int.MaxValue)) ? Tipo.BigInt : t.Value;
		}

		static object Convertir(object v, Tipo t) => t switch {
			Tipo.Int => Convert.ToInt32(v, ci),
			Tipo.BigInt => Convert.ToInt64(v, ci),
			Tipo.SmallInt => Convert.ToInt16(v, ci),
			Tipo.TinyInt => Convert.ToByte(v, ci),
			Tipo.Bit => v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(v, ci) != 0,
			Tipo.Real => Convert.ToSingle(v, ci),
			Tipo.Float => Convert.ToDouble(v, ci),
			Tipo.Decimal => Convert.ToDecimal(v, ci),
			Tipo.Fecha or Tipo.Fecha2 => Convert.ToDateTime(v, ci),
			Tipo.Guid => v is byte[] g ? new Guid(g) : Guid.Parse(Convert.ToString(v, ci)),
			Tipo.Binario => v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, ci)),
			_ => v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, ci)
		};

		void Valor(object v, Tipo t, byte escala) {
			if (t == Tipo.Texto || t == Tipo.Binario) {
				// PLP: longitud total, un trozo y el terminador
				byte[] b = v as byte[] ?? (v == null ? null : Encoding.Unicode.GetBytes((string)v));
				w.Write(b == null ? ulong.MaxValue : (ulong)b.Length);
				if (b == null) return;
				if (b.Length > 0) { w.Write(b.Length); B(b); }
				w.Write(0);
				return;
			}
			switch (v) {
				case null: B(0); break;
				case int i: B(4); w.Write(i); break;
				case long l: B(8); w.Write(l); break;
				case short s: B(2); w.Write(s); break;
				case byte b: B(1, b); break;
				case bool b: B(1, (byte)(b ? 1 : 0)); break;
				case double d: B(8); w.Write(d); break;
				case float r: B(4); w.Write(r); break;
				case Guid g: B(16); B(g.ToByteArray()); break;
				case DateTime f when t == Tipo.Fecha2:
					// datetime2(3): milisegundos del día (4 bytes) y días desde 0001-01-01 (3 bytes)
					B(7);
					w.Write((uint)(f.TimeOfDay.Ticks / 10000));
					B(BitConverter.GetBytes(f.Ticks / TimeSpan.TicksPerDay)[..3]);
					break;
				case DateTime f:
					// días desde 1900-01-01 y trescientosavos de segundo
					int dias = (f.Date - new DateTime(1900, 1, 1)).Days;
					long tics = (long)Math.Round(f.TimeOfDay.TotalMilliseconds * 0.3);
					if (tics >= 300L * 86400) { dias++; tics = 0; }
					B(8);
					w.Write(dias);
					w.Write((uint)tics);
					break;
				case decimal d:
					var mant = BigInteger.Abs(new BigInteger(Math.Round(d, escala) * (decimal)Math.Pow(10, escala)));
					var bytes = new byte[16];
					mant.ToByteArray().CopyTo(bytes, 0);
					B(17, (byte)(d < 0 ? 0 : 1));
					B(bytes);
					break;
			}
		}

		/// <summary>Lee los parámetros de un RPC y los deja en la forma en que se guardan en SQLite</summary>
		class Lector {
			public byte[] m;
			public int Pos;
			public int U8() => m[Pos++];
			public int U16() => BitConverter.ToUInt16(Bytes(2));
			public int I32() => BitConverter.ToInt32(Bytes(4));
			public byte[] Bytes(int n) { Pos += n; return m.AsSpan(Pos - n, n).ToArray(); }
			public string Cadena(int caracteres) => Encoding.Unicode.GetString(Bytes(caracteres * 2));

			byte[] Plp() {
				if (BitConverter.ToUInt64(Bytes(8)) == ulong.MaxValue) return null;
				var r = new MemoryStream();
				for (int n; (n = I32()) != 0;) r.Write(Bytes(n));
				return r.ToArray();
			}

			static string Fecha(DateTime f) => f.ToString(FormatoFecha, ci);

			public object Valor() {
				int tipo = U8(), n;
				byte[] b;
				switch (tipo) {
					case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:   // int, bit, float, money, datetime, guid
						U8();
						if ((n = U8()) == 0) return null;
						b = Bytes(n);
						var inicio = new DateTime(1900, 1, 1);
						return tipo switch {
							0x26 => n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b),
							0x68 => b[0] != 0 ? 1L : 0L,
							0x6D => n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
							0x6E => (double)((n == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m),
							0x24 => new Guid(b).ToString(),
							_ => Fecha(n == 4 ? inicio.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
								: inicio.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3)))
						};
					case 0x6A: case 0x6C: {   // decimal, numeric
						U16();
						int escala = U8();
						if ((n = U8()) == 0) return null;
						int signo = U8() == 1 ? 1 : -1;
						// Decimal and numeric parameters become double, so digits beyond double
						// precision are lost; SQL Server keeps the exact value up to 38 digits.
						return signo * (double)new BigInteger(Bytes(n - 1), true) / Math.Pow(10, escala);
					}
					case 0x28: case 0x2A: {   // date, datetime2
						int escala = tipo == 0x2A ? U8() : 0;
						if ((n = U8()) == 0) return null;
						b = Bytes(n);
						long dias = b[n - 3] | b[n - 2] << 8 | b[n - 1] << 16, tiempo = 0;
						for (int i = n - 4; i >= 0; i--) tiempo = tiempo << 8 | b[i];
						return Fecha(new DateTime(1, 1, 1).AddDays(dias).AddTicks(tiempo * (long)Math.Pow(10, 7 - escala)));
					}
					case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: {   // (n)(var)char, (var)binary
						int max = U16();
						bool binario = tipo == 0xA5 || tipo == 0xAD;
						if (!binario) Bytes(5);
						b = max == 0xFFFF ? Plp() : (n = U16()) == 0xFFFF ? null : Bytes(n);
						return b == null || binario ? b : tipo >= 0xE7 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
					}
					case 0x22: case 0x23: case 0x63:   // image, text, ntext
						I32();
						if (tipo != 0x22) Bytes(5);
						if ((n = I32()) == -1) return null;
						b = Bytes(n);
						return tipo == 0x22 ? b : tipo == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
					case 0xF1:   // xml
						if (U8() == 1) { Cadena(U8()); Cadena(U8()); Cadena(U16()); }
						b = Plp();
						return b == null ? null : Encoding.Unicode.GetString(b).TrimStart('\uFEFF');
				}
				throw new ErrorSql(8016, "Unsupported parameter type 0x" + tipo.ToString("X2") + ".");
			}
		}
	}
}
