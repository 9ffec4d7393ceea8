/*
 * Counts distinct graduate project titles that have a URI, for three project types. It runs three
 * queries on one connection and packs the row counts into a single statistics object. The returned
 * list holds exactly one item on success and none after a SqlException.
 */
using AccesoABD;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Productos_posgrado_estadisticasBD : ControladorConexion
    {
        public Productos_posgrado_estadisticasBD() : base()
        {
        }
        #region Constructor parametrizado
        public Productos_posgrado_estadisticasBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        public Productos_posgrado_estadisticasBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        #endregion
        public List<Productos_posgrado_estadisticas> Obtener_Productos_posgrado_estadisticas()
        {
            Productos_posgrado_estadisticas pub;
            List<Productos_posgrado_estadisticas> listap = new List<Productos_posgrado_estadisticas>();

            // Each query returns one row per distinct NOMBRE_PROYECTO of its TIPO_PROYECTO that
            // has a URI, so the row count is the number of titles; three records sharing two
            // titles count as 2.
            string sql_tesis = @"

             select distinct NOMBRE_PROYECTO FROM TUTORIA.ALUMNOS_TESIS_POSG_TUTORIA where TIPO_PROYECTO = 'Tesis' and URI IS NOT NULL
           ";
            string sql_tesina = @"

             select distinct NOMBRE_PROYECTO FROM TUTORIA.ALUMNOS_TESIS_POSG_TUTORIA where TIPO_PROYECTO = 'Tesina' and URI IS NOT NULL
           ";
            string sql_trabajo = @"

             select distinct NOMBRE_PROYECTO FROM TUTORIA.ALUMNOS_TESIS_POSG_TUTORIA where TIPO_PROYECTO = 'Trabajo recepcional' and URI IS NOT NULL
           ";


            DataSet CONSULTA_TESIS = new DataSet();
            DataSet CONSULTA_TESINA = new DataSet();
            DataSet CONSULTA_TRABAJo = new DataSet();
            try
            {
                // All three queries share the connection and any transaction opened here, and run
                // in sequence before it is closed.
                IniciarConexion();
                ObtenerDatosSQL consulta_tesis = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                CONSULTA_TESIS = consulta_tesis.ObtenerDatosDS(sql_tesis);

                ObtenerDatosSQL consulta_tesina = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                CONSULTA_TESINA = consulta_tesina.ObtenerDatosDS(sql_tesina);

                ObtenerDatosSQL consulta_trabajo = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                CONSULTA_TRABAJo = consulta_trabajo.ObtenerDatosDS(sql_trabajo);

                // Counts become strings because the statistics properties are strings; an empty
                // result gives "0".
                string num_tesis = CONSULTA_TESIS.Tables[0].Rows.Count.ToString();
                string num_tesinas = CONSULTA_TESINA.Tables[0].Rows.Count.ToString();
                string num_trabajos = CONSULTA_TRABAJo.Tables[0].Rows.Count.ToString();

                   

                    
                        pub = new Productos_posgrado_estadisticas();
                        pub.numero_tesis = num_tesis;
                        pub.numero_tesinas = num_tesinas;
                        pub.numero_trabajos = num_trabajos;
                        listap.Add(pub);
                    
                    
                
                TerminarConexion();
            }
            catch (SqlException)
            {
                // A SqlException from any of the three queries discards all counts, including
                // those already computed.
                TerminarConexion();
                listap = new List<Productos_posgrado_estadisticas>();
            }
            return listap;
        }
    }
}
