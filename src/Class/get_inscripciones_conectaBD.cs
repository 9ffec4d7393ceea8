/*
 * Looks up a student's enrollment block for a period by calling a table-valued database function
 * with the period id and student id. It returns at most one record holding the block name and
 * start time. The query runs on the inherited connection, which is opened before the query and
 * closed after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using AccesoABD;
using System.Data.SqlClient;
using System.Data;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// grupo receives the block name and fecha the start time, both as text.
    /// </summary>
    public class get_inscripciones_conecta
    {
        public string fecha { get; set; }
        public string grupo { get; set; }
    }

    public class get_inscripciones_conectaBD : ControladorConexion
    {
        public get_inscripciones_conectaBD() : base() { }

        public get_inscripciones_conectaBD(SqlConnection cnSQL) : base(cnSQL) { }

        public get_inscripciones_conectaBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }

        public List<get_inscripciones_conecta> Obtener_get_inscripciones_conecta(string id_periodo, string matricula)
        {
           get_inscripciones_conecta get_inscripciones_conecta;
            List<get_inscripciones_conecta> lst_get_inscripciones_conecta = new List<get_inscripciones_conecta>();
            // Parameters are passed to the function in order: period, then student id.
            string query = "select NOMBRE_BLOQUE, HORA_INICIO from  cesc.fn_CESC_ObtBloqueAvanceInsc (@id_periodo, @matricula)";
            DataSet ds = new DataSet();
            try
            {
                IniciarConexion();
                // This command is given only the connection, not TransaccionActiva.
                using (var cmd = new SqlCommand(query, ConexionActiva))
                {
                    cmd.Parameters.AddWithValue("@id_periodo", (object)id_periodo ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@matricula", (object)matricula ?? DBNull.Value);
                    new SqlDataAdapter(cmd).Fill(ds);
                }

                // Only the first returned row is used; extra rows are ignored, and no rows leaves
                // the list empty.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    get_inscripciones_conecta = new get_inscripciones_conecta();

                    get_inscripciones_conecta.grupo = ds.Tables[0].Rows[0]["NOMBRE_BLOQUE"].ToString();
                    get_inscripciones_conecta.fecha = ds.Tables[0].Rows[0]["HORA_INICIO"].ToString();

                    lst_get_inscripciones_conecta.Add(get_inscripciones_conecta);
                }

                TerminarConexion();
                
            }
            catch (SqlException e)
            {
                // On a SqlException the connection is closed and callers get an empty list, the
                // same result as when no block exists.
                TerminarConexion();
                lst_get_inscripciones_conecta = new List<get_inscripciones_conecta>();
            }

            return lst_get_inscripciones_conecta;
        }

    }
}
