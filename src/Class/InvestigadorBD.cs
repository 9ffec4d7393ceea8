/*
 * Builds the researcher directory: active teachers with an ORCID that pass the main query's
 * filters, with their degree, SNI level, institute, research lines and, unless excluded, a profile
 * link. Obtener_Investigadores runs one main query and, for each row, calls validar and
 * areas_de_interes. Those helpers query on ConexionActiva and TransaccionActiva, so they rely on
 * IniciarConexion having been called first. The result of validar decides whether Usuario gets a
 * link, and areas_de_interes supplies the Areas text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Data;

namespace Portal_Institucional.Class
{
    using AccesoABD;

    public class InvestigadorBD : ControladorConexion
    {


        /// <summary>
        /// Constructor de instancia
        /// </summary>
        public InvestigadorBD() : base()
        {
            // Constructor sin llamar a constructor de la clase base
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        public InvestigadorBD(SqlConnection cnSQL) : base(cnSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual con la clase ControladorConexion
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        /// <param name="trSQL">Transacción a utilizar.</param>
        public InvestigadorBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual junto con las transacciones existentes, con las clases ControladorConexion y ControladorTransaccion
        }

        /// <summary>
        /// Text that parses as a long is written back in invariant form; anything else becomes the
        /// word NULL, so the lookup returns no row and the caller gets an empty string.
        /// </summary>
        private static string ValorNumericoSQL(string valor)
        {
            long numero;
            if (long.TryParse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture, out numero))
            {
                return numero.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        /// <summary>
        /// Returns LINEAS_INVESTIGACION from the tutoring schedule header with the highest
        /// id_periodo_ce for the employee, or an empty string when there is none. TOP (1) means the
        /// loop runs at most once.
        /// </summary>
        public string areas_de_interes(string num)
        {
            string nombre = "";

            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            string query = @"
                             SELECT top (1) 
                             LINEAS_INVESTIGACION
                             FROM tutoria.ENC_HORARIO_TUTOR_TUTORIA
                             where NUM_EMPLEADO = " + ValorNumericoSQL(num) + " order by id_periodo_ce DESC ";
            salida = objODS.ObtenerDatosDS(query);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                for (int i = 0; i < filas; i++)
                {
                    nombre = salida.Tables[0].Rows[i]["LINEAS_INVESTIGACION"].ToString();
                }
            }

            return nombre;
        }

        /// <summary>
        /// Returns the EXCLUSION value for the given ID from the exceptions table, or an empty
        /// string when no row exists. Single quotes in num are doubled so the value stays inside
        /// the quoted literal, and null is treated as empty; with several rows, the last one read
        /// wins.
        /// </summary>
        public string validar(string num)
        {
            string nombre = "";

            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            string query = @" SELECT * FROM cesc.EXCEP_PUBLIC_PRIVORIX_CE where ID = '" + (num ?? "").Replace("'", "''") + "';";
            salida = objODS.ObtenerDatosDS(query);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                for (int i = 0; i < filas; i++)
                {
                    nombre = salida.Tables[0].Rows[i]["EXCLUSION"].ToString();
                }
            }

            return nombre;
        }

        public List<Investigador> Obtener_Investigadores()
        {
            Investigador Objeto_traer;
            
            List<Investigador> respuesta = new List<Investigador>();
            string string_SQL = "";

            // The LEFT JOINs keep teachers without a matching SNI history row, and ISNULL turns
            // their missing level into an empty NIVEL_SNI. DISTINCT collapses identical rows, but
            // a teacher with several distinct matching levels still produces one row per level.
            string_SQL = @"SELECT distinct
                                DOC.DOCENTE
                                ,DOC.NOMBRE + ISNULL((' ' + DOC.APELLIDO_PATERNO), '') + ISNULL((' ' + DOC.APELLIDO_MATERNO),'') AS NOMBRE
                                ,ISNULL(N.CVE_NIV_PROF, '') NIVEL_SNI
                                ,NIV.DESC_NIVEL_ESTUDIO as GRADO
                                ,dep.INSTITUTO as INST
                                ,emp.CORREO as mail
                                FROM cesc.DOCENTES_CE DOC
                                JOIN sii.NIVELES_ESTUDIO NIV ON NIV.COD_NIVEL_ESTUDIO = DOC.NIVEL_ESTUDIO
                                LEFT JOIN poa.DET_HIST_PROF_POA HSNI ON DOC.DOCENTE = HSNI.NUM_EMPLEADO AND HSNI.SNI = 1 AND HSNI.INDICADOR = 1
                                LEFT JOIN poa.NIV_PROF_POA N ON HSNI.ID_NIVEL = N.ID_NIVEL_PROF
                                INNER JOIN cesc.departamentos_ce dep ON doc.ID_DEPARTAMENTO = dep.ID_DEPARTAMENTO
                                INNER JOIN rhum.V_RHUM_NOMBRE_EMPLEADO emp on doc.DOCENTE = emp.NUM_EMPLEADO
                                WHERE DOC.ORCID IS NOT NULL
                                AND NIV.COD_NIVEL_ESTUDIO NOT IN(0,5,6,7,8,9,10,11) and emp.ESTATUS_EMPLEADO = 'Activo' and emp.NUM_EMPLEADO < 900000 and dep.INSTITUTO <> '0' order by nombre";




            DataSet dataset = new DataSet();
            
            try
            {
                IniciarConexion();

                ObtenerDatosSQL _ObtenerDatosSQL = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                string id = "";

                dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL);
                foreach (DataRow fila in dataset.Tables[0].Rows)
                {
                       
                            Objeto_traer = new Investigador();
                            Objeto_traer.Docente = Convert.ToInt32(fila["DOCENTE"]);
                            Objeto_traer.Nombre = fila["NOMBRE"].ToString();
                            Objeto_traer.Nivel_Estudio = fila["GRADO"].ToString();
                            Objeto_traer.Nivel_SNI = fila["NIVEL_SNI"].ToString();
                            Objeto_traer.Instituto = fila["INST"].ToString();
                            // The profile link uses the part of the mail before '@'. A mail
                            // without '@' is used whole, and an empty mail gives an empty segment.
                            string correo = fila["mail"].ToString();
                            string[] correo2 = correo.Split('@');
                            // These tests are separate ifs, not else-if, so when the stored value
                            // contains two codes the later test wins. None of the replacement
                            // texts contains another code, and values that contain none of the
                            // codes are kept as stored.
                            if (Objeto_traer.Instituto.Contains("IIT"))
                            {
                                Objeto_traer.Instituto = "INSTITUTO DE INGENIERÍA Y TECNOLOGÍA";
                            }
                            if (Objeto_traer.Instituto.Contains("ICSA"))
                            {
                                Objeto_traer.Instituto = "INSTITUTO DE CIENCIAS SOCIALES Y ADMINISTRACIÓN";
                            }
                            if (Objeto_traer.Instituto.Contains("ICB"))
                            {
                                Objeto_traer.Instituto = "INSTITUTO DE CIENCIAS BIOMÉDICAS";
                            }
                            if (Objeto_traer.Instituto.Contains("IADA"))
                            {
                                Objeto_traer.Instituto = "INSTITUTO DE ARQUITECTURA, DISEÑO Y ARTE";
                            }

                        // When the EXCLUSION text returned by validar contains "TO", Usuario is
                        // left null; otherwise it gets an HTML anchor to the profile page built
                        // from the mail's user part.
                        id = validar(fila["DOCENTE"].ToString());

                        if (id.Contains("TO"))
                        {
                            //sigue corriendo el codigo
                        }
                        else
                        {
                            Objeto_traer.Usuario = "<a href='https://www.portal-universidad.example/perfil.html?/" + correo2[0] + "' target='_blank'>Ver</a>";
                        }
                           
                           
                            // Each teacher costs two further queries, validar and
                            // areas_de_interes, both on the same active connection.
                            Objeto_traer.Areas = areas_de_interes(fila["DOCENTE"].ToString());
                            respuesta.Add(Objeto_traer);
                       
                   
                }
                TerminarConexion();
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught, and it turns into an empty list; other exceptions
                // propagate, and this method has no finally block.
                TerminarConexion();

                respuesta = new List<Investigador>();
            }

            return respuesta;

        }
    }
}
