/*
 * Loads graduate thesis and project records that have both a title and a URI and turns them into
 * Productos_Posgrado items. A single query joins students, programs, departments and each
 * student's most recent thesis record. Each student's advisers are gathered by correlated
 * subqueries into slash-separated name lists. The C# loop keeps only the first row for each
 * project title, so a title shared by several students appears once, credited to whichever student
 * the ORDER BY puts first. A SqlException yields an empty list rather than partial results.
 */
using AccesoABD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Productos_PosgradoBD : ControladorConexion
    {
        public Productos_PosgradoBD() : base()
        {
        }
        #region Constructor parametrizado
        public Productos_PosgradoBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        public Productos_PosgradoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        #endregion
        /// <summary>
        /// Runs the query once and maps each kept row to a Productos_Posgrado. In the SQL, A_TESIS
        /// ranks each matricula's thesis records by ID_PERIODO_CE descending and joins only rank 1,
        /// so only the latest period's record counts; records tied on that period all survive the
        /// join. The WHERE clause keeps the listed NIVEL_ACADEMICO codes and drops rows lacking
        /// NOMBRE_PROYECTO or URI.
        /// </summary>
        public List<Productos_Posgrado> Obtener_Productos_Posgrado()
        {
            Productos_Posgrado pub;
            List<Productos_Posgrado> listap = new List<Productos_Posgrado>();

            // The four name-list columns share one pattern. The inner SELECT builds '/'+name for
            // each adviser row of the student, GROUP BY drops duplicate names, FOR XML PATH('')
            // concatenates the pieces, and STUFF(...,1,1,'') removes the leading slash; names X
            // and Y give 'X/Y'. The external person's name is used when the row links to an
            // EXTERNOS record, otherwise the employee's name. CODIRECTOR collects rows whose
            // DIRECTOR, LECTOR and TUTOR flags are all 'False'. A student with no matching rows
            // gets NULL.
            string sql = @"SELECT CONCAT(A.NOMBRE, ' ', A.APELLIDO_PATERNO, ' ',  A.APELLIDO_MATERNO) as nombre_completo, A_TESIS.NOMBRE_PROYECTO nombre_proyecto ,A_TESIS.TIPO_PROYECTO tipo_proyecto ,AM.MATRICULA,A.NOMBRE ,A.NOMBRE,A.APELLIDO_PATERNO,A.APELLIDO_MATERNO

               ,(SELECT stuff(

                  (SELECT '/' + IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                                E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                    FROM TUTORIA.TUTOR_ALUMNOS_REV_TESIS_TUTORIA TA

                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO E ON TA.NUM_EMPLEADO = E.NUM_EMPLEADO

                    LEFT JOIN TUTORIA.EXTERNOS_REV_TESIS_TUTORIA EXT ON TA.ID_EXTERNO = EXT.ID_EXTERNO

                    WHERE TA.MATRICULA = DAL.MATRICULA

                    AND TA.DIRECTOR = 'True'

                    group by IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                FOR XML PATH ('')),1,1,'')) AS DIRECTOR

               ,(SELECT stuff(

                  (SELECT '/' + IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                    FROM TUTORIA.TUTOR_ALUMNOS_REV_TESIS_TUTORIA TA

                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO E ON TA.NUM_EMPLEADO = E.NUM_EMPLEADO

                    LEFT JOIN TUTORIA.EXTERNOS_REV_TESIS_TUTORIA EXT ON TA.ID_EXTERNO = EXT.ID_EXTERNO

                    WHERE TA.MATRICULA = DAL.MATRICULA

                    AND TA.DIRECTOR = 'False' and TA.LECTOR = 'False' and TA.TUTOR = 'False'

                    group by IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                FOR XML PATH ('')),1,1,'')) AS CODIRECTOR

               ,(SELECT stuff(

                  (SELECT '/' + IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                    FROM TUTORIA.TUTOR_ALUMNOS_REV_TESIS_TUTORIA TA

                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO E ON TA.NUM_EMPLEADO = E.NUM_EMPLEADO

                    LEFT JOIN TUTORIA.EXTERNOS_REV_TESIS_TUTORIA EXT ON TA.ID_EXTERNO = EXT.ID_EXTERNO

                    WHERE TA.MATRICULA = DAL.MATRICULA

                    AND TA.LECTOR = 'True'

                    group by IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                FOR XML PATH ('')),1,1,'')) AS LECTOR

              ,(SELECT stuff(

                   (SELECT '/' + IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                    FROM TUTORIA.TUTOR_ALUMNOS_REV_TESIS_TUTORIA TA

                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO E ON TA.NUM_EMPLEADO = E.NUM_EMPLEADO

                    LEFT JOIN TUTORIA.EXTERNOS_REV_TESIS_TUTORIA EXT ON TA.ID_EXTERNO = EXT.ID_EXTERNO

                    WHERE TA.MATRICULA = DAL.MATRICULA

                    AND TA.TUTOR = 'True'

                    group by IIF(EXT.ID_EXTERNO IS NOT NULL, EXT.NOMBRE+ISNULL(' '+EXT.APELLIDO_PATERNO, '')+ISNULL(' '+EXT.APELLIDO_MATERNO, ''),

                    E.NOMBRE+ISNULL(' '+E.APELLIDO_PATERNO, '')+ISNULL(' '+E.APELLIDO_MATERNO, ''))

                FOR XML PATH ('')),1,1,'')) AS TUTOR

                ,D.INSTITUTO

                        ,D.CVE_DEPARTAMENTO

                        ,D.DESC_DEPARTAMENTO

                        ,PG.CVE_PROGRAMA

                        ,PG.DESC_PROGRAMA

                ,LCON.NOMBRE_LINEA_GEN_AP_CON

                ,A_TESIS.FOLIO_APROB_BIOETICA

                ,A_TESIS.SECTOR_IMPACTO

                ,A_TESIS.ESTATUS_TESIS

                ,A_TESIS.FECHA_TITULACION

                ,A_TESIS.URI

            FROM CESC.PLANES_ESTUDIO_CE PE

            JOIN CESC.PROGRAMAS_CE PG ON PE.ID_PROGRAMA = PG.ID_PROGRAMA

            JOIN CESC.DEPARTAMENTOS_CE D ON PG.ID_DEPARTAMENTO = D.ID_DEPARTAMENTO

            JOIN CESC.DET_ALUMNOS_CE DAL ON PE.ID_PLAN_ESTUDIOS = DAL.ID_PLAN_ESTUDIOS

            JOIN CESC.ALUMNOS_MATRICULA AM ON DAL.MATRICULA = AM.MATRICULA AND AM.TIPO_ALUMNO = DAL.TIPO_ALUMNO

            JOIN CESC.ALUMNOS A ON AM.ID_ALUMNOS = A.ID_ALUMNOS

            LEFT JOIN SII.LOCALIDADES L_CIUDAD ON A.ID_CIUDAD_ORIGEN = L_CIUDAD.ID_LOCALIDAD

            LEFT JOIN SII.LOCALIDADES L_ESTADO ON A.ID_ESTADO_ORIGEN = L_ESTADO.ID_LOCALIDAD

            LEFT JOIN SII.LOCALIDADES L_PAIS ON A.ID_PAIS_ORIGEN = L_PAIS.ID_LOCALIDAD

            JOIN CESC.PERIODOS_CE P_INGRESO ON P_INGRESO.ID_PERIODO_CE = DAL.ID_PERIODO_INGRESO

            LEFT JOIN CESC.PERIODOS_CE P_EGRESO ON P_EGRESO.ID_PERIODO_CE = DAL.ID_PERIODO_EGRESO

            LEFT JOIN

            ( select

              A_TESISX.MATRICULA,

              A_TESISX.TIPO_ALUMNO,

              A_TESISX.BECA BECA_CONACYT,

              A_TESISX.TIPO_PROYECTO,

              A_TESISX.NOMBRE_PROYECTO,

              A_TESISX.FOLIO_APROB_BIOETICA,

              A_TESISX.SECTOR_IMPACTO,

              A_TESISX.ESTATUS_TESIS,

              A_TESISX.FECHA_TITULACION,

              A_TESISX.URI,

              A_TESISX.ID_LINEA_GEN_AP_CON,

              RANK() OVER (PARTITION BY A_TESISX.MATRICULA ORDER BY ID_PERIODO_CE DESC) AS MAS_RECIENTE

              FROM

              TUTORIA.ALUMNOS_TESIS_POSG_TUTORIA A_TESISX

              

            ) A_TESIS ON A_TESIS.MATRICULA = AM.MATRICULA AND A_TESIS.TIPO_ALUMNO = AM.TIPO_ALUMNO AND A_TESIS.MAS_RECIENTE=1

            LEFT JOIN PINV.LINEAS_GEN_AP_CON_PINV LCON ON A_TESIS.ID_LINEA_GEN_AP_CON = LCON.ID_LINEA_GEN_AP_CON

            WHERE  PE.NIVEL_ACADEMICO IN (2, 4, 12, 3) and NOMBRE_PROYECTO is not NULL and URI IS NOT NULL

            ORDER BY D.INSTITUTO, D.CVE_DEPARTAMENTO, PG.CVE_PROGRAMA, PE.CVE_PLAN, AM.MATRICULA";

            DataSet CONSULTA = new DataSet();
            try
            {
                // Opens the connection; ObtenerDatosSQL then runs on the active connection and any
                // active transaction.
                IniciarConexion();
                ObtenerDatosSQL consulta = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                CONSULTA = consulta.ObtenerDatosDS(sql);
                // Holds every title already emitted, each followed by a comma, e.g. 'A,B,' after
                // two projects.
                string proyectos_listados = "";
                foreach (DataRow fila in CONSULTA.Tables[0].Rows)
                {
                    pub = new Productos_Posgrado();
                    

                    // Adding a comma in front of both strings matches whole entries only. For
                    // title B and list 'A,B,', ',A,B,' contains ',B,', so the row is skipped.
                    // Title A is not found inside 'AB,' because ',A,' does not occur in ',AB,'.
                    // Rows arrive in ORDER BY sequence, so the first student for a title wins.
                    if (("," + proyectos_listados).Contains("," + fila["nombre_proyecto"].ToString() + ","))
                    {

                    }else
                    {
                        pub.Titulo = fila["nombre_proyecto"].ToString();
                        pub.Tipo = fila["tipo_proyecto"].ToString();
                        pub.Estudiante= fila["nombre_completo"].ToString();
                        pub.Director = fila["DIRECTOR"].ToString();
                        pub.Programa = fila["DESC_PROGRAMA"].ToString();
                        // HtmlEncode turns quotes and angle brackets in the URI into entities
                        // before it is placed inside the single-quoted href; the property holds
                        // ready-made markup whose link text is always Ver.
                        pub.Uri = "<a href='" + System.Net.WebUtility.HtmlEncode(fila["URI"].ToString()) + "'>Ver</a>";                    
                        listap.Add(pub);
                        // The title is recorded only after the item is added, so the check above
                        // sees titles from earlier rows only.
                        proyectos_listados += fila["nombre_proyecto"].ToString();
                        proyectos_listados += ",";
                    }
                }
                TerminarConexion();
            }
            catch (SqlException)
            {
                // Closes the connection and replaces any items gathered so far with an empty list,
                // so callers get either the full result or nothing. Exceptions other than
                // SqlException are not caught here.
                TerminarConexion();
                listap = new List<Productos_Posgrado>();
            }
            return listap;
        }
    }
}
