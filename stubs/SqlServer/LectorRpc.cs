// Reads an RPC request of TDS: the procedure (sp_executesql arrives as procedure id 10) and its parameters,
// which the program's SqlParameters make strings (NVARCHAR, NTEXT) and integers (INTN).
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

        // The procedure: always sp_executesql, the only RPC the program sends (by id or by name).
        public void Procedimiento()
        {
            int largo = UInt16();
            // The procedure id or name is read and discarded, so every RPC is treated as
            // sp_executesql, while SQL Server runs whichever procedure is named.
            if (largo == 0xFFFF) UInt16(); else Unicode(largo);
            UInt16(); // option flags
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
                case 0x26: // INTN
                {
                    Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    var b = Bytes(n);
                    return n switch { 1 => (object)(int)b[0], 2 => (int)BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
                }
                case 0xE7: // NVARCHAR
                {
                    int maximo = UInt16();
                    Bytes(5); // collation
                    byte[] b = maximo == 0xFFFF ? Plp() : LargoCorto();
                    return b == null ? null : Encoding.Unicode.GetString(b);
                }
                case 0x63: // NTEXT
                {
                    Int32();
                    Bytes(5);
                    int n = Int32();
                    return n < 0 ? null : Unicode(n / 2);
                }
                default:
                    // Any other parameter type ends the request here, while SQL Server accepts
                    // every TDS type, such as DATETIME or BIT.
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
