// The T-SQL side of the SQL Server stand-in: a tokenizer, the rewrites that let PostgreSQL run what the program
// sends (parameters and variables as literals, TOP n, [brackets], 'quoted' aliases, IIF, CONVERT, bare date
// parts, FOR XML PATH(''), ## temporary tables), and an interpreter for batches with DECLARE, cursors and WHILE.
// The rest of T-SQL (ISNULL, GETDATE, DATEADD, + on text, bit compared with 1/0...) is made by compatibilidad.sql.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
    class TSqlNoSoportado : Exception
    {
        public TSqlNoSoportado(string mensaje) : base(mensaje) { }
    }

    enum Clase { Espacio, Cadena, Palabra, Numero, Variable, Simbolo }

    class Token
    {
        public Clase Clase;
        public string Texto;
        public Token(Clase clase, string texto) { Clase = clase; Texto = texto; }
        public bool Es(string palabra) { return Clase == Clase.Palabra && Texto.Equals(palabra, StringComparison.OrdinalIgnoreCase); }
        public bool EsSimbolo(string s) { return Clase == Clase.Simbolo && Texto == s; }
        public override string ToString() { return Texto; }
    }

    static class Lexico
    {
        static readonly Regex Patron = new Regex(
            @"(?<e>\s+|--[^\n]*|/\*.*?\*/)|(?<c>N?'(?:[^']|'')*')|(?<p>\[[^\]]*\]|""[^""]*""|##?\w+|[A-Za-z_\u00C0-\u024F][\w$\u00C0-\u024F]*)|(?<n>\d+(?:\.\d+)?)|(?<v>@@?\w+)|(?<s><>|<=|>=|!=|\|\||.)",
            RegexOptions.Singleline | RegexOptions.Compiled);

        public static List<Token> Tokens(string sql)
        {
            var lista = new List<Token>();
            foreach (Match m in Patron.Matches(sql))
            {
                if (m.Groups["e"].Success) lista.Add(new Token(Clase.Espacio, m.Value.StartsWith("-") || m.Value.StartsWith("/*") ? " " : m.Value));
                else if (m.Groups["c"].Success) lista.Add(new Token(Clase.Cadena, m.Value.StartsWith("N") ? m.Value.Substring(1) : m.Value));
                else if (m.Groups["p"].Success) lista.Add(new Token(Clase.Palabra, Identificador(m.Value)));
                else if (m.Groups["n"].Success) lista.Add(new Token(Clase.Numero, m.Value));
                else if (m.Groups["v"].Success) lista.Add(new Token(Clase.Variable, m.Value));
                else lista.Add(new Token(Clase.Simbolo, m.Value));
            }
            return lista;
        }

        // [x] and "x" name what T-SQL names without case; ##x and #x (temporary tables) stay as they are.
        static string Identificador(string texto)
        {
            if (texto.StartsWith("[") || texto.StartsWith("\""))
            {
                string nombre = texto.Substring(1, texto.Length - 2);
                return Regex.IsMatch(nombre, @"^[A-Za-z_]\w*$") ? nombre : "\"" + nombre + "\"";
            }
            return texto;
        }

        public static string Texto(IEnumerable<Token> tokens) { return string.Concat(tokens.Select(t => t.Texto)); }

        public static int Siguiente(List<Token> t, int i)
        {
            i++;
            while (i < t.Count && t[i].Clase == Clase.Espacio) i++;
            return i;
        }

        public static int Anterior(List<Token> t, int i)
        {
            i--;
            while (i >= 0 && t[i].Clase == Clase.Espacio) i--;
            return i;
        }

        public static int Cierre(List<Token> t, int abre)
        {
            int nivel = 0;
            for (int i = abre; i < t.Count; i++)
            {
                if (t[i].EsSimbolo("(")) nivel++;
                else if (t[i].EsSimbolo(")") && --nivel == 0) return i;
            }
            throw new TSqlNoSoportado("unbalanced parentheses");
        }

        // The arguments between the parentheses at abre and cierre, split at the commas of their level.
        public static List<List<Token>> Argumentos(List<Token> t, int abre, int cierre)
        {
            var args = new List<List<Token>> { new List<Token>() };
            int nivel = 0;
            for (int i = abre + 1; i < cierre; i++)
            {
                if (t[i].EsSimbolo("(")) nivel++;
                if (t[i].EsSimbolo(")")) nivel--;
                if (nivel == 0 && t[i].EsSimbolo(",")) args.Add(new List<Token>());
                else args[^1].Add(t[i]);
            }
            return args;
        }
    }

    static class Reescritura
    {
        // Rewrites one statement for PostgreSQL; variables (and parameters) become literals.
        public static string Sentencia(List<Token> tokens, Func<string, string> variable)
        {
            // Variables become literal text in the statement, so PostgreSQL types each value from
            // the place it stands in, not from the parameter's declared type as SQL Server does.
            var t = tokens.Select(x => x.Clase == Clase.Variable ? new Token(Clase.Cadena, variable(x.Texto)) : x).ToList();
            ForXmlPath(t);
            Funcion(t, "IIF", a => "CASE WHEN " + Lexico.Texto(a[0]) + " THEN " + Lexico.Texto(a[1]) + " ELSE " + Lexico.Texto(a[2]) + " END");
            Funcion(t, "CONVERT", a => "CAST(" + Lexico.Texto(a[1]) + " AS " + Lexico.Texto(a[0]) + ")");
            foreach (var f in new[] { "DATEADD", "DATEDIFF" })
                Funcion(t, f, a => f + "('" + Lexico.Texto(a[0]).Trim() + "'," + string.Join(",", a.Skip(1).Select(Lexico.Texto)) + ")");
            // Only the first TOP after SELECT or DISTINCT is taken out, and its LIMIT is added at
            // the end of the whole statement. A TOP in a subquery would therefore limit the outer
            // result, unlike SQL Server, where TOP limits the query it is written in.
            string limite = Top(t);
            for (int i = 0; i < t.Count; i++)
            {
                int s = Lexico.Siguiente(t, i);
                if (t[i].Es("AS") && s < t.Count && t[s].Clase == Clase.Cadena)
                    t[s] = new Token(Clase.Palabra, "\"" + t[s].Texto.Substring(1, t[s].Texto.Length - 2).Replace("''", "'") + "\"");
                // Both #x and ##x become a PostgreSQL TEMP table named x on this session's own
                // connection. A ##x table is therefore not seen by other connections, unlike a
                // global temporary table in SQL Server.
                if (t[i].Es("CREATE") && s < t.Count && t[s].Es("TABLE") && t[Lexico.Siguiente(t, s)].Texto.StartsWith("#"))
                    t[i] = new Token(Clase.Palabra, "CREATE TEMP");
                if (t[i].Clase == Clase.Palabra && t[i].Texto.StartsWith("#"))
                    t[i] = new Token(Clase.Palabra, t[i].Texto.TrimStart('#'));
            }
            return Lexico.Texto(t) + (limite == null ? "" : " LIMIT " + limite);
        }

        // NAME(a, b, ...) -> what the function makes of its arguments, innermost calls last.
        static void Funcion(List<Token> t, string nombre, Func<List<List<Token>>, string> hacer)
        {
            for (int i = t.Count - 1; i >= 0; i--)
            {
                int abre = Lexico.Siguiente(t, i);
                if (!t[i].Es(nombre) || abre >= t.Count || !t[abre].EsSimbolo("(")) continue;
                int cierre = Lexico.Cierre(t, abre);
                var nuevo = Lexico.Tokens(hacer(Lexico.Argumentos(t, abre, cierre)));
                t.RemoveRange(i, cierre - i + 1);
                t.InsertRange(i, nuevo);
            }
        }

        // (SELECT expr FROM ... FOR XML PATH('')) -> the rows' values escaped for XML and joined.
        static void ForXmlPath(List<Token> t)
        {
            for (int i = t.Count - 1; i >= 0; i--)
            {
                if (!t[i].Es("FOR") || !t[Lexico.Siguiente(t, i)].Es("XML")) continue;
                int camino = Lexico.Siguiente(t, Lexico.Siguiente(t, i));
                int cierrePath = Lexico.Cierre(t, Lexico.Siguiente(t, camino));
                int abre = i, nivel = 0;
                while (--abre >= 0)
                {
                    if (t[abre].EsSimbolo(")")) nivel++;
                    if (t[abre].EsSimbolo("(") && nivel-- == 0) break;
                }
                int cierre = Lexico.Siguiente(t, cierrePath);
                var interior = t.GetRange(abre + 1, i - abre - 1);
                var nuevo = Lexico.Tokens("(SELECT string_agg(forxml_escape(fx.x), '') FROM (" + Lexico.Texto(interior) + ") AS fx(x))");
                t.RemoveRange(abre, cierre - abre + 1);
                t.InsertRange(abre, nuevo);
                i = abre;
            }
        }

        // SELECT [DISTINCT] TOP n | TOP (n) -> LIMIT n at the end (the program uses TOP only in outer queries).
        static string Top(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Es("TOP")) continue;
                int previo = Lexico.Anterior(t, i);
                if (previo < 0 || !(t[previo].Es("SELECT") || t[previo].Es("DISTINCT"))) continue;
                int n = Lexico.Siguiente(t, i), fin = n;
                string limite = t[n].Texto;
                if (t[n].EsSimbolo("("))
                {
                    fin = Lexico.Cierre(t, n);
                    limite = Lexico.Texto(t.GetRange(n + 1, fin - n - 1));
                }
                t.RemoveRange(i, fin - i + 1);
                return limite;
            }
            return null;
        }
    }

    // Runs a batch: plain statements one by one, or with DECLARE, cursors, WHILE and BEGIN...END.
    class Interprete
    {
        static readonly HashSet<string> Inicios = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "DECLARE", "OPEN", "FETCH", "CLOSE", "DEALLOCATE", "WHILE", "BEGIN", "END", "SET" };

        readonly NpgsqlConnection postgres;
        readonly Dictionary<string, object> variables;
        readonly Tokens tokens;
        readonly bool enProcedimiento;
        readonly Dictionary<string, string> cursores = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Queue<object[]>> abiertos = new Dictionary<string, Queue<object[]>>(StringComparer.OrdinalIgnoreCase);

        public Interprete(NpgsqlConnection postgres, Dictionary<string, object> parametros, Tokens tokens, bool enProcedimiento)
        {
            this.postgres = postgres;
            variables = new Dictionary<string, object>(parametros, StringComparer.OrdinalIgnoreCase);
            this.tokens = tokens;
            this.enProcedimiento = enProcedimiento;
        }

        public void EjecutarLote(string sql)
        {
            var t = Lexico.Tokens(sql);
            bool controlDeFlujo = t.Any(x => x.Es("DECLARE") || x.Es("WHILE") || x.Es("FETCH"));
            var sentencias = controlDeFlujo ? PorPalabras(t) : PorPuntoYComa(t);
            int i = 0;
            EjecutarBloque(sentencias, ref i, hastaEnd: false);
        }

        static List<List<Token>> PorPuntoYComa(List<Token> t)
        {
            var lista = new List<List<Token>> { new List<Token>() };
            int nivel = 0;
            foreach (var x in t)
            {
                if (x.EsSimbolo("(")) nivel++;
                if (x.EsSimbolo(")")) nivel--;
                if (nivel == 0 && x.EsSimbolo(";")) lista.Add(new List<Token>());
                else lista[^1].Add(x);
            }
            return lista.Where(s => s.Any(x => x.Clase != Clase.Espacio)).ToList();
        }

        // Without semicolons, a statement starts at a leading keyword of level 0, except SELECT inside
        // INSERT ... SELECT or a cursor declaration, SET inside UPDATE, and END of a CASE.
        static List<List<Token>> PorPalabras(List<Token> t)
        {
            var lista = new List<List<Token>>();
            List<Token> actual = null;
            int nivel = 0, casos = 0;
            foreach (var x in t)
            {
                if (x.EsSimbolo(";")) { actual = null; continue; }
                bool nueva = nivel == 0 && x.Clase == Clase.Palabra && Inicios.Contains(x.Texto) && casos == 0;
                if (nueva && actual != null)
                {
                    var primera = actual.First(y => y.Clase != Clase.Espacio);
                    if (x.Es("SELECT") && (primera.Es("INSERT") || primera.Es("DECLARE") && actual.Any(y => y.Es("CURSOR")))) nueva = false;
                    if (x.Es("SET") && primera.Es("UPDATE")) nueva = false;
                }
                if (x.EsSimbolo("(")) nivel++;
                if (x.EsSimbolo(")")) nivel--;
                if (x.Es("CASE")) casos++;
                if (x.Es("END") && casos > 0) casos--;
                if (nueva || actual == null)
                {
                    if (x.Clase == Clase.Espacio) continue;
                    actual = new List<Token>();
                    lista.Add(actual);
                }
                actual.Add(x);
                if (x.Es("BEGIN") || x.Es("END")) actual = null;
            }
            return lista;
        }

        void EjecutarBloque(List<List<Token>> s, ref int i, bool hastaEnd)
        {
            while (i < s.Count)
            {
                var primera = s[i].First(x => x.Clase != Clase.Espacio);
                if (primera.Es("END") && hastaEnd) { i++; return; }
                EjecutarUna(s, ref i);
            }
        }

        void EjecutarUna(List<List<Token>> s, ref int i)
        {
            var sentencia = s[i];
            var palabras = sentencia.Where(x => x.Clase != Clase.Espacio).ToList();
            var primera = palabras[0];
            i++;
            if (primera.Es("BEGIN")) { EjecutarBloque(s, ref i, hastaEnd: true); return; }
            if (primera.Es("WHILE"))
            {
                int cuerpo = i;
                while (Verdadero(sentencia.Skip(sentencia.IndexOf(primera) + 1).ToList()))
                {
                    i = cuerpo;
                    EjecutarUna(s, ref i);
                }
                i = cuerpo;
                Saltar(s, ref i);
                return;
            }
            if (primera.Es("DECLARE"))
            {
                int c = palabras.FindIndex(x => x.Es("CURSOR"));
                if (c > 0)
                {
                    int para = sentencia.FindIndex(x => x.Es("FOR"));
                    cursores[palabras[1].Texto] = Lexico.Texto(sentencia.Skip(para + 1));
                }
                else
                    foreach (var v in palabras.Where(x => x.Clase == Clase.Variable))
                        variables[v.Texto] = null;
                return;
            }
            if (primera.Es("OPEN"))
            {
                // OPEN runs the cursor's query once and keeps all of its rows, so changes made to
                // the tables afterwards never reach FETCH. In SQL Server, a cursor declared
                // without STATIC, KEYSET or INSENSITIVE is dynamic and can show them.
                abiertos[palabras[1].Texto] = new Queue<object[]>(Consultar(Lexico.Tokens(cursores[palabras[1].Texto])).Filas);
                return;
            }
            if (primera.Es("FETCH"))
            {
                int desde = palabras.FindIndex(x => x.Es("FROM"));
                var cola = abiertos[palabras[desde + 1].Texto];
                var destino = palabras.Where(x => x.Clase == Clase.Variable).ToList();
                variables["@@FETCH_STATUS"] = cola.Count > 0 ? 0 : -1;
                if (cola.Count > 0)
                {
                    var fila = cola.Dequeue();
                    for (int k = 0; k < destino.Count; k++) variables[destino[k].Texto] = fila[k];
                }
                return;
            }
            if (primera.Es("CLOSE") || primera.Es("DEALLOCATE"))
            {
                abiertos.Remove(palabras[1].Texto);
                if (primera.Es("DEALLOCATE")) cursores.Remove(palabras[1].Texto);
                return;
            }
            if (primera.Es("SET") && palabras.Count > 2 && palabras[1].Clase == Clase.Variable)
            {
                int igual = sentencia.FindIndex(x => x.EsSimbolo("="));
                variables[palabras[1].Texto] = Consultar(Lexico.Tokens("SELECT " + Lexico.Texto(sentencia.Skip(igual + 1)))).Filas.FirstOrDefault()?[0];
                return;
            }
            if (primera.Es("SELECT") && palabras.Count > 2 && palabras[1].Clase == Clase.Variable && palabras[2].EsSimbolo("="))
            {
                Asignar(sentencia);
                return;
            }
            var resultado = Consultar(sentencia);
            if (resultado.Columnas.Count > 0)
            {
                tokens.Metadatos(resultado.Columnas);
                foreach (var fila in resultado.Filas) tokens.Fila(resultado.Columnas, fila);
            }
            if (enProcedimiento) tokens.DoneEnProcedimiento(0x10, resultado.Cuenta);
            else tokens.Done(0x10, resultado.Cuenta, true);
        }

        static void Saltar(List<List<Token>> s, ref int i)
        {
            var primera = s[i].First(x => x.Clase != Clase.Espacio);
            i++;
            if (primera.Es("WHILE")) { Saltar(s, ref i); return; }
            if (!primera.Es("BEGIN")) return;
            while (!s[i].First(x => x.Clase != Clase.Espacio).Es("END")) Saltar(s, ref i);
            i++;
        }

        // SELECT @a = e1, @b = e2 FROM ... : the variables take the values of the last row, if any.
        void Asignar(List<Token> sentencia)
        {
            var destinos = new List<string>();
            var t = new List<Token>(sentencia);
            for (int k = 0; k < t.Count; k++)
            {
                int s = Lexico.Siguiente(t, k);
                if (t[k].Clase == Clase.Variable && s < t.Count && t[s].EsSimbolo("="))
                {
                    destinos.Add(t[k].Texto);
                    t.RemoveRange(k, s - k + 1);
                }
                if (t[k].Es("FROM")) break;
            }
            var filas = Consultar(t).Filas;
            if (filas.Count > 0)
                for (int k = 0; k < destinos.Count; k++) variables[destinos[k]] = filas[^1][k];
        }

        bool Verdadero(List<Token> condicion)
        {
            var r = Consultar(Lexico.Tokens("SELECT CASE WHEN " + Lexico.Texto(condicion) + " THEN 1 ELSE 0 END"));
            return Convert.ToInt32(r.Filas[0][0]) == 1;
        }

        class Resultado
        {
            public List<Columna> Columnas = new List<Columna>();
            public List<object[]> Filas = new List<object[]>();
            public long Cuenta;
        }

        Resultado Consultar(List<Token> sentencia)
        {
            string sql = Reescritura.Sentencia(sentencia, Literal);
            NpgsqlDataReader lector;
            try { lector = new NpgsqlCommand(sql, postgres).ExecuteReader(); }
            catch (PostgresException ex) when (ex.SqlState == "22P02" && ex.MessageText.EndsWith("\"\""))
            {
                // T-SQL converts '' to 0 where a number is wanted: so do the empty values of variables here.
                lector = Ejecutar(Reescritura.Sentencia(sentencia, v => Literal(v) == "''" ? "0" : Literal(v)));
            }
            catch (PostgresException) { Console.Error.WriteLine("failed statement: " + sql); throw; }
            var r = new Resultado();
            using var cerrar = lector;
            if (lector.FieldCount > 0)
            {
                var esquema = lector.GetColumnSchema();
                for (int k = 0; k < lector.FieldCount; k++)
                    r.Columnas.Add(new Columna { Nombre = lector.GetName(k), Tipo = Tipo(lector.GetFieldType(k)), Escala = (byte)(esquema[k].NumericScale ?? 0) });
                while (lector.Read())
                {
                    var fila = new object[lector.FieldCount];
                    lector.GetValues(fila);
                    r.Filas.Add(fila);
                }
                foreach (var c in r.Columnas.Where(c => c.Tipo == TipoColumna.Decimal && c.Escala == 0))
                {
                    int k = r.Columnas.IndexOf(c);
                    // When PostgreSQL gives no scale for a numeric column, the scale sent is the
                    // largest found among the rows (0 when there are none), whereas SQL Server
                    // reports the column's declared scale. For example, values 1.5 and 2.25 give
                    // scale 2.
                    c.Escala = (byte)r.Filas.Where(f => f[k] is decimal).Select(f => (int)((decimal)f[k]).Scale).DefaultIfEmpty(0).Max();
                }
                r.Cuenta = r.Filas.Count;
            }
            else
                r.Cuenta = Math.Max(0, lector.RecordsAffected);
            return r;
        }

        NpgsqlDataReader Ejecutar(string sql)
        {
            try { return new NpgsqlCommand(sql, postgres).ExecuteReader(); }
            catch (PostgresException) { Console.Error.WriteLine("failed statement: " + sql); throw; }
        }

        static TipoColumna Tipo(Type t)
        {
            if (t == typeof(short) || t == typeof(int)) return TipoColumna.Entero;
            if (t == typeof(long)) return TipoColumna.EnteroLargo;
            if (t == typeof(bool)) return TipoColumna.Bit;
            if (t == typeof(double) || t == typeof(float)) return TipoColumna.Flotante;
            if (t == typeof(decimal)) return TipoColumna.Decimal;
            if (t == typeof(DateTime) || t == typeof(DateOnly) || t == typeof(TimeSpan)) return TipoColumna.FechaHora;
            return TipoColumna.Texto;
        }

        string Literal(string nombre)
        {
            if (!variables.TryGetValue(nombre.TrimStart('@'), out var v) && !variables.TryGetValue(nombre, out v))
                throw new TSqlNoSoportado("Must declare the scalar variable \"" + nombre + "\".");
            switch (v)
            {
                case null: return "NULL";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "1" : "0";
                case DateTime d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + v.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
