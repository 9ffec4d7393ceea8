/*
 * Produces the rows for research statistics lists, chosen by the tipo string: teachers with an SNI
 * level, funded research projects, or unfunded research projects.
 * Obtener_Investigacion_Estadisticas calls IniciarConexion and runs the one query that matches
 * tipo through ObtenerDatosSQL. It maps each row into an Investigacion_Estadisticas, filling only
 * the property group for that list. A SqlException returns an empty list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Data;

namespace Portal_Institucional.Class
{
    using AccesoABD;

    public class Investigacion_EstadisticasBD : ControladorConexion
    {
        /// <summary>
        /// Constructor de instancia
        /// </summary>
        public Investigacion_EstadisticasBD() : base()
        {
            // Constructor sin llamar a constructor de la clase base
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        public Investigacion_EstadisticasBD(SqlConnection cnSQL) : base(cnSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual con la clase ControladorConexion
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        /// <param name="trSQL">Transacción a utilizar.</param>
        public Investigacion_EstadisticasBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual junto con las transacciones existentes, con las clases ControladorConexion y ControladorTransaccion
        }


        /// <summary>
        /// tipo must be exactly "sni", "proyectos_financiados" or "proyectos_no_financiados". Any
        /// other value leaves dataset with no tables, so reading Tables[0] throws an exception that
        /// is not a SqlException and is not caught here.
        /// </summary>
        public List<Investigacion_Estadisticas> Obtener_Investigacion_Estadisticas(string tipo)
        {
            Investigacion_Estadisticas Objeto_traer;

            List<Investigacion_Estadisticas> respuesta = new List<Investigacion_Estadisticas>();


            // Lists only active employees with a non-empty nivel_sni. COALESCE replaces missing
            // surnames with '' so the name stays non-null, although it then carries extra spaces.
            string string_SQL_SNI = @"
            SELECT
            (emp.[NOMBRE]+' '+COALESCE(emp.[APELLIDO_PATERNO], '')+' '+COALESCE(emp.[APELLIDO_MATERNO], '')) as Nombre
            ,DESC_TITULO
            ,CUERPO_ACADEMICO
            ,NIVEL_SNI
            FROM cesc.DOCENTES_CE
            join rhum.V_RHUM_NOMBRE_EMPLEADO Emp on NUM_EMPLEADO = DOCENTE
            where nivel_sni != '' and ESTATUS_EMPLEADO = 'Activo'

                              ";

            // Because AREA_CONOCIMIENTO is in the DISTINCT list, a project linked to two knowledge
            // areas comes back as two rows, one per area. The surnames are concatenated without
            // COALESCE, so under SQL Server's default null concatenation a missing surname makes
            // Nombre NULL, which reads back as an empty string.
            string string_SQL_Proyectos_Financiados = @"
            SELECT distinct NOMBRE_PROYECTO_PINV
            ,EJERCICIO
            ,nombre+' '+APELLIDO_PATERNO+' '+APELLIDO_MATERNO as Nombre
            ,AREA_CONOCIMIENTO
            FROM pinv.PROYECTOS_PINV pinv
            join pinv.PROY_AREAS_CONOCIMIENTO_PINV apinv on apinv.ID_PROYECTO_PINV = pinv.ID_PROYECTO_PINV
            join rhum.V_RHUM_NOMBRE_EMPLEADO on NUM_EMP_RESPONSABLE_PINV = num_empleado
            where TIPO_FINANCIAMIENTO != 'Sin Financiamiento'
            Order by EJERCICIO,NOMBRE_PROYECTO_PINV

                              ";

            // Same shape as the funded query with the opposite test on TIPO_FINANCIAMIENTO. A
            // project whose TIPO_FINANCIAMIENTO is NULL satisfies neither = nor !=, so it appears
            // in neither list.
            string string_SQL_Proyectos_No_Financiados = @"
            SELECT distinct NOMBRE_PROYECTO_PINV
            ,EJERCICIO
            ,nombre+' '+APELLIDO_PATERNO+' '+APELLIDO_MATERNO as Nombre
            ,AREA_CONOCIMIENTO
            FROM pinv.PROYECTOS_PINV pinv
            join pinv.PROY_AREAS_CONOCIMIENTO_PINV apinv on apinv.ID_PROYECTO_PINV = pinv.ID_PROYECTO_PINV
            join rhum.V_RHUM_NOMBRE_EMPLEADO on NUM_EMP_RESPONSABLE_PINV = num_empleado
            where TIPO_FINANCIAMIENTO = 'Sin Financiamiento'
            Order by EJERCICIO,NOMBRE_PROYECTO_PINV

                              ";



            DataSet dataset = new DataSet();

            try
            {
               
                    IniciarConexion();

                    ObtenerDatosSQL _ObtenerDatosSQL = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                    // The three tests are independent, so a valid tipo runs exactly one query.
                    if (tipo == "sni")
                    {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_SNI);
                    }
                    if (tipo == "proyectos_financiados")
                    {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_Proyectos_Financiados);
                    }
                    if (tipo == "proyectos_no_financiados")
                    {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_Proyectos_No_Financiados);
                    }
                    foreach (DataRow fila in dataset.Tables[0].Rows)
                    {
                        Objeto_traer = new Investigacion_Estadisticas();

                        if (tipo == "sni")
                        {
                            // The SNI query's column alias is Nombre; DataRow falls back to a
                            // case-insensitive column lookup, so "nombre" still finds it.
                            Objeto_traer.Nombre = fila["nombre"].ToString();
                            Objeto_traer.Grado = fila["DESC_TITULO"].ToString();
                            Objeto_traer.Cuerpo_Academico = fila["CUERPO_ACADEMICO"].ToString();
                            Objeto_traer.Nivel_Sni = fila["NIVEL_SNI"].ToString();
                        }
                        if (tipo == "proyectos_financiados" || tipo == "proyectos_no_financiados")
                         {
                            Objeto_traer.Nombre_Proyecto = fila["NOMBRE_PROYECTO_PINV"].ToString();
                            Objeto_traer.Fecha = fila["EJERCICIO"].ToString();
                            Objeto_traer.Nombre_Docente = fila["Nombre"].ToString();
                            Objeto_traer.Area_Conocimiento = fila["AREA_CONOCIMIENTO"].ToString();
                        }
                        

                        respuesta.Add(Objeto_traer);
                    }
                    TerminarConexion();
            }
            catch (SqlException ex)
            {
                // A database error discards the rows mapped so far and returns an empty list
                // instead of a partial one.
                TerminarConexion();

                respuesta = new List<Investigacion_Estadisticas>();
            }
            finally
            {
                TerminarConexion();
            }

            return respuesta;

        }
    }
}
