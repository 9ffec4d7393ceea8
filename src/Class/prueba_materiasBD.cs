/*
 * Reads the subjects of one curriculum design fixed in the query and maps each row to a
 * prueba_materias; a SqlException yields an empty list.
 */
using AccesoABD;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// 
/// BASE DE DATOS 
/// 
/// </summary>

namespace Portal_Institucional.Class
{
    public class prueba_materiasBD: ControladorConexion
    {
        public prueba_materiasBD() : base()
        {
        }
        #region Constructor parametrizado
        public prueba_materiasBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        public prueba_materiasBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        #endregion


        public List<prueba_materias> Obtener_prueba_materias()
        {

            prueba_materias materia;
            List<prueba_materias> lista_materias = new List<prueba_materias>();

            
            string sql = "select ID_DISENO_CURRICULAR, ID_CARTA_DESCRIPTIVA, TIPO_MATERIA, NIVEL FROM cesc.DET_DISENO_CURRICULAR_MATERIAS_CE WHERE ID_DISENO_CURRICULAR = 259";
            
            DataSet CONSULTA = new DataSet();
            // The finally block closes the connection whether the loop finishes or a SqlException
            // occurs; after a failure, subjects read so far are discarded.
            try
            {
                IniciarConexion();
                // Uses only the active connection; no transaction is passed to ObtenerDatosSQL.
                ObtenerDatosSQL consulta = new ObtenerDatosSQL(ConexionActiva);
                CONSULTA = consulta.ObtenerDatosDS(sql);
                foreach (DataRow fila in CONSULTA.Tables[0].Rows)
                {

                    materia = new prueba_materias();


                    // The properties start null, and += on a null string yields only the appended
                    // text, so each property ends up holding the column value; a NULL column gives
                    // an empty string.
                    materia.id_disenio += fila["ID_DISENO_CURRICULAR"].ToString();
                    materia.id_carta_descriptiva+= fila["ID_CARTA_DESCRIPTIVA"].ToString();
                    materia.Nivel += fila["NIVEL"].ToString();
                    materia.Tipo_Materia+= fila["TIPO_MATERIA"].ToString();

                    

                    lista_materias.Add(materia);
                }

                
            }
            catch (SqlException)
            {
                TerminarConexion();
                lista_materias = new List<prueba_materias>();
            }
            finally
            {
                TerminarConexion();
            }


            return lista_materias;
        }
    }
}
