/*
 * Builds the list of active teachers assigned to two fixed program keys, one
 * Docentes_disenio_grafico per query row. Obtener_Proyectos opens the inherited connection,
 * fetches the rows through ObtenerDatosSQL, and for each row calls validar on that same open
 * connection to read an exclusion flag. The flag decides whether Usuario becomes an empty string
 * or an HTML profile link built from the e-mail's local part. A SqlException closes the connection
 * and yields an empty list.
 */
namespace Portal_Institucional.Class
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web;
    using AccesoABD;

    public class Docentes_disenio_graficoBD : ControladorConexion
    {
        public Docentes_disenio_graficoBD(): base() { }

        public Docentes_disenio_graficoBD(SqlConnection cnSQL): base(cnSQL) { }

        public Docentes_disenio_graficoBD(SqlConnection cnSQL, SqlTransaction trSQL): base(cnSQL, trSQL) {}

        /// <summary>
        /// Returns the last matching row's EXCLUSION text, or an empty string when none matches. It
        /// reads ConexionActiva without opening it, so the connection must already be open.
        /// </summary>
        public string validar(string num)
        {
            string Exclusion = "";
            DataSet ds = new DataSet();
            string consulta = " SELECT * FROM cesc.EXCEP_PUBLIC_PRIVORIX_CE where ID = @num;";
            using (var cmd = new SqlCommand(consulta, ConexionActiva, TransaccionActiva))
            {
                cmd.Parameters.AddWithValue("@num", (object)num ?? DBNull.Value);
                new SqlDataAdapter(cmd).Fill(ds);
            }
            int count = ds.Tables[0].Rows.Count;
         

            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    Exclusion = ds.Tables[0].Rows[i]["EXCLUSION"].ToString();
                 }
            }
            return Exclusion;

        }
        /// <summary>
        /// Produces one object per row and takes no parameters, so the query text carries no caller
        /// input.
        /// </summary>
        public List<Docentes_disenio_grafico> Obtener_Proyectos()
        {
            Docentes_disenio_grafico docente;
            List<Docentes_disenio_grafico> lstDocente = new List<Docentes_disenio_grafico>();
            // Restricted to active employees whose adscription program key is '52200' or '52800',
            // ordered by employee number. Each research line column gathers distinct line names
            // joined by '/' with the leading slash removed. The first counts only NAB memberships
            // with no exit date; the second counts only academic-body memberships with no exit
            // date. Left joins leave Nivel SNI and Nivel Estudio null when absent, and ToString
            // turns those into empty text.
            string query = @"  SELECT
                                  ISNULL(E.APELLIDO_PATERNO, '') + ' ' + ISNULL(E.APELLIDO_MATERNO, '') + ' ' + E.NOMBRE AS Nombre
                                     , ne.DESC_NIVEL_ESTUDIO AS 'Nivel Estudio'
                                , N.DESC_NIV_PROF AS 'Nivel SNI'
 
 
                                , (SELECT(stuff((SELECT DISTINCT '/' + LGAC.NOMBRE_LINEA_GEN_AP_CON
                                FROM
                                pinv.DET_SOLICITUDES_NAB_DOCENTES_PINV DNAB
                                JOIN pinv.SOLICITUDES_NAB_PINV NAB ON DNAB.ID_SOLICITUD_NAB = NAB.ID_SOLICITUD_NAB
                                join pinv.DET_SOLICITUDES_NAB_LGAC_AUX_PINV ELGAC on NAB.ID_SOLICITUD_NAB = ELGAC.ID_SOLICITUD_NAB
                                JOIN pinv.LINEAS_GEN_AP_CON_PINV LGAC ON ELGAC.ID_LINEA_GEN_AP_CON = LGAC.ID_LINEA_GEN_AP_CON
                                WHERE E.NUM_EMPLEADO = dnab.NUM_EMPLEADO
                                and DNAB.FECHA_SALIDA_NAB is null
                                FOR XML PATH('')), 1, 1, ''))) AS 'Líneas de Investigación en Cuerpos Académicos'
                                , (SELECT(stuff((SELECT DISTINCT '/' + LGAC.NOMBRE_LINEA_GEN_AP_CON

                                FROM
                                pinv.DOCENTES_CUERPOS_ACAD_PINV DCA
                                JOIN pinv.CUERPOS_ACADEMICOS_PINV CA ON DCA.ID_CUERPO_ACADEMICO = CA.ID_CUERPO_ACADEMICO
                                join pinv.LGAC_CUERPOS_ACAD_PINV ELGAC on CA.ID_CUERPO_ACADEMICO = ELGAC.ID_CUERPO_ACADEMICO
                                JOIN pinv.LINEAS_GEN_AP_CON_PINV LGAC ON ELGAC.ID_LINEA_GEN_AP_CON = LGAC.ID_LINEA_GEN_AP_CON

                                WHERE E.NUM_EMPLEADO = DCA.NUM_EMPLEADO
                                and DCA.FECHA_SALIDA is null

                                FOR XML PATH('')), 1, 1, ''))) AS 'Líneas de Investigación en Núcleo Académico Básico'
                                , d.instituto, CORREO, E.NUM_EMPLEADO
                                FROM rhum.V_RHUM_NOMBRE_EMPLEADO E
                                JOIN cesc.DOCENTES_CE d on E.NUM_EMPLEADO = d.DOCENTE
                                JOIN cesc.PROGRAMAS_CE P ON d.ID_PROGRAMA_adscripcion = P.ID_PROGRAMA
                                JOIN cesc.DEPARTAMENTOS_CE Dpr ON P.ID_DEPARTAMENTO = Dpr.ID_DEPARTAMENTO



                                LEFT JOIN poa.DET_HIST_PROF_POA DP ON E.NUM_EMPLEADO = DP.NUM_EMPLEADO AND DP.INDICADOR = 1 AND DP.SNI = 1
                                LEFT JOIN poa.NIV_PROF_POA N ON DP.ID_NIVEL = N.ID_NIVEL_PROF
                                LEFT join sii.NIVELES_ESTUDIO ne on d.NIVEL_ESTUDIO = ne.COD_NIVEL_ESTUDIO
                                WHERE E.ESTATUS_EMPLEADO = 'Activo'
                                and P.CVE_PROGRAMA in ('52200', '52800')
                                ORDER BY E.NUM_EMPLEADO";
            DataSet ds = new DataSet();
            try
            {
                IniciarConexion();
                // The query goes through ObtenerDatosSQL with the active connection and
                // transaction, and only its first table is read.
                ObtenerDatosSQL objSQL = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ds = objSQL.ObtenerDatosDS(query);
                string exclusion = "";
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    docente = new Docentes_disenio_grafico();
                    docente.Nombre = dr["Nombre"].ToString();
                    docente.Nivel_estudio = dr["Nivel Estudio"].ToString();
                    docente.Nivel_sni = dr["Nivel SNI"].ToString();
                    docente.Lineas = dr["Líneas de Investigación en Cuerpos Académicos"].ToString();
                    docente.Instituto = dr["instituto"].ToString();
                    // This raw e-mail assignment is always replaced by one of the two branches
                    // below.
                    docente.Usuario = dr["CORREO"].ToString();
                    string correo = dr["CORREO"].ToString();
                    // parts[0] is the text before the first '@'. An address without '@' leaves the
                    // whole string there, and an empty e-mail gives an empty local part.
                    string[] parts = correo.Split('@');
                    exclusion = validar(dr["NUM_EMPLEADO"].ToString());
                    // Case-sensitive check: an EXCLUSION containing 'TO' hides the profile link
                    // entirely.
                    if (exclusion.Contains("TO"))
                    {
                        docente.Usuario = "";
                    }
                    else
                    {
                        // Usuario holds HTML here, so whatever displays it has to render it as
                        // markup for the link to show.
                        docente.Usuario = "<a href='https://www.privorix.mx/perfil.html?/" + parts[0] + "' target='_blank'>Ver</a>";
                    }
                      // Every row is added, including those whose link was blanked.
                      lstDocente.Add(docente);
                }

                TerminarConexion();
            }
            catch (SqlException ex)
            {
                // Only SqlException is handled; other exception types propagate without the
                // connection being closed here.
                TerminarConexion();
                lstDocente = new List<Docentes_disenio_grafico>();
            }
            return lstDocente;
        }

    }
}
