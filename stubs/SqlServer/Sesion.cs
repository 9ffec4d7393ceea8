// One client connection of the SQL Server stand-in: TDS messages in, TDS token streams out.
// Each session has its own PostgreSQL connection, so temporary tables are private to it.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    class Sesion
    {
        const byte SqlBatch = 0x01, Rpc = 0x03, Respuesta = 0x04, Atencion = 0x06, Login7 = 0x10, PreLogin = 0x12;

        readonly TcpClient cliente;
        readonly NetworkStream red;
        readonly string cadenaPostgres;
        NpgsqlConnection postgres;
        int tamanoPaquete = 4096;

        public Sesion(TcpClient cliente, string cadenaPostgres)
        {
            this.cliente = cliente;
            this.cadenaPostgres = cadenaPostgres;
            red = cliente.GetStream();
        }

        public void Atender()
        {
            try
            {
                while (LeerMensaje(out byte tipo, out byte[] datos))
                {
                    switch (tipo)
                    {
                        case PreLogin: Enviar(RespuestaPreLogin()); break;
                        case Login7: Enviar(RespuestaLogin(datos)); break;
                        case SqlBatch: Enviar(EjecutarLote(datos)); break;
                        case Rpc: Enviar(EjecutarRpc(datos)); break;
                        case Atencion: Enviar(new Tokens().Done(0x20, 0, false).Bytes()); break;
                        default: throw new InvalidDataException("TDS message type " + tipo + " not handled");
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is InvalidDataException)
            {
                Console.Error.WriteLine("session closed: " + ex.Message);
            }
            finally
            {
                postgres?.Dispose();
                cliente.Dispose();
            }
        }

        bool LeerMensaje(out byte tipo, out byte[] datos)
        {
            var mensaje = new MemoryStream();
            tipo = 0;
            var cabecera = new byte[8];
            while (true)
            {
                if (!LeerExacto(cabecera))
                {
                    datos = null;
                    return false;
                }
                tipo = cabecera[0];
                int largo = BinaryPrimitives.ReadUInt16BigEndian(cabecera.AsSpan(2));
                var cuerpo = new byte[largo - 8];
                if (!LeerExacto(cuerpo))
                    throw new IOException("connection closed inside a packet");
                mensaje.Write(cuerpo);
                if ((cabecera[1] & 0x01) != 0)
                    break;
            }
            datos = mensaje.ToArray();
            return true;
        }

        bool LeerExacto(byte[] destino)
        {
            int leido = 0;
            while (leido < destino.Length)
            {
                int n = red.Read(destino, leido, destino.Length - leido);
                if (n == 0)
                    return false;
                leido += n;
            }
            return true;
        }

        void Enviar(byte[] mensaje)
        {
            int maximo = tamanoPaquete - 8, posicion = 0;
            byte numero = 1;
            do
            {
                int parte = Math.Min(maximo, mensaje.Length - posicion);
                var paquete = new byte[parte + 8];
                paquete[0] = Respuesta;
                paquete[1] = (byte)(posicion + parte >= mensaje.Length ? 0x01 : 0x00);
                BinaryPrimitives.WriteUInt16BigEndian(paquete.AsSpan(2), (ushort)paquete.Length);
                paquete[6] = numero++;
                Array.Copy(mensaje, posicion, paquete, 8, parte);
                red.Write(paquete);
                posicion += parte;
            } while (posicion < mensaje.Length);
        }

        static byte[] RespuestaPreLogin()
        {
            // Options VERSION, ENCRYPTION (ENCRYPT_NOT_SUP), INSTOPT, THREADID, MARS, then their data.
            var opciones = new (byte Id, byte[] Datos)[]
            {
                (0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                (0x01, new byte[] { 0x02 }),
                (0x02, new byte[] { 0x00 }),
                (0x03, new byte[0]),
                (0x04, new byte[] { 0x00 }),
            };
            var salida = new MemoryStream();
            int desplazamiento = opciones.Length * 5 + 1;
            foreach (var o in opciones)
            {
                salida.WriteByte(o.Id);
                salida.WriteByte((byte)(desplazamiento >> 8)); salida.WriteByte((byte)desplazamiento);
                salida.WriteByte((byte)(o.Datos.Length >> 8)); salida.WriteByte((byte)o.Datos.Length);
                desplazamiento += o.Datos.Length;
            }
            salida.WriteByte(0xFF);
            foreach (var o in opciones)
                salida.Write(o.Datos);
            return salida.ToArray();
        }

        byte[] RespuestaLogin(byte[] login)
        {
            // Any login is taken: this is the database of the program, not a sign-in service.
            tamanoPaquete = Math.Clamp((int)BinaryPrimitives.ReadUInt32LittleEndian(login.AsSpan(8)), 512, 32767);
            postgres = new NpgsqlConnection(cadenaPostgres);
            postgres.Open();
            // The database asked for in LOGIN7 is not read: the reply always reports the same
            // fixed database and no error, whereas SQL Server switches to the requested database
            // or fails the login.
            return new Tokens()
                .CambioEntorno(1, "PRIVORIX", "master")
                .CambioColacion()
                .CambioEntorno(4, tamanoPaquete.ToString(), "4096")
                .LoginAck()
                .Done(0, 0, false)
                .Bytes();
        }

        byte[] EjecutarLote(byte[] datos)
        {
            int inicio = (int)BinaryPrimitives.ReadUInt32LittleEndian(datos); // ALL_HEADERS
            string sql = Encoding.Unicode.GetString(datos, inicio, datos.Length - inicio);
            var tokens = new Tokens();
            Ejecutar(sql, new Dictionary<string, object>(), tokens, dentroDeProcedimiento: false);
            return tokens.Bytes();
        }

        byte[] EjecutarRpc(byte[] datos)
        {
            var lector = new LectorRpc(datos);
            lector.Procedimiento();
            var tokens = new Tokens();
            var parametros = lector.Parametros();
            var valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in parametros.Skip(2))
                valores[p.Nombre.TrimStart('@')] = p.Valor;
            // The procedure name read above is not used. Every RPC is run as sp_executesql, taking
            // the first parameter as the statement and dropping the second, whereas SQL Server
            // runs the procedure that is named.
            Ejecutar((string)parametros[0].Valor, valores, tokens, dentroDeProcedimiento: true);
            tokens.EstadoRetorno(0).DoneProc(0, 0);
            return tokens.Bytes();
        }

        void Ejecutar(string sql, Dictionary<string, object> parametros, Tokens tokens, bool dentroDeProcedimiento)
        {
            try
            {
                new Interprete(postgres, parametros, tokens, dentroDeProcedimiento).EjecutarLote(sql);
                if (!dentroDeProcedimiento)
                    tokens.Done(0, 0, false);
            }
            catch (Exception ex) when (ex is PostgresException || ex is TSqlNoSoportado)
            {
                string mensaje = ex is PostgresException pg ? pg.MessageText : ex.Message;
                Console.Error.WriteLine("error: " + mensaje);
                // Every error goes out as number 50000, whereas SQL Server sends each error's own
                // number, so code that checks SqlException.Number sees other values here.
                tokens.Error(50000, mensaje);
                if (dentroDeProcedimiento) tokens.DoneEnProcedimiento(0x02, 0); else tokens.Done(0x02, 0, false);
            }
        }
    }
}
