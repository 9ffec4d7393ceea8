// STAND-IN for the institution's SQL Server, which can't be had here. It listens on loopback and speaks enough
// TDS for the framework's SqlClient (PRELOGIN without encryption, LOGIN7, SQL batches and RPC sp_executesql),
// and runs every statement it receives on a local PostgreSQL after rewriting the T-SQL (TSql.cs). PostgreSQL holds
// the schema (src/AccesoABD/esquema.sql), the T-SQL functions and operators (compatibilidad.sql) and the sample
// data (datos.sql). Errors of PostgreSQL go back as TDS ERROR tokens, so the program sees a SqlException.
//   dotnet SqlServer.dll <port> <PostgreSQL connection string>
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            var escucha = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            escucha.Start();
            Console.WriteLine("SQL Server stand-in on port " + args[0]);
            while (true)
            {
                var cliente = escucha.AcceptTcpClient();
                new Thread(() => new Sesion(cliente, args[1]).Atender()) { IsBackground = true }.Start();
            }
        }
    }
}
