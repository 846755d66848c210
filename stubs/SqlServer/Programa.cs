// Sustituto de Microsoft SQL Server para pruebas: servidor TDS en loopback que pasa el SQL a SQLite.
// Programa principal: argumentos, escucha de conexiones y gestión de las bases de datos (un fichero SQLite cada una).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace SqlServer {
	static class Programa {
		public static string Datos = Path.GetFullPath("datos");
		public static string Usuario = "sa";
		public static string Password = "InterfazBD.2026";
		public static bool Log;

		static void Main(string[] args) {
			int puerto = 1433;
			for (int i = 0; i < args.Length; i++) {
				string valor = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i]) {
					case "--puerto": puerto = int.Parse(valor); i++; break;
					case "--datos": Datos = Path.GetFullPath(valor); i++; break;
					case "--usuario": Usuario = valor; i++; break;
					case "--password": Password = valor; i++; break;
					case "--log": Log = true; break;
					default: Console.Error.WriteLine("Argumento desconocido: " + args[i]); Environment.Exit(2); break;
				}
			}
			Directory.CreateDirectory(Datos);
			BasesDatos.Abrir("master", true).Dispose();

			foreach (IPAddress ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback }) {
				var l = new TcpListener(ip, puerto);
				try {
					l.Start();
				} catch (SocketException e) {
					// IPv6 puede no estar disponible; IPv4 es obligatorio
					if (ip == IPAddress.Loopback) { Console.Error.WriteLine(e.Message); Environment.Exit(1); }
					continue;
				}
				Task.Run(async () => {
					while (true) {
						TcpClient c = await l.AcceptTcpClientAsync();
						_ = Task.Factory.StartNew(() => new Sesion(c).Atender(), TaskCreationOptions.LongRunning);
					}
				});
			}
			Console.WriteLine("Escuchando en el puerto " + puerto);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	/// <summary>Error con número de SQL Server que se devuelve al cliente como token ERROR</summary>
	class ErrorSql : Exception {
		public int Numero;
		public byte Clase;
		public ErrorSql(int numero, string mensaje, byte clase = 16) : base(mensaje) { Numero = numero; Clase = clase; }
	}

	/// <summary>Cada base de datos es un fichero SQLite "nombre.db" en la carpeta de datos</summary>
	static class BasesDatos {
		static readonly object bloqueo = new object();

		static IEnumerable<string> Nombres() => Directory.GetFiles(Programa.Datos, "*.db").Select(Path.GetFileNameWithoutExtension);

		/// <summary>Ruta del fichero de la base (sin distinguir mayúsculas) o null si no existe</summary>
		public static string Ruta(string nombre) {
			string n = Nombres().FirstOrDefault(x => x.Equals(nombre, StringComparison.OrdinalIgnoreCase));
			return n == null ? null : Path.Combine(Programa.Datos, n + ".db");
		}

		public static SqliteConnection Abrir(string nombre, bool crear = false) {
			string ruta = Ruta(nombre) ?? (crear ? Path.Combine(Programa.Datos, nombre + ".db") : null);
			if (ruta == null)
				throw new ErrorSql(4060, "Cannot open database \"" + nombre + "\" requested by the login. The login failed.", 11);
			var con = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = ruta, Pooling = false, DefaultTimeout = 60 }.ToString());
			con.Open();
			Ejecutar(con, "PRAGMA journal_mode=WAL; PRAGMA busy_timeout=60000; PRAGMA foreign_keys=ON;" +
				"CREATE TEMP VIEW sysobjects AS SELECT name COLLATE NOCASE AS name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype " +
				"FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!';" +
				"CREATE TEMP TABLE sysdatabases(name TEXT COLLATE NOCASE, dbid INTEGER, database_id INTEGER);");
			return con;
		}

		/// <summary>Rellena la tabla temporal sysdatabases: master es 1 y las de usuario empiezan en 5</summary>
		public static void Listar(SqliteConnection con) {
			var l = Nombres().Where(n => !n.Equals("master", StringComparison.OrdinalIgnoreCase)).ToList();
			string valores = "('master',1,1)";
			for (int i = 0; i < l.Count; i++)
				valores += ",(@n" + i + "," + (i + 5) + "," + (i + 5) + ")";
			using var cmd = con.CreateCommand();
			cmd.CommandText = "DELETE FROM temp.sysdatabases; INSERT INTO temp.sysdatabases VALUES " + valores;
			for (int i = 0; i < l.Count; i++)
				cmd.Parameters.AddWithValue("@n" + i, l[i]);
			cmd.ExecuteNonQuery();
		}

		public static void Crear(string nombre) {
			lock (bloqueo) {
				if (Ruta(nombre) != null)
					throw new ErrorSql(1801, "Database '" + nombre + "' already exists. Choose a different database name.");
				if (nombre.Length == 0 || nombre.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
					throw new ErrorSql(1801, "Invalid database name '" + nombre + "'.");
				Abrir(nombre, true).Dispose();
			}
		}

		public static void Borrar(string nombre) {
			lock (bloqueo) {
				string ruta = Ruta(nombre);
				if (ruta == null || nombre.Equals("master", StringComparison.OrdinalIgnoreCase))
					throw new ErrorSql(3701, "Cannot drop the database '" + nombre + "', because it does not exist or you do not have permission.");
				foreach (string f in new[] { ruta, ruta + "-wal", ruta + "-shm" })
					File.Delete(f);
			}
		}

		public static void Ejecutar(SqliteConnection con, string sql) {
			using var cmd = con.CreateCommand();
			cmd.CommandText = sql;
			cmd.ExecuteNonQuery();
		}
	}
}
