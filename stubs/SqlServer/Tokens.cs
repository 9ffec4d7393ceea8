// The TDS token stream that the SQL Server stand-in answers with, and the column types it uses.
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    enum TipoColumna { Entero, EnteroLargo, Bit, Flotante, Decimal, FechaHora, Texto }

    class Columna
    {
        public string Nombre;
        public TipoColumna Tipo;
        public byte Escala;
    }

    class Tokens
    {
        static readonly byte[] Colacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        readonly MemoryStream salida = new MemoryStream();

        public byte[] Bytes() { return salida.ToArray(); }

        void Byte(int b) { salida.WriteByte((byte)b); }
        void UInt16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); salida.Write(b); }
        void Int32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); salida.Write(b); }
        void UInt32(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, v); salida.Write(b); }
        void Int64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); salida.Write(b); }
        void BVarChar(string s) { Byte(s.Length); salida.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVarChar(string s) { UInt16(s.Length); salida.Write(Encoding.Unicode.GetBytes(s)); }

        byte[] Token(Action<Tokens> cuerpo)
        {
            var t = new Tokens();
            cuerpo(t);
            return t.Bytes();
        }

        public Tokens CambioEntorno(int tipo, string nuevo, string anterior)
        {
            var cuerpo = Token(t => { t.Byte(tipo); t.BVarChar(nuevo); t.BVarChar(anterior); });
            Byte(0xE3); UInt16(cuerpo.Length); salida.Write(cuerpo);
            return this;
        }

        public Tokens CambioColacion()
        {
            Byte(0xE3); UInt16(1 + 1 + Colacion.Length + 1);
            Byte(7); Byte(Colacion.Length); salida.Write(Colacion); Byte(0);
            return this;
        }

        public Tokens LoginAck()
        {
            var cuerpo = Token(t =>
            {
                t.Byte(1);
                t.salida.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
                t.BVarChar("Microsoft SQL Server");
                t.salida.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            Byte(0xAD); UInt16(cuerpo.Length); salida.Write(cuerpo);
            return this;
        }

        public Tokens Error(int numero, string mensaje)
        {
            var cuerpo = Token(t =>
            {
                // Every error carries state 1 and severity class 16 here, and line number 1 with
                // an empty procedure name is written next, whereas SQL Server sends the state,
                // class, procedure and line that fit each error.
                t.Int32(numero); t.Byte(1); t.Byte(16);
                t.UsVarChar(mensaje); t.BVarChar("PRIVORIX"); t.BVarChar(""); t.Int32(1);
            });
            Byte(0xAA); UInt16(cuerpo.Length); salida.Write(cuerpo);
            return this;
        }

        // status: 0x01 more, 0x02 error, 0x10 count is valid, 0x20 attention acknowledged
        public Tokens Done(int estado, long filas, bool mas) { return Fin(0xFD, estado | (mas ? 0x01 : 0), filas); }
        public Tokens DoneEnProcedimiento(int estado, long filas) { return Fin(0xFF, estado | 0x01, filas); }
        public Tokens DoneProc(int estado, long filas) { return Fin(0xFE, estado, filas); }

        Tokens Fin(int token, int estado, long filas)
        {
            // The current-command field is one fixed value for every done token, whereas SQL
            // Server reports the code of the statement that actually ran.
            Byte(token); UInt16(estado); UInt16(0xC1); Int64(filas);
            return this;
        }

        public Tokens EstadoRetorno(int valor) { Byte(0x79); Int32(valor); return this; }

        public Tokens Metadatos(IList<Columna> columnas)
        {
            Byte(0x81); UInt16(columnas.Count);
            foreach (var c in columnas)
            {
                UInt32(0); UInt16(0x0009); // nullable, updatable unknown
                switch (c.Tipo)
                {
                    case TipoColumna.Entero: Byte(0x26); Byte(4); break;
                    case TipoColumna.EnteroLargo: Byte(0x26); Byte(8); break;
                    case TipoColumna.Bit: Byte(0x68); Byte(1); break;
                    case TipoColumna.Flotante: Byte(0x6D); Byte(8); break;
                    // Every decimal column is described with precision 38 and only its scale
                    // varies, whereas SQL Server sends each column's declared precision.
                    case TipoColumna.Decimal: Byte(0x6A); Byte(17); Byte(38); Byte(c.Escala); break;
                    case TipoColumna.FechaHora: Byte(0x6F); Byte(8); break;
                    // A Texto column, and any type the switch does not name, is described with the
                    // same fixed collation and unlimited length, whereas SQL Server sends the
                    // declared type, length and collation.
                    default: Byte(0xE7); UInt16(0xFFFF); salida.Write(Colacion); break; // NVARCHAR(MAX)
                }
                BVarChar(c.Nombre);
            }
            return this;
        }

        public Tokens Fila(IList<Columna> columnas, object[] valores)
        {
            Byte(0xD1);
            for (int i = 0; i < columnas.Count; i++)
            {
                object v = valores[i] is DBNull ? null : valores[i];
                switch (columnas[i].Tipo)
                {
                    case TipoColumna.Entero:
                        if (v == null) Byte(0); else { Byte(4); Int32(Convert.ToInt32(v)); }
                        break;
                    case TipoColumna.EnteroLargo:
                        if (v == null) Byte(0); else { Byte(8); Int64(Convert.ToInt64(v)); }
                        break;
                    case TipoColumna.Bit:
                        if (v == null) Byte(0); else { Byte(1); Byte(Convert.ToBoolean(v) ? 1 : 0); }
                        break;
                    case TipoColumna.Flotante:
                        if (v == null) Byte(0); else { Byte(8); Int64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); }
                        break;
                    case TipoColumna.Decimal:
                        if (v == null) { Byte(0); break; }
                        decimal d = Math.Round(Convert.ToDecimal(v), columnas[i].Escala);
                        var entero = new BigInteger(Math.Abs(d) * (decimal)Math.Pow(10, columnas[i].Escala));
                        var bytes = new byte[16];
                        entero.TryWriteBytes(bytes, out _, isUnsigned: true);
                        Byte(17); Byte(d < 0 ? 0 : 1); salida.Write(bytes);
                        break;
                    case TipoColumna.FechaHora:
                        if (v == null) { Byte(0); break; }
                        var fecha = v is DateTime dt ? dt : v is DateOnly f ? f.ToDateTime(TimeOnly.MinValue) : new DateTime(1900, 1, 1).Add((TimeSpan)v);
                        var desde1900 = fecha - new DateTime(1900, 1, 1);
                        Byte(8); Int32(desde1900.Days); UInt32((uint)Math.Round((desde1900 - TimeSpan.FromDays(desde1900.Days)).Ticks * 300.0 / TimeSpan.TicksPerSecond));
                        break;
                    default:
                        if (v == null) { Int64(-1); break; } // PLP NULL
                        var texto = Encoding.Unicode.GetBytes(v is IFormattable fm ? fm.ToString(null, CultureInfo.InvariantCulture) : v.ToString());
                        Int64(texto.Length);
                        if (texto.Length > 0) { Int32(texto.Length); salida.Write(texto); }
                        Int32(0);
                        break;
                }
            }
            return this;
        }
    }
}
