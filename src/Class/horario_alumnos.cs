/*
 * Reads a student's class schedule for one fixed period key and maps each result row to a
 * horario_alumnos entry. Obtener_horario_alumnos opens the inherited connection, runs one query
 * parameterized by student id, copies selected columns into objects and closes the connection. If
 * a SqlException occurs, it closes the connection and returns an empty list instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using AccesoABD;
using System.Data.SqlClient;
using System.Data;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// One schedule slot of one enrolled subject; several entries can share idMateria when the
    /// subject has several teachers or timetable slots.
    /// </summary>
    public class horario_alumnos
    {
        public string idMateria { get; set; }
        public string Materia { get; set; }
        public string Tipo { get; set; }
        public string Dias { get; set; }
        public string Ubicacion { get; set; }
        public string Inicio { get; set; }
        public string Fin { get; set; }
        public string Url { get; set; }

    }

    public class horario_alumnosBD : ControladorConexion
    {
        public horario_alumnosBD() : base() { }

        public horario_alumnosBD(SqlConnection cnSQL) : base(cnSQL) { }

        public horario_alumnosBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }

        public List<horario_alumnos> Obtener_horario_alumnos(string matricula)
        {
            horario_alumnos horario_alumnos;
            List<horario_alumnos> lst_horario_alumnos = new List<horario_alumnos>();
            // Returns one row per cardex enrolment, multiplied by each teacher of the group and
            // each timetable slot, so a subject with two teachers and three slots yields six rows.
            // The period key is a literal in the query, not a parameter. CLAVE zero-pads the
            // consecutive to four digits and the plan to two, so consecutive 7 becomes '0007' and
            // plan 3 becomes '03'. Location, timetable and URL come from left joins and may be
            // null.
            string query = @"  
                                SELECT GPO.ID_GRUPO as Id_Grupo,
                                MAT.ID_MATERIA as IdMateria,
                                CAR.ESTATUS_CARDEX AS ESTATUS,
                                materia_depto + REPLICATE('0', 4 - LEN(CAST(materia_consecutivo AS VARCHAR(4)))) + CAST(materia_consecutivo AS VARCHAR(4)) + REPLICATE('0', 2 - LEN(CAST(materia_plan AS VARCHAR(2)))) + CAST(materia_plan AS VARCHAR(2)) as CLAVE,
                                MAT.DESC_LARGO NOMBRE, GPO.CVE_GRUPO GRUPO,
                                CASE WHEN RTRIM(DOC.APELLIDO_PATERNO) <> '' THEN DOC.APELLIDO_PATERNO + ' ' ELSE '' END + CASE WHEN RTRIM(DOC.APELLIDO_MATERNO) <> '' THEN DOC.APELLIDO_MATERNO + ' ' ELSE '' END + DOC.NOMBRE AS NOMBRE_DOCENTE,
                                ub.CVE_COMPLETA_UBICACION_ACAD as Ubicacion,
                                GPO.MODALIDAD_INSC as Modalidad,
                                GPO.TIPO_GRUPO as tipo,
                                gdh.DIA_SEMANA as dia ,
                                gdh.HORA_INICIO as inicio,
                                gdh.HORA_FIN as fin,
                                gcv.URL as url
                                FROM cesc.CARDEX_CE CAR
                                JOIN cesc.PERIODOS_CE PE ON PE.ID_PERIODO_CE = CAR.ID_PERIODO
                                JOIN cesc.MATERIAS_CE MAT ON MAT.ID_MATERIA = CAR.ID_MATERIA
                                JOIN cesc.GRUPOS_CE GPO ON GPO.ID_GRUPO = CAR.ID_GRUPO
                                JOIN cesc.GRUPO_DOCENTE_CE GPODOC ON GPODOC.ID_GRUPO = GPO.ID_GRUPO
                                JOIN cesc.DOCENTES_CE DOC ON DOC.DOCENTE = GPODOC.DOCENTE
                                left join sii.UBICACIONES_SII ub on ub.ID_UBICACION = gpo.ID_ESPACIO
                                left join cesc.GRUPOS_HORARIOS_CE gdh on gdh.ID_GRUPO = GPO.ID_GRUPO
                                left join cesc.GRUPOS_CAMPUS_V gcv ON gcv.ID_GRUPO = GPO.ID_GRUPO
                                WHERE PE.CVE_PERIODO = '20250206' AND CAR.MATRICULA = @matricula;
            ";

            DataSet ds = new DataSet();
            try
            {
                IniciarConexion();
                using (var cmd = new SqlCommand(query, ConexionActiva, TransaccionActiva))
                {
                    cmd.Parameters.AddWithValue("@matricula", (object)matricula ?? DBNull.Value);
                    new SqlDataAdapter(cmd).Fill(ds);
                }

                // Each row becomes its own entry, with no grouping by subject.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    horario_alumnos = new horario_alumnos();
                    // DataRow lookup by name falls back to a case-insensitive match, so
                    // 'idMateria' finds the IdMateria alias.
                    horario_alumnos.idMateria = dr["idMateria"].ToString();
                    horario_alumnos.Materia = dr["NOMBRE"].ToString();
                    horario_alumnos.Tipo = dr["tipo"].ToString();
                    // Timetable, location and URL columns may be DBNull when a group has no slot,
                    // space or campus link; ToString turns those into empty text.
                    horario_alumnos.Dias = dr["dia"].ToString();
                    horario_alumnos.Inicio = dr["inicio"].ToString();
                    horario_alumnos.Fin = dr["fin"].ToString();
                    horario_alumnos.Ubicacion = dr["Ubicacion"].ToString();
                    horario_alumnos.Url = dr["url"].ToString();

                    lst_horario_alumnos.Add(horario_alumnos);
                }
                TerminarConexion();
            }
            catch (SqlException ex)
            {
                // Only SqlException is handled: the connection is closed and the partially filled
                // list is replaced by an empty one.
                TerminarConexion();
                lst_horario_alumnos = new List<horario_alumnos>();
            }
            return lst_horario_alumnos;
        }

    }
}
