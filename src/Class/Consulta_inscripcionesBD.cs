/*
 * Resolves the enrollment schedule that applies to a student. The student's academic level is read
 * from the matricula, and that level plus an intake type selects a configuration row. When that
 * row is published, its detail rows are flattened into one Consulta_inscripciones object. datos,
 * datos2 and getidtabla only build SQL text, so they need no connection.
 * Obtener_Consulta_inscripciones runs them in that order on one open connection and returns an
 * empty list as soon as any step finds no row.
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
    public class Consulta_inscripcionesBD : ControladorConexion
    {
        #region Constructores
        public Consulta_inscripcionesBD() : base() { }
        public Consulta_inscripcionesBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Consulta_inscripcionesBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion

        public string datos(string num)
        {
            // Detail query for intake type N. Besides date, hour and block, it reads the surname
            // letter range, which later fills Desde and Hasta.
            string Consulta = "select FECHA_INICIO, HORA_INICIO, NOMBRE_BLOQUE, DESDE_LETRA_APELLIDO, HASTA_LETRA_APELLIDO from cesc.DET_INSCRIPCION_AVANCE_CE where ID_INSCRIPCION_AVANCE = " + ValorSQL.Numero(num) + " ";
            return Consulta;
        }
        public string datos2(string num)
        {
            // Detail query for the other intake type. Its last two columns are the minimum
            // progress and the minimum average, which the caller still stores in Desde and Hasta.
            string Consulta = "select FECHA_INICIO, HORA_INICIO, NOMBRE_BLOQUE, AVANCE_MINIMO, PROMEDIO_MINIMO from cesc.DET_INSCRIPCION_AVANCE_CE where ID_INSCRIPCION_AVANCE = " + ValorSQL.Numero(num) + " ";
            return Consulta;
        }
        public string getidtabla(string nivel, string tipo)
        {
            // The period is fixed in the query text rather than passed in. Only the level and the
            // intake type vary, and both are quote-escaped through ValorSQL.Texto.
            string Consulta = "select ID_INSCRIPCION_AVANCE, PUBLICADA from cesc.CFG_INSCRIPCION_AVANCE_CE where ID_PERIODO_CE = '456' and NIVEL_ESTUDIO = '" + ValorSQL.Texto(nivel) + "' and TIPO_INGRESO_ACAD = '"+ValorSQL.Texto(tipo)+"' ";
            return Consulta;
        }

        public List<Consulta_inscripciones> Obtener_Consulta_inscripciones(string id, string matricula, string tipo)
        {

            // The list holds at most one element. Callers get an empty list both when a lookup
            // finds nothing and when a SqlException is caught.
            List<Consulta_inscripciones> lista = new List<Consulta_inscripciones>();
            // Only the exact string "N" takes this branch. Any other value, including null, is
            // handled below as intake type "R".
            if (tipo == "N") {
                Consulta_inscripciones datos;
                // matricula goes through ValorSQL.Numero, so a non-numeric value leaves the
                // comparison with no operand. Because of top 1, only one academic level is used
                // even if the student has several plan rows.
                string sub_consulta = "select top 1 NIVEL_ACADEMICO, ESTATUS_ALUMNO from cesc.DET_ALUMNOS_CE da\r\n" +
                                    "                                    join cesc.PLANES_ESTUDIO_CE pe on da.ID_PLAN_ESTUDIOS = pe.ID_PLAN_ESTUDIOS\r\n" +
                                    "                                    where MATRICULA = " + ValorSQL.Numero(matricula) + " ";
                DataSet sub = new DataSet();
                DataSet tabla_inscripcion = new DataSet();
                DataSet respuesta = new DataSet();
                //Consulta a BD y llenado de objeto
                try
                {
                    this.IniciarConexion();
                    ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                    ObtenerDatosSQL obtenerDatos2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                    ObtenerDatosSQL obtenerDatos3 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                    sub = obtenerDatos.ObtenerDatosDS(sub_consulta);
                    // With no student row there is nothing to resolve. The finally block still
                    // closes the connection on this early return.
                    if (sub.Tables[0].Rows.Count == 0)
                    {
                        return lista;
                    }
                    datos = new Consulta_inscripciones();
                    datos.Nivel_Academico = sub.Tables[0].Rows[0]["NIVEL_ACADEMICO"].ToString();

                    string consultatabla = this.getidtabla(datos.Nivel_Academico, "N");
                    tabla_inscripcion = obtenerDatos2.ObtenerDatosDS(consultatabla);
                    if (tabla_inscripcion.Tables[0].Rows.Count == 0)
                    {
                        return lista;
                    }
                    datos.id = tabla_inscripcion.Tables[0].Rows[0]["ID_INSCRIPCION_AVANCE"].ToString();
                    datos.publicada = tabla_inscripcion.Tables[0].Rows[0]["PUBLICADA"].ToString();
                    // Only the exact text "True" counts as published. Any other value goes to the
                    // else branch, and the lists stay null.
                    if (tabla_inscripcion.Tables[0].Rows[0]["PUBLICADA"].ToString() == "True")
                    {
                        
                        string cons = this.datos(datos.id);
                        respuesta = obtenerDatos3.ObtenerDatosDS(cons);

                        int cantidad = respuesta.Tables[0].Rows.Count;

                        if (cantidad > 0)
                        {
                            // Each detail row appends one value plus a comma to every list, so the
                            // lists stay aligned by position. With two rows whose HORA_INICIO
                            // values are 09:00 and 11:00, Hora ends as "09:00,11:00," with a
                            // trailing comma. Appending to a null property starts from an empty
                            // string.
                            for (int i = 0; i < cantidad; i++)
                            {
                                datos.fecha += respuesta.Tables[0].Rows[i]["FECHA_INICIO"].ToString();
                                datos.fecha += ",";
                                datos.Hora += respuesta.Tables[0].Rows[i]["HORA_INICIO"].ToString();
                                datos.Hora += ",";
                                datos.Nombre_Bloque += respuesta.Tables[0].Rows[i]["NOMBRE_BLOQUE"].ToString();
                                datos.Nombre_Bloque += ",";
                                datos.Desde += respuesta.Tables[0].Rows[i]["DESDE_LETRA_APELLIDO"].ToString();
                                datos.Desde += ",";
                                datos.Hasta += respuesta.Tables[0].Rows[i]["HASTA_LETRA_APELLIDO"].ToString();
                                datos.Hasta += ",";

                            }

                        }
                    }
                    else {
                        // The raw PUBLICADA value is overwritten, so the caller sees this readable
                        // marker instead of the stored flag.
                        datos.publicada = "no esta publicada";
                    }

                    
                    // The object is added even when unpublished, so a one-element list does not by
                    // itself mean schedule data is present.
                    lista.Add(datos);
                    this.TerminarConexion();

                }
                catch (SqlException s)
                {
                    //En caso de que falle la consulta
                    this.TerminarConexion();
                    // A failed query discards anything already added and reports the same empty
                    // result as a missing row.
                    lista = new List<Consulta_inscripciones>();
                }
                finally
                {
                    this.TerminarConexion();
                }
            }else
            {
                // This branch mirrors the N branch, but it asks getidtabla for type "R" and takes
                // its detail query from datos2.
                Consulta_inscripciones datos;
                string sub_consulta2 = "select top 1 NIVEL_ACADEMICO, ESTATUS_ALUMNO from cesc.DET_ALUMNOS_CE da\r\n" +
                                    "                                    join cesc.PLANES_ESTUDIO_CE pe on da.ID_PLAN_ESTUDIOS = pe.ID_PLAN_ESTUDIOS\r\n" +
                                    "                                    where MATRICULA = " + ValorSQL.Numero(matricula) + " ";
                DataSet sub2 = new DataSet();
                DataSet tabla_inscripcion2 = new DataSet();
                DataSet respuesta2 = new DataSet();
                //Consulta a BD y llenado de objeto
                try
                {
                    this.IniciarConexion();
                    ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                    ObtenerDatosSQL obtenerDatos2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                    ObtenerDatosSQL obtenerDatos3 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                    sub2 = obtenerDatos.ObtenerDatosDS(sub_consulta2);
                    if (sub2.Tables[0].Rows.Count == 0)
                    {
                        return lista;
                    }
                    datos = new Consulta_inscripciones();
                    datos.Nivel_Academico = sub2.Tables[0].Rows[0]["NIVEL_ACADEMICO"].ToString();

                    string consultatabla2 = this.getidtabla(datos.Nivel_Academico, "R");
                    tabla_inscripcion2 = obtenerDatos2.ObtenerDatosDS(consultatabla2);
                    if (tabla_inscripcion2.Tables[0].Rows.Count == 0)
                    {
                        return lista;
                    }
                    datos.id = tabla_inscripcion2.Tables[0].Rows[0]["ID_INSCRIPCION_AVANCE"].ToString();
                    datos.publicada = tabla_inscripcion2.Tables[0].Rows[0]["PUBLICADA"].ToString();
                    // Uses the same exact "True" test as the N branch.
                    if (tabla_inscripcion2.Tables[0].Rows[0]["PUBLICADA"].ToString() == "True")
                    {

                        string cons2 = this.datos2(datos.id);
                        respuesta2 = obtenerDatos3.ObtenerDatosDS(cons2);

                        int cantidad2 = respuesta2.Tables[0].Rows.Count;

                        if (cantidad2 > 0)
                        {
                            for (int i = 0; i < cantidad2; i++)
                            {
                                datos.fecha += respuesta2.Tables[0].Rows[i]["FECHA_INICIO"].ToString();
                                datos.fecha += ",";
                                datos.Hora += respuesta2.Tables[0].Rows[i]["HORA_INICIO"].ToString();
                                datos.Hora += ",";
                                datos.Nombre_Bloque += respuesta2.Tables[0].Rows[i]["NOMBRE_BLOQUE"].ToString();
                                datos.Nombre_Bloque += ",";
                                // In this branch Desde and Hasta receive AVANCE_MINIMO and
                                // PROMEDIO_MINIMO, so their meaning depends on the tipo the caller
                                // passed.
                                datos.Desde += respuesta2.Tables[0].Rows[i]["AVANCE_MINIMO"].ToString();
                                datos.Desde += ",";
                                datos.Hasta += respuesta2.Tables[0].Rows[i]["PROMEDIO_MINIMO"].ToString();
                                datos.Hasta += ",";

                            }

                        }
                    }
                    else
                    {
                        datos.publicada = "no esta publicada";
                    }


                    lista.Add(datos);
                    this.TerminarConexion();
                }
                catch (SqlException s)
                {
                    //En caso de que falle la consulta
                    this.TerminarConexion();
                    lista = new List<Consulta_inscripciones>();
                }
                finally
                {
                    this.TerminarConexion();
                }
            }

            // Reached after either branch completes. The early returns inside the try skip this
            // line but still run finally.
            return lista;

        }
    }
}
