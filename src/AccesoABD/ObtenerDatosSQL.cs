using System.Data;
using System.Data.SqlClient;

namespace AccesoABD
{
    /// <summary>Ejecuta una consulta sobre la conexión activa y devuelve sus resultados en un DataSet.</summary>
    public class ObtenerDatosSQL
    {
        private readonly SqlConnection conexion;
        private readonly SqlTransaction transaccion;

        public ObtenerDatosSQL(SqlConnection cnSQL) : this(cnSQL, null) { }
        public ObtenerDatosSQL(SqlConnection cnSQL, SqlTransaction trSQL)
        {
            conexion = cnSQL;
            transaccion = trSQL;
        }

        public DataSet ObtenerDatosDS(string sql)
        {
            return ObtenerDatosDS(sql, new SqlParameter[0]);
        }

        /// <summary>Los nombres de los parámetros llegan sin '@'. Una consulta vacía da una tabla vacía.</summary>
        public DataSet ObtenerDatosDS(string sql, SqlParameter[] p)
        {
            DataSet ds = new DataSet();
            if (sql.Trim() == "")
            {
                ds.Tables.Add();
                return ds;
            }
            SqlCommand cmd = new SqlCommand(sql, conexion, transaccion);
            foreach (SqlParameter parametro in p)
            {
                if (!parametro.ParameterName.StartsWith("@"))
                    parametro.ParameterName = "@" + parametro.ParameterName;
                cmd.Parameters.Add(parametro);
            }
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }
    }
}
