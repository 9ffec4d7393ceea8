/*
 * Reads curriculum publication and linkage data from the cesc schema. The two publication lookups
 * run the same parameterized join of programs with curriculum headers. They use the inherited
 * active connection and transaction and return one column of the first matching row, or an empty
 * string. The linkage lookup opens and ends its own connection, passes no transaction, and returns
 * at most one entry. Every query goes through one private helper that binds a single parameter and
 * fills a DataSet.
 */
using AccesoABD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Portal_Institucional.Class
{
    public class VinculacionBD : AccesoABD.ControladorConexion
    {
        public VinculacionBD()
            : base()
        { }
        public VinculacionBD(SqlConnection cnSQL)
           : base(cnSQL)
        { }
        public VinculacionBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        { }
        /// <summary>
        /// Returns the PUBLICADO_OFERTA_EDUCATIVA text of the first row. Because the WHERE clause
        /// keeps only rows where it equals 1, the result is either that flag's text or "" when the
        /// program key has no published curriculum. It does not call IniciarConexion, so it relies
        /// on the connection the base already holds.
        /// </summary>
        public string publicado(String clave)
        {
            String sentencia;
            string publicado = "";
            DataSet dataSet = new DataSet();

            sentencia = "  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA" +
                                " FROM cesc.PROGRAMAS_CE" +
                                " INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA" +
                                " WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            dataSet = ObtenerDatosConParametro(sentencia, "@clave", clave, this.ConexionActiva, this.TransaccionActiva);
            int filas = dataSet.Tables[0].Rows.Count;
            if (filas > 0)
            {
                publicado += dataSet.Tables[0].Rows[0]["PUBLICADO_OFERTA_EDUCATIVA"].ToString();
            }
            return publicado;
        }
        /// <summary>
        /// Same query as publicado, but returns ID_PROGRAMA of the first published row, or "" when
        /// none matches. With no ORDER BY, several published headers give no defined choice of row.
        /// </summary>
        public string publicado2(String clave)
        {
            String sentencia;
            string publicado = "";
            DataSet dataSet = new DataSet();

            sentencia = "  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA" +
                                " FROM cesc.PROGRAMAS_CE" +
                                " INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA" +
                                " WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            dataSet = ObtenerDatosConParametro(sentencia, "@clave", clave, this.ConexionActiva, this.TransaccionActiva);
            int filas = dataSet.Tables[0].Rows.Count;
            if (filas > 0)
            {
                publicado += dataSet.Tables[0].Rows[0]["ID_PROGRAMA"].ToString();
            }
            return publicado;
        }

        public List<Vinculacion> Obtener_Vinculacion(string ID,string tipo,string clave)
        {
            Vinculacion vinculacion;
            List<Vinculacion> vinculaciones = new List<Vinculacion>();
            string query = "";
            
            // Tipo "0" and "1" build the same query; tipo only changes how an empty description is
            // reported below.
            if(tipo == "0")
            {
                query = "SELECT DESC_VINCULACION_CONVENIOS vinc FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = @id ";
            }
            else if(tipo == "1")
            {
                query = "SELECT DESC_VINCULACION_CONVENIOS vinc FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = @id ";
            }

            // A blank or null ID returns the empty list before any connection is opened.
            if (string.IsNullOrWhiteSpace(ID))
            {
                return vinculaciones;
            }
    
            DataSet informacion = new DataSet();
            try
            {

                this.IniciarConexion();
                // Passing null as the transaction runs this query outside any transaction the base
                // may hold.
                informacion = ObtenerDatosConParametro(query, "@id", ID, this.ConexionActiva, null);
                if (informacion.Tables[0].Rows.Count == 0)
                {
                    return vinculaciones;
                }
                vinculacion = new Vinculacion();

                // A NULL column becomes "" through ToString, so both NULL and empty text reach
                // this branch. For example, tipo "1" yields "Falta Vinculación", and tipo "0"
                // yields an empty description.
                if(informacion.Tables[0].Rows[0]["vinc"].ToString() == "")
                {
                    if(tipo == "1")
                    {
                        vinculacion.Descripcion = "Falta Vinculación";
                    }
                    else
                    {
                        vinculacion.Descripcion = "";
                    }
                    
                }
                else
                {
                    vinculacion.Descripcion = informacion.Tables[0].Rows[0]["vinc"].ToString();
                }
                vinculaciones.Add(vinculacion);
            }
            catch (SqlException e)
            {
                this.TerminarConexion();
                // On a SQL error the caller gets an empty list instead of an exception.
                vinculaciones = new List<Vinculacion>();
            }
            finally
            {
                // Runs on every path after IniciarConexion, including the early return when no row
                // is found.
                this.TerminarConexion();
            }
            return vinculaciones;
        }

        /// <summary>
        /// Binds exactly one parameter, turning a null value into DBNull so the query compares
        /// against NULL. The first result set becomes Tables[0]. Fill opens a closed connection
        /// itself and closes it again afterwards.
        /// </summary>
        private DataSet ObtenerDatosConParametro(string sentencia, string parametro, string valor, SqlConnection conexion, SqlTransaction transaccion)
        {
            DataSet dataSet = new DataSet();
            using (SqlCommand comando = new SqlCommand(sentencia, conexion, transaccion))
            {
                comando.Parameters.AddWithValue(parametro, (object)valor ?? DBNull.Value);
                using (SqlDataAdapter adaptador = new SqlDataAdapter(comando))
                {
                    adaptador.Fill(dataSet);
                }
            }
            return dataSet;
        }
    }
}
