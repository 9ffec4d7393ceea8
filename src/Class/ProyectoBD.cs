/*
 * Reads research projects joined with the name of their responsible employee and maps each row to
 * a Proyecto for display. The param string selects one of three fixed queries by substring. Each
 * row's start and end values are cut to their first space-separated token and joined into a
 * duration. A SqlException closes the connection and yields an empty list.
 */
using AccesoABD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

/// <summary>
/// 
/// BASE DE DATOS 
/// 
/// </summary>

namespace Portal_Institucional.Class
{
    public class ProyectoBD: ControladorConexion
    {
        public ProyectoBD() : base()
        {
        }
        #region Constructor parametrizado
        public ProyectoBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        public ProyectoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        #endregion


        public List<Proyecto> Obtener_Proyectos(string param)
        {

            Proyecto proyecto;
            List<Proyecto> listaproyecto = new List<Proyecto>();

            string sql = "";

            if (param.Contains("sf"))
            {
                // The 'sf' query keeps unfunded projects that are in progress, or concluded with
                // an end after the first day of the current year on the server clock.
                sql = @"select DISTINCT NOMBRE_PROYECTO_PINV, FECHA_INICIO,FECHA_FIN,AREA_CONOCIMIENTO,TIPO_FINANCIAMIENTO, NOMBRE,APELLIDO_PATERNO,APELLIDO_MATERNO,ESTATUS_RPI FROM  pinv.PROYECTOS_PINV INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON pinv.PROYECTOS_PINV.NUM_EMP_RESPONSABLE_PINV = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO
                             WHERE ((ESTATUS_RPI = 'Concluido' and FECHA_FIN > DATEFROMPARTS(YEAR(GETDATE()), 1, 1) ) OR ESTATUS_RPI = 'En Proceso') and TIPO_FINANCIAMIENTO = 'Sin Financiamiento'";
            }
            if (param.Contains("fe"))
            {
                // Only this query has an ORDER BY; rows from the other two come in whatever order
                // the server returns them.
                sql = @"select DISTINCT NOMBRE_PROYECTO_PINV, FECHA_INICIO,FECHA_FIN,AREA_CONOCIMIENTO,TIPO_FINANCIAMIENTO, NOMBRE,APELLIDO_PATERNO,APELLIDO_MATERNO,ESTATUS_RPI FROM  pinv.PROYECTOS_PINV INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON pinv.PROYECTOS_PINV.NUM_EMP_RESPONSABLE_PINV = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO
                              WHERE  ESTATUS_RPI = 'En Proceso' and TIPO_FINANCIAMIENTO = 'Financiamiento Externo' ORDER by NOMBRE_PROYECTO_PINV";
            }
            if (param.Contains("todos"))
            {
                sql = @"select DISTINCT NOMBRE_PROYECTO_PINV, FECHA_INICIO,FECHA_FIN,AREA_CONOCIMIENTO,TIPO_FINANCIAMIENTO, NOMBRE,APELLIDO_PATERNO,APELLIDO_MATERNO,ESTATUS_RPI FROM  pinv.PROYECTOS_PINV INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON pinv.PROYECTOS_PINV.NUM_EMP_RESPONSABLE_PINV = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO";
            }
            
            DataSet CONSULTA = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL consulta = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                CONSULTA = consulta.ObtenerDatosDS(sql);
                foreach (DataRow fila in CONSULTA.Tables[0].Rows)
                {

                    proyecto = new Proyecto();
                    string fechainicio = fila["FECHA_INICIO"].ToString();
                    string fechafin = fila["FECHA_FIN"].ToString();
                    // Taking element 0 after splitting on spaces keeps the text before the first
                    // space, which drops the time when a value renders as a date followed by a
                    // time. A NULL column renders as an empty string, so Duracion is ' - ' when
                    // both columns are NULL.
                    string[] fechainicio2 = fechainicio.Split(' ');
                    string[] fechafin2 = fechafin.Split(' ');

                    proyecto.Nombre = (fila["NOMBRE_PROYECTO_PINV"].ToString());
                    proyecto.Duracion = fechainicio2[0] + " - " +fechafin2[0];
                    proyecto.Responsable = (fila["NOMBRE"].ToString() + " " + fila["APELLIDO_PATERNO"].ToString() + " " + fila["APELLIDO_MATERNO"].ToString());
                    proyecto.Area= (fila["AREA_CONOCIMIENTO"].ToString());
                    proyecto.Fondo= (fila["TIPO_FINANCIAMIENTO"].ToString());
                    proyecto.Estatus= (fila["ESTATUS_RPI"].ToString());

                    // An empty financing type, including one from a NULL column, is displayed as
                    // FINANCIAMIENTO EXTERNO.
                    if(proyecto.Fondo == "")
                    {
                        proyecto.Fondo = "FINANCIAMIENTO EXTERNO";
                    }
                    
                    listaproyecto.Add(proyecto);
                }

                TerminarConexion();
            }
            catch (SqlException)
            {
                TerminarConexion();
                listaproyecto = new List<Proyecto>();
            }


            return listaproyecto;
        }
    }
}
