// Reads an RPC request of TDS: the procedure (sp_executesql arrives as procedure id 10) and its parameters
// with the types SqlClient sends them in.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn
{
    class ParametroRpc
    {
        public string Nombre;
        public object Valor;
    }

    class LectorRpc
    {
        readonly byte[] datos;
        int pos;

        public LectorRpc(byte[] datos)
        {
            this.datos = datos;
            pos = (int)BinaryPrimitives.ReadUInt32LittleEndian(datos); // ALL_HEADERS
        }

        byte Byte() { return datos[pos++]; }
        ushort UInt16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(datos.AsSpan(pos)); pos += 2; return v; }
        int Int32() { var v = BinaryPrimitives.ReadInt32LittleEndian(datos.AsSpan(pos)); pos += 4; return v; }
        long Int64() { var v = BinaryPrimitives.ReadInt64LittleEndian(datos.AsSpan(pos)); pos += 8; return v; }
        byte[] Bytes(int n) { var v = datos.AsSpan(pos, n).ToArray(); pos += n; return v; }
        string Unicode(int caracteres) { return Encoding.Unicode.GetString(Bytes(caracteres * 2)); }

        public string NombreProcedimiento()
        {
            int largo = UInt16();
            if (largo == 0xFFFF)
            {
                int id = UInt16();
                UInt16(); // option flags
                return id == 10 ? "sp_executesql" : "procedure id " + id;
            }
            string nombre = Unicode(largo);
            UInt16();
            return nombre;
        }

        public List<ParametroRpc> Parametros()
        {
            var lista = new List<ParametroRpc>();
            while (pos < datos.Length && datos[pos] != 0x80 && datos[pos] != 0xFF)
            {
                var p = new ParametroRpc { Nombre = Unicode(Byte()) };
                Byte(); // status
                p.Valor = Valor();
                lista.Add(p);
            }
            return lista;
        }

        object Valor()
        {
            byte tipo = Byte();
            switch (tipo)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: // INTN, BITN, FLTN, DATETIMEN, MONEYN
                {
                    Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    var b = Bytes(n);
                    if (tipo == 0x68) return b[0] != 0;
                    if (tipo == 0x6D) return n == 8 ? BitConverter.ToDouble(b) : BitConverter.ToSingle(b);
                    if (tipo == 0x6F)
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                    if (tipo == 0x6E) return (n == 8 ? ((long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) : BitConverter.ToInt32(b)) / 10000m;
                    return n switch { 1 => (object)(int)b[0], 2 => (int)BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
                }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    Byte(); Byte(); byte escala = Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    bool positivo = Byte() == 1;
                    var entero = new System.Numerics.BigInteger(Bytes(n - 1), isUnsigned: true);
                    decimal valor = (decimal)entero / (decimal)Math.Pow(10, escala);
                    return positivo ? valor : -valor;
                }
                case 0xE7: case 0xA7: // NVARCHAR, VARCHAR
                {
                    int maximo = UInt16();
                    Bytes(5); // collation
                    byte[] b = maximo == 0xFFFF ? Plp() : LargoCorto();
                    return b == null ? null : tipo == 0xE7 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
                case 0x63: case 0x23: // NTEXT, TEXT
                {
                    Int32();
                    Bytes(5);
                    int n = Int32();
                    if (n < 0) return null;
                    var b = Bytes(n);
                    return tipo == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
                default:
                    throw new TSqlNoSoportado("parameter type 0x" + tipo.ToString("X2") + " not handled");
            }
        }

        byte[] LargoCorto()
        {
            int n = UInt16();
            return n == 0xFFFF ? null : Bytes(n);
        }

        byte[] Plp()
        {
            long total = Int64();
            if (total == -1) return null;
            var salida = new MemoryStream();
            int parte;
            while ((parte = Int32()) != 0)
                salida.Write(Bytes(parte));
            return salida.ToArray();
        }
    }
}
