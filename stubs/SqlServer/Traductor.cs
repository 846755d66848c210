// Sustituto de Microsoft SQL Server para pruebas: servidor TDS en loopback que pasa el SQL a SQLite.
// Traductor: divide los lotes de T-SQL en sentencias y reescribe las formas que SQLite no entiende.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServer {
	/// <summary>
	/// Splits T-SQL batches into per-statement token lists and rewrites each statement for SQLite,
	/// working backwards through the tokens. Statement boundaries are guessed from keywords,
	/// because T-SQL needs no separator.
	/// </summary>
	static class Traductor {
		const string FechaActual = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

		/// <summary>Parte el texto en símbolos: espacios y comentarios quedan como " "; N'..' pasa a '..'</summary>
		static List<string> Simbolos(string s) {
			var r = new List<string>();
			int i = 0;
			while (i < s.Length) {
				char c = s[i];
				int j = i + 1;
				if (char.IsWhiteSpace(c) || (c == '-' && j < s.Length && s[j] == '-') || (c == '/' && j < s.Length && s[j] == '*')) {
					if (c == '-') j = s.IndexOf('\n', j) is int n && n >= 0 ? n : s.Length;
					else if (c == '/') j = s.IndexOf("*/", j + 1) is int m && m >= 0 ? m + 2 : s.Length;
					while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
					if (r.Count == 0 || r[^1] != " ") r.Add(" ");
					i = j;
					continue;
				}
				if ((c == 'N' || c == 'n') && j < s.Length && s[j] == '\'' && (r.Count == 0 || !EsPalabra(r[^1]))) {
					i++;
					c = '\'';
					j++;
				}
				if (c == '\'' || c == '"' || c == '[') {
					char fin = c == '[' ? ']' : c;
					while (j < s.Length)
						if (s[j++] == fin) {
							if (j < s.Length && s[j] == fin) j++;
							else break;
						}
				} else if (EsLetra(c))
					while (j < s.Length && EsLetra(s[j])) j++;
				r.Add(s.Substring(i, j - i));
				i = j;
			}
			return r;
		}

		static bool EsLetra(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
		static bool EsPalabra(string t) => EsLetra(t[0]);

		/// <summary>Palabra en mayúsculas, o null si el símbolo no es una palabra</summary>
		public static string Pal(string t) => t.Length > 0 && (char.IsLetter(t[0]) || t[0] == '_' || t[0] == '@') ? t.ToUpperInvariant() : null;

		/// <summary>Identificador sin corchetes ni comillas dobles</summary>
		public static string Nombre(string t) {
			if (t.Length > 1 && t[0] == '[') return t.Substring(1, t.Length - 2).Replace("]]", "]");
			if (t.Length > 1 && t[0] == '"') return t.Substring(1, t.Length - 2).Replace("\"\"", "\"");
			return t;
		}

		static int Siguiente(List<string> t, int i) {
			for (i++; i < t.Count; i++)
				if (t[i] != " ") return i;
			return -1;
		}

		static int Anterior(List<string> t, int i) {
			for (i--; i >= 0; i--)
				if (t[i] != " ") return i;
			return -1;
		}

		/// <summary>Índice del paréntesis que cierra el que está en a</summary>
		static int Cierre(List<string> t, int a) {
			int p = 0;
			for (int i = a; i < t.Count; i++)
				if (t[i] == "(") p++;
				else if (t[i] == ")" && --p == 0) return i;
			return t.Count - 1;
		}

		/// <summary>Divide un lote en sentencias: por ';' o donde empieza otra sentencia (T-SQL no exige separador)</summary>
		public static List<List<string>> Dividir(string lote) {
			var t = Simbolos(lote);
			var res = new List<List<string>>();
			var act = new List<string>();
			int prof = 0;
			string primera = null, previa = null;
			bool fuente = false;
			void Cerrar() {
				if (act.Any(x => x != " ")) res.Add(act);
				act = new List<string>();
				primera = previa = null;
				fuente = false;
			}
			for (int i = 0; i < t.Count; i++) {
				string k = t[i], p = Pal(k);
				if (k == " ") { act.Add(k); continue; }
				if (prof <= 0 && (k == ";" || (primera != null && p != null && Corta(p, primera, previa, fuente, Siguiente(t, i) is int s && s >= 0 ? Pal(t[s]) : null)))) {
					Cerrar();
					prof = 0;
					if (k == ";") continue;
				}
				primera ??= p ?? k;
				if (prof == 0 && (p == "VALUES" || p == "SELECT" || p == "DEFAULT")) fuente = true;
				if (k == "(") prof++;
				else if (k == ")") prof--;
				act.Add(k);
				previa = p ?? k;
			}
			Cerrar();
			return res;
		}

		static bool Corta(string p, string primera, string previa, bool fuente, string sig) {
			if (previa is "ON" or "UNION" or "ALL" or "EXCEPT" or "INTERSECT" or "AS" or "(")
				return false;
			switch (p) {
				case "SELECT": return fuente || (primera != "INSERT" && primera != "WITH");
				case "INSERT": case "UPDATE": case "DELETE": case "USE": case "TRUNCATE": case "EXEC": case "EXECUTE": case "DECLARE": return true;
				case "SET": return primera != "UPDATE" && primera != "ALTER" && previa != "DELETE" && previa != "UPDATE";
				case "CREATE": case "DROP": case "ALTER": return sig is "TABLE" or "VIEW" or "INDEX" or "UNIQUE" or "DATABASE" or "TRIGGER" or "PROCEDURE" or "PROC" or "FUNCTION";
			}
			return false;
		}

		/// <summary>Reescribe una sentencia de T-SQL en el dialecto de SQLite</summary>
		public static string Traducir(List<string> sentencia) {
			// GETDATE() becomes local time as strftime text rather than a datetime value.
			// SCOPE_IDENTITY() and @@IDENTITY both become last_insert_rowid(), so @@IDENTITY does
			// not return identities inserted by triggers as it does in SQL Server.
			var t = new List<string>(sentencia);
			for (int i = t.Count - 1; i >= 0; i--) {
				string p = Pal(t[i]);
				int a = Siguiente(t, i);
				bool llamada = a >= 0 && t[a] == "(";
				if (p == "SYS" && a >= 0 && t[a] == "." && Siguiente(t, a) is int c && c >= 0 && Pal(t[c]) is "DATABASES" or "OBJECTS" or "TABLES")
					Reemplazar(t, i, c, Pal(t[c]) == "DATABASES" ? "sysdatabases" : "sysobjects");
				else if (Nombre(t[i]).Equals("dbo", StringComparison.OrdinalIgnoreCase) && t[i][0] != '\'' && a >= 0 && t[a] == ".")
					t.RemoveRange(i, a - i + 1);
				else if (t[i][0] == '[' && t[i].Contains("]]"))
					t[i] = "\"" + Nombre(t[i]).Replace("\"", "\"\"") + "\"";
				else if (p == "GETDATE" && llamada)
					Reemplazar(t, i, Cierre(t, a), FechaActual);
				else if (p == "SCOPE_IDENTITY" && llamada)
					Reemplazar(t, i, Cierre(t, a), "last_insert_rowid()");
				else if (p == "@@IDENTITY")
					t[i] = "last_insert_rowid()";
				else if (p == "ISNULL" && llamada)
					t[i] = "IFNULL";
				else if (p == "LEN" && llamada)
					t[i] = "LENGTH";
				else if (p == "CONVERT" && llamada) {
					// CONVERT(tipo, expr[, estilo]) -> CAST(expr AS afinidad)
					int e = Cierre(t, a), c1 = -1, c2 = e, prof = 0;
					for (int j = a + 1; j < e; j++)
						if (t[j] == "(") prof++;
						else if (t[j] == ")") prof--;
						else if (t[j] == "," && prof == 0) {
							if (c1 < 0) c1 = j;
							else { c2 = j; break; }
						}
					if (c1 < 0) continue;
					// Only the type and the expression are kept. Any third style argument is
					// dropped, whereas SQL Server uses it to choose the format of dates and
					// numbers.
					string tipo = string.Concat(t.GetRange(a + 1, c1 - a - 1)), expr = string.Concat(t.GetRange(c1 + 1, c2 - c1 - 1));
					Reemplazar(t, i, e, "CAST(" + expr + " AS " + Afinidad(tipo) + ")");
				} else if (p == "TOP" && Anterior(t, i) is int b && b >= 0 && Pal(t[b]) is "SELECT" or "DISTINCT" && a >= 0) {
					// SELECT TOP (n) ... -> SELECT ... LIMIT n, al final del mismo nivel de paréntesis
					int e = llamada ? Cierre(t, a) : a;
					string limite = string.Concat(t.GetRange(a, e - a + 1));
					t.RemoveRange(i, e - i + 1);
					int j = i, prof = 0;
					for (; j < t.Count; j++)
						if (t[j] == "(") prof++;
						else if (t[j] == ")" && prof-- == 0) break;
					t.Insert(j, " LIMIT " + limite + " ");
				}
			}
			int inicio = Siguiente(t, -1), segunda;
			if (inicio >= 0 && Pal(t[inicio]) == "CREATE" && (segunda = Siguiente(t, inicio)) >= 0 && Pal(t[segunda]) == "TABLE")
				t = Tabla(t);
			return string.Concat(t).Trim();
		}

		static void Reemplazar(List<string> t, int desde, int hasta, string texto) {
			t.RemoveRange(desde, hasta - desde + 1);
			t.Insert(desde, texto);
		}

		/// <summary>Afinidad de SQLite para un tipo de SQL Server (para CAST)</summary>
		static string Afinidad(string tipo) {
			tipo = tipo.ToUpperInvariant().Trim();
			return tipo.Contains("INT") || tipo == "BIT" ? "INTEGER" : tipo.Contains("FLOAT") || tipo.Contains("REAL") ? "REAL"
				: tipo.Contains("DEC") || tipo.Contains("NUMERIC") || tipo.Contains("MONEY") ? "NUMERIC" : tipo.Contains("BINARY") || tipo.Contains("IMAGE") ? "BLOB" : "TEXT";
		}

		/// <summary>CREATE TABLE: INT IDENTITY(x,y) -> INTEGER ... AUTOINCREMENT, textos sin distinguir mayúsculas, fuera (MAX) y CLUSTERED</summary>
		static List<string> Tabla(List<string> t) {
			var r = new List<string>();
			int prof = 0, pos = 0, iTipo = -1;
			bool identidad = false;
			for (int i = 0; i < t.Count; i++) {
				string k = t[i], p = Pal(k);
				if (k == " ") { r.Add(k); continue; }
				if (p is "CLUSTERED" or "NONCLUSTERED") continue;
				if (p == "COLLATE") { i = Siguiente(t, i); continue; }
				if (k == "(" && ++prof == 1 || k == "," && prof == 1) {
					r.Add(k);
					pos = 0;
					identidad = false;
					continue;
				}
				if (k == ")") prof--;
				int a = Siguiente(t, i);
				if (prof == 1 && p == "IDENTITY") {
					// The seed and increment inside IDENTITY(x,y) are discarded, so keys follow
					// SQLite AUTOINCREMENT. On any type other than INT or INTEGER, IDENTITY is
					// removed entirely, whereas SQL Server also accepts it on other integer and
					// decimal types.
					if (a >= 0 && t[a] == "(") i = Cierre(t, a);
					if (iTipo >= 0 && Nombre(r[iTipo]).ToUpperInvariant() is "INT" or "INTEGER") {
						r[iTipo] = "INTEGER";
						identidad = true;
					}
					continue;
				}
				if (prof == 1 && ++pos == 2) {
					iTipo = r.Count;
					// REAL se declara como REAL4 para distinguirlo de los valores reales calculados (se devuelve como float de 4 bytes)
					r.Add(Nombre(k).ToUpperInvariant() == "REAL" ? "REAL4" : k);
					if (a >= 0 && t[a] == "(") {
						int e = Cierre(t, a);
						if (!t.GetRange(a, e - a).Any(x => Pal(x) == "MAX")) r.AddRange(t.GetRange(a, e - a + 1));
						i = e;
					}
					if (Nombre(k).ToUpperInvariant() is "NVARCHAR" or "VARCHAR" or "NCHAR" or "CHAR" or "NTEXT" or "TEXT" or "SYSNAME")
						r.Add(" COLLATE NOCASE");
					continue;
				}
				r.Add(k);
				if (identidad && p == "KEY") r.Add(" AUTOINCREMENT");
			}
			return r;
		}
	}
}
