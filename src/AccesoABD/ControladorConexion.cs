using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace AccesoABD
{
    /// <summary>
    /// Base de las clases de acceso a SQL Server: guarda la conexión (y la transacción) activas.
    /// La cadena de conexión es "SQLServer" del archivo de configuración del programa.
    /// </summary>
    public class ControladorConexion
    {
        protected SqlConnection ConexionActiva { get; private set; }
        protected SqlTransaction TransaccionActiva { get; private set; }

        public ControladorConexion()
            : this(new SqlConnection(ConfigurationManager.ConnectionStrings["SQLServer"].ConnectionString)) { }
        public ControladorConexion(SqlConnection cnSQL) : this(cnSQL, null) { }
        public ControladorConexion(SqlConnection cnSQL, SqlTransaction trSQL)
        {
            ConexionActiva = cnSQL;
            TransaccionActiva = trSQL;
        }

        public void IniciarConexion()
        {
            if (ConexionActiva.State != ConnectionState.Open)
                ConexionActiva.Open();
        }

        public void TerminarConexion()
        {
            if (ConexionActiva.State != ConnectionState.Closed)
                ConexionActiva.Close();
        }
    }
}
