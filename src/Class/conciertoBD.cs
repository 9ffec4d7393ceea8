/*
 * Reads an event attendance counter and returns the first TOTAL above a threshold in a one-element
 * list. The list is empty when no row qualifies or the query fails.
 */
using AccesoABD;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
namespace Portal_Institucional.Class
{
    public class conciertoBD : ControladorConexion
    {
        #region Constructores
        public conciertoBD() : base() { }
        public conciertoBD(SqlConnection cnSQL) : base(cnSQL) { }
        public conciertoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion
        public List<concierto> Obtener_concierto(string cantidad, string cantidad2)
        {
            concierto datos;
            List<concierto> lista = new List<concierto>();

            // Only cantidad2 reaches the query. For "100" the filter is TOTAL > 100; a non-numeric
            // value leaves the comparison with no operand.
            string consulta = "select TOTAL from provisional.CONTADOR_ASISTENCIA_EVENTOS_PROV WHERE TOTAL > "+ValorSQL.Numero(cantidad2)+"";
            DataSet dt = new DataSet();
            //Consulta a BD y llenado de objeto
            try
            {
                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                dt = obtenerDatos.ObtenerDatosDS(consulta);
                if (dt.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }

                datos = new concierto();
                // There is no ORDER BY, so the database decides which qualifying row comes first.
                // Only that row's TOTAL is kept.
                datos.numero = dt.Tables[0].Rows[0]["TOTAL"].ToString();
                lista.Add(datos);

                this.TerminarConexion();
            }
            catch (SqlException s)
            {
                //En caso de que falle la consulta
                this.TerminarConexion();
                // Both failure and no match give an empty list.
                lista = new List<concierto>();
            }
            finally
            {
                this.TerminarConexion();
            }
            return lista;

        }
    }
}
