/*
 * Counts research projects in two groups and returns both counts as strings inside a one-element
 * list. Numero_proyectos only holds the two counts. Numero_proyectosBD runs two queries one after
 * the other on the same active connection and keeps just each result's row count. A SqlException
 * closes the connection and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccesoABD;
using System.Data;

namespace Portal_Institucional.Class
{
    public class Numero_proyectos
    {

        public String proyectos_financiados { get; set; }
        public String proyectos_sin_financiamiento { get; set; }

        public Numero_proyectos()
        {
        }
    }


    public class Numero_proyectosBD : ControladorConexion
    {

        public Numero_proyectosBD()
            : base()
        {

        }

        public Numero_proyectosBD(SqlConnection cnSQL)
            : base(cnSQL)
        {

        }

        public Numero_proyectosBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        {

        }

        public List<Numero_proyectos> Obtener_Productos()
        {
            Numero_proyectos conteo;
            List<Numero_proyectos> conteos = new List<Numero_proyectos> { };
            // Selects externally funded projects still in progress. DISTINCT over the listed
            // columns means the count is of distinct project-and-responsible rows, not raw table
            // rows.
            string consulta = @"select DISTINCT NOMBRE_PROYECTO_PINV, FECHA_INICIO,FECHA_FIN,AREA_CONOCIMIENTO,TIPO_FINANCIAMIENTO, NOMBRE,APELLIDO_PATERNO,APELLIDO_MATERNO,ESTATUS_RPI FROM  pinv.PROYECTOS_PINV INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON pinv.PROYECTOS_PINV.NUM_EMP_RESPONSABLE_PINV = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO
                              WHERE  ESTATUS_RPI = 'En Proceso' and TIPO_FINANCIAMIENTO = 'Financiamiento Externo' ORDER by NOMBRE_PROYECTO_PINV";

            // Selects unfunded projects that are either in progress or concluded with an end date
            // after January 1 of the server's current year. A project concluded earlier this year
            // counts, while one concluded in any prior year does not, and the strict comparison
            // leaves out one ending exactly at midnight on January 1.
            string consulta2 = @"select DISTINCT NOMBRE_PROYECTO_PINV, FECHA_INICIO,FECHA_FIN,AREA_CONOCIMIENTO,TIPO_FINANCIAMIENTO, NOMBRE,APELLIDO_PATERNO,APELLIDO_MATERNO,ESTATUS_RPI FROM  pinv.PROYECTOS_PINV INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON pinv.PROYECTOS_PINV.NUM_EMP_RESPONSABLE_PINV = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO
                             WHERE ((ESTATUS_RPI = 'Concluido' and FECHA_FIN > DATEFROMPARTS(YEAR(GETDATE()), 1, 1) ) OR ESTATUS_RPI = 'En Proceso') and TIPO_FINANCIAMIENTO = 'Sin Financiamiento'";

DataSet ds = new DataSet();
            DataSet ds2 = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL oDatos = new ObtenerDatosSQL(ConexionActiva);
                ds = oDatos.ObtenerDatosDS(consulta);
                ObtenerDatosSQL oDatos2 = new ObtenerDatosSQL(ConexionActiva);
                ds2 = oDatos2.ObtenerDatosDS(consulta2);
                // Only the number of rows is used; for example, 7 distinct rows become the string
                // "7".
                string rowCount = ds.Tables[0].Rows.Count.ToString();
                string rowCount2 = ds2.Tables[0].Rows.Count.ToString();
                conteo = new Numero_proyectos();
                conteo.proyectos_financiados = rowCount;
                conteo.proyectos_sin_financiamiento = rowCount2;
                conteos.Add(conteo);
            }
            catch (SqlException ex)
            {
                TerminarConexion();
                conteos = new List<Numero_proyectos>();
            }

            return conteos;
        }
    }

}
