/*
 * Builds the data behind an academic staff profile from SQL Server. Thirteen string-returning
 * helpers each build the query for one section: research lines, financed and non-financed
 * projects, books, articles, chapters, software, patents, teaching, academic bodies, awards,
 * programs and artistic production. Obtener_Cedula opens the connection and finds the person by
 * the part of the e-mail address before the @. It passes the employee number it reads back into
 * every helper, runs the resulting queries on the same connection and transaction, and flattens
 * each result into delimiter-separated strings on a single Cedula. Last, autorizar reads an
 * exclusion text that can set FO or replace the name. IniciarConexion is called only by
 * Obtener_Cedula, so autorizar runs inside that open session.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccesoABD;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Derives from ControladorConexion, which supplies ConexionActiva, TransaccionActiva,
    /// IniciarConexion and TerminarConexion for every query here. The query builders only return
    /// text. Nothing reaches the database until Obtener_Cedula or autorizar hands a string to
    /// ObtenerDatosSQL.ObtenerDatosDS.
    /// </summary>
    public class CedulaBD : ControladorConexion
    {
        /// <summary>
        /// The parameterless form leaves connection setup to the base class. Obtener_Cedula calls
        /// IniciarConexion itself before it runs anything, so this form is enough for that method.
        /// </summary>
        public CedulaBD() :
            base()
        { }
        /// <summary>
        /// Constructor con conexión
        /// </summary>
        /// <param name="cnSQL">Conexión abierta</param>
        public CedulaBD(SqlConnection cnSQL) :
            base(cnSQL)
        { }
        /// <summary>
        /// Constructor con conexión y transacción abierta
        /// </summary>
        /// <param name="cnSQL">Conexión abierta</param>
        /// <param name="trSQL">Transacción abierta</param>
        public CedulaBD(SqlConnection cnSQL, SqlTransaction trSQL) :
            base(cnSQL, trSQL)
        { }


        /// <summary>
        /// Returns only the text of the research-lines query. The number is spliced in without
        /// quotes, so it is compared as a bare numeric literal and must be a plain employee number.
        /// TOP (1) with ORDER BY id_periodo_ce DESC keeps the row with the highest period id, so
        /// Obtener_Cedula sees at most one row from this query.
        /// </summary>
        public string areas_de_interes(string num)
        {
            string sql = @"
                             SELECT top (1) 
                             LINEAS_INVESTIGACION
                             FROM tutoria.ENC_HORARIO_TUTOR_TUTORIA
                             where NUM_EMPLEADO = " + num+" order by id_periodo_ce DESC ";
            return sql;
        }

        /// <summary>
        /// Builds the financed-projects query: hour-distribution rows joined to their project, kept
        /// when the financing type differs from 'Sin Financiamiento'. DISTINCT runs over the name
        /// and both dates (the dates appear twice in the select list). It collapses the many hour
        /// rows of one project, but two projects with the same name stay separate rows, and
        /// Obtener_Cedula drops those by name.
        /// </summary>
        public string Proyecto_financiado(string num)
        {
            string sql = @"
                              SELECT DISTINCT PRY.FECHA_INICIO, PRY.FECHA_FIN,

                              PRY.NOMBRE_PROYECTO_PINV, PRY.FECHA_INICIO, PRY.FECHA_FIN
  
                              FROM pinv.DIST_HORAS_INVESTIGACION_PINV DIST_H
                              JOIN pinv.PROYECTOS_PINV PRY ON DIST_H.ID_PROYECTO_PINV = PRY.ID_PROYECTO_PINV
                              WHERE DIST_H.NUM_EMPLEADO = " + num + " AND PRY.TIPO_FINANCIAMIENTO <> 'Sin Financiamiento'";
            return sql;
        }

        /// <summary>
        /// Same join as Proyecto_financiado with the opposite filter, equality on 'Sin
        /// Financiamiento'. A project whose TIPO_FINANCIAMIENTO is NULL fails both the = and the
        /// &lt;&gt; comparison in SQL, so it appears in neither project list.
        /// </summary>
        public string Proyecto_no_financiado(string num)
        {
            string sql = @"
                              SELECT distinct

                              PRY.NOMBRE_PROYECTO_PINV, PRY.FECHA_INICIO, PRY.FECHA_FIN
  
                              FROM pinv.DIST_HORAS_INVESTIGACION_PINV DIST_H
                              JOIN pinv.PROYECTOS_PINV PRY ON DIST_H.ID_PROYECTO_PINV = PRY.ID_PROYECTO_PINV
                              WHERE DIST_H.NUM_EMPLEADO = " + num + " AND PRY.TIPO_FINANCIAMIENTO = 'Sin Financiamiento'";
            return sql;
        }

        /// <summary>
        /// Publication query shared by the product sections: each detail row for the employee is
        /// linked to its product and product type. The LEFT JOIN on journals keeps products without
        /// a journal, with REVISTA as NULL. Only rows with DESVALIDADO = 0 and type 'Libro' are
        /// kept. The aliases TITULO, FECHA and URL are the column names Obtener_Cedula reads back,
        /// so renaming them breaks the reader.
        /// </summary>
        public string libro(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA
                                --WHERE PROD.DESVALIDADO = 0 order by TIPO_PRODUCTO desc
                                --WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = '' order by TIPO_PRODUCTO asc
                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Libro' ";
            return sql;
        }

        /// <summary>
        /// Same query as libro except for the type literal 'Artículo'. The literal, accent
        /// included, must equal TIPO_PRODUCTO under the column's collation, or the section comes
        /// back empty and shows "no tiene".
        /// </summary>
        public string articulo(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA

                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Artículo'";
            return sql;
        }

        /// <summary>
        /// Type 'capítulo de libro'. Unlike the other product queries, this result is ordered by
        /// FECHA ascending, so the chapter entries Obtener_Cedula builds follow that order.
        /// </summary>
        public string capitulos(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA

                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'capítulo de libro' order by FECHA asc";
            return sql;
        }

        /// <summary>
        /// 'Software' product type. The columns match libro, so the same TITULO, FECHA and URL
        /// reading code applies to this result.
        /// </summary>
        public string software(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA

                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Software'";
            return sql;
        }

        /// <summary>
        /// 'Patente' product type, with the same five columns and filters as libro.
        /// </summary>
        public string patente(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA

                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Patente'";
            return sql;
        }

        /// <summary>
        /// Builds the teaching query. The inner subquery reduces active groups to distinct teacher
        /// and subject pairs and skips teacher 0, so a subject taught in several groups counts once
        /// before subjects are joined. The LEFT JOINs keep subjects with no study level, and ISNULL
        /// reports those as 'No definido'. A subject linked to two study levels still yields two
        /// rows, one per level.
        /// </summary>
        public string docencia(string num)
        {
            string sql = @"
                            SELECT distinct M.DESC_LARGO,
                              E.NUM_EMPLEADO 
                            , M.MATERIA_DEPTO + CONVERT(VARCHAR,M.MATERIA_CONSECUTIVO) + REPLICATE('0', 1 -LEN(LTRIM(CONVERT(VARCHAR,M.MATERIA_PLAN)))) + LTRIM(CONVERT(VARCHAR,M.MATERIA_PLAN)) AS CVE_MATERIA
                            , M.DESC_LARGO
                            , ISNULL(NE.DESC_NIVEL_ESTUDIO,'No definido') AS DESC_NIVEL_ESTUDIO
                            FROM rhum.V_RHUM_NOMBRE_EMPLEADO E 
                            JOIN (
                                  SELECT DISTINCT
                                    GD.DOCENTE
                                  , G.ID_MATERIA
                                  FROM cesc.GRUPO_DOCENTE_CE GD
                                  JOIN cesc.GRUPOS_CE G ON GD.ID_GRUPO = G.ID_GRUPO
                                  WHERE
                                    GD.DOCENTE<>0
                                    AND G.ESTATUS_GRUPO = 'Activo'
                                  ) AS GM ON E.NUM_EMPLEADO = GM.DOCENTE
                            JOIN cesc.MATERIAS_CE M ON GM.ID_MATERIA = M.ID_MATERIA
                            LEFT JOIN cesc.MATERIAS_NIVEL_ESTUDIO_CE MNE ON MNE.ID_MATERIA = M.ID_MATERIA
                            LEFT JOIN sii.NIVELES_ESTUDIO NE ON MNE.NIVEL_ESTUDIO = NE.COD_NIVEL_ESTUDIO
                            WHERE E.NUM_EMPLEADO = " + num??"";
            return sql;
        }

        /// <summary>
        /// Joins the employee's academic-body memberships to the LGAC lines linked to each body,
        /// giving one row per body and line. Ordering by body description keeps the rows of one
        /// body next to each other in Obtener_Cedula's three parallel strings.
        /// </summary>
        public string cuerpo_academico(string num)
        {
            string sql = @"
                             SELECT  ca.DESC_CUERPO_ACADEMICO, NOMBRE_LINEA_GEN_AP_CON, DESC_LINEA_GEN_AP_CON
                             FROM pinv.DOCENTES_CUERPOS_ACAD_PINV dcap
                             Join pinv.LGAC_CUERPOS_ACAD_PINV lgac on lgac.ID_CUERPO_ACADEMICO = dcap.ID_CUERPO_ACADEMICO
                             join pinv.LINEAS_GEN_AP_CON_PINV lg on lgac.ID_LINEA_GEN_AP_CON = lg.ID_LINEA_GEN_AP_CON
                             join pinv.CUERPOS_ACADEMICOS_PINV ca on ca.ID_CUERPO_ACADEMICO = dcap.ID_CUERPO_ACADEMICO
                             where NUM_EMPLEADO = " + num+" order by DESC_CUERPO_ACADEMICO";
            return sql;
        }

        /// <summary>
        /// Same product query with type 'Premio' but without the URL column. Obtener_Cedula reads
        /// only TITULO from it; reading URL from this table would throw, because DataRow's indexer
        /// rejects unknown column names.
        /// </summary>
        public string premio(string num)
        {
            string sql = @"
                              SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA
    
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA

                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Premio'";
            return sql;
        }

        /// <summary>
        /// Links the employee to NAB request details, the program of each request and the LGAC
        /// lines recorded in that request. The LGAC join matches on both request id and employee
        /// number, so lines recorded for other teachers in the same request are left out. The
        /// result has one row per program and line, with no ORDER BY.
        /// </summary>
        public string nucleo_academico(string num)
        {
            string sql = @"
                                SELECT P.DESC_PROGRAMA
                                , LGAC.NOMBRE_LINEA_GEN_AP_CON
                                , LGAC.DESC_LINEA_GEN_AP_CON
                                FROM rhum.V_RHUM_NOMBRE_EMPLEADO e
                                JOIN pinv.DET_SOLICITUDES_NAB_DOCENTES_PINV DNAB ON E.NUM_EMPLEADO = DNAB.NUM_EMPLEADO
                                JOIN pinv.SOLICITUDES_NAB_PINV NAB ON DNAB.ID_SOLICITUD_NAB = NAB.ID_SOLICITUD_NAB
                                JOIN cesc.PROGRAMAS_CE P ON NAB.ID_PROGRAMA = P.ID_PROGRAMA
                                JOIN pinv.DET_SOLICITUDES_NAB_LGAC_AUX_PINV ELGAC ON NAB.ID_SOLICITUD_NAB = ELGAC.ID_SOLICITUD_NAB AND E.NUM_EMPLEADO = ELGAC.NUM_EMPLEADO
                                JOIN pinv.LINEAS_GEN_AP_CON_PINV LGAC ON ELGAC.ID_LINEA_GEN_AP_CON = LGAC.ID_LINEA_GEN_AP_CON
                                where e.NUM_EMPLEADO = " + num + " ";

            return sql;
        }

        /// <summary>
        /// 'Creación Artística' product type, with the same five columns as libro.
        /// </summary>
        public string produccion_artistica(string num)
        {
            string sql = @"
                                SELECT
                                TIPO.TIPO_PRODUCTO,
                                PROD.DC_TITLE TITULO,
                                REV.NOMBRE REVISTA,
                                PROD.DATE_ISSUED FECHA,
                                PROD.URI URL
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA
                                WHERE DET.NUM_EMPLEADO = " + num + " AND PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Creación Artística'";
            return sql;
        }

        /// <summary>
        /// Looks up the exclusion record for an employee number and returns its EXCLUSION text, or
        /// "" when no row matches. It does not call IniciarConexion. Obtener_Cedula calls it while
        /// its own connection is still open.
        /// </summary>
        public string autorizar(string num)
        {

            string autorizar = "";
            DataSet ds = new DataSet();

            ObtenerDatosSQL ob = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            // Unlike the other builders, the id is quoted, a null num is treated as empty, and
            // single quotes are doubled. Example: num "12'3" becomes ID = '12''3', which SQL reads
            // as 12'3.
            string sql = @" SELECT * FROM cesc.EXCEP_PUBLIC_PRIVORIX_CE where ID = '" + (num ?? "").Replace("'", "''") + "';";

            ds = ob.ObtenerDatosDS(sql);
            int filas = ds.Tables[0].Rows.Count;

            if (filas > 0)
            {
                // When several rows match, each iteration overwrites autorizar, so the last row
                // wins. With no ORDER BY, the server decides which row is last.
                for (int i = 0; i < filas; i++)
                {
                    autorizar = ds.Tables[0].Rows[i]["EXCLUSION"].ToString();
                }
            }
            return autorizar;
        }

        /// <summary>
        /// Returns a list holding at most one Cedula for the person whose mail is ID plus the
        /// domain literal. The list is empty when nobody matches or a SqlException occurs. Every
        /// multi-valued field ends with its delimiter after each entry. An empty section writes "no
        /// tiene" plus the delimiter, so a consumer splitting on the delimiter always finds at
        /// least one entry.
        /// </summary>
        public List<Cedula> Obtener_Cedula(string ID)
        {
            Cedula c;
            List<Cedula> cs = new List<Cedula>();
            String numero;
            // The inner join to the teacher record means a person who is not a teacher returns no
            // rows. The LEFT JOINs add optional data: department, extension, school of origin with
            // its country and state, study level, SNI level and PROMEP history. ISNULL turns a
            // missing SNI level into "". The CASE yields its first literal only when GETDATE()
            // lies between the history row's dates; with no such row both dates are NULL and the
            // result is 'No'. Several extensions or history rows give several result rows. ID is
            // only the part before the @, since the domain is in the literal.
            String sql = @"SELECT
                                      E.NUM_EMPLEADO,
                                      E.NOMBRE,
                                      E.APELLIDO_PATERNO,
                                      E.APELLIDO_MATERNO,
                                      E.CORREO,
                                      D.ORCID,
                                      EXT.EXTENSION, NIV.DESC_NIVEL_ESTUDIO as grado,
                                     -- T_P.DESC_TITULO, 
                                      --E.PREFIJO_TITULO,
                                      ESC_PROC.NOMBRE_ESCUELA ESCUELA_PROCEDENCIA,
                                      PAIS.DESC_LOCALIDAD PAIS_ESC,
                                      ESTADO.DESC_LOCALIDAD ESTADO_ESC,
                                      DEP.INSTITUTO,
                                      DEP.DESC_DEPARTAMENTO,
                                      ISNULL(N.CVE_NIV_PROF, '') NIVEL_SNI,
                                      CASE WHEN GETDATE() BETWEEN HPROMEP.FECHA_INICIO AND HPROMEP.FECHA_FIN THEN 'SĂ­' ELSE 'No' END AS Perfil_Prodep
  
                                    FROM rhum.V_RHUM_NOMBRE_EMPLEADO E
                                    JOIN cesc.DOCENTES_CE D ON E.NUM_EMPLEADO = D.DOCENTE

                                    LEFT JOIN cesc.DEPARTAMENTOS_CE DEP ON D.ID_DEPARTAMENTO = DEP.ID_DEPARTAMENTO
                                    LEFT JOIN SIANA.EMPLEADOS_EXTENSIONES_SIANA EMP_EXT ON E.NUM_EMPLEADO = EMP_EXT.NUM_EMPLEADO
                                    LEFT JOIN SIANA.EXTENSIONES_SIANA EXT ON EMP_EXT.ID_EXTENSION = EXT.ID_EXTENSION

                                    --LEFT JOIN sii.TITULOS_PERSONALES T_P ON E.ID_TITULO = T_P.ID_TITULO
                                    LEFT JOIN sii.ESCUELAS_PROCEDENCIA_SII ESC_PROC ON E.ID_ESCUELA_PROCEDENCIA = ESC_PROC.ID_ESCUELA

                                    LEFT JOIN sii.LOCALIDADES PAIS ON ESC_PROC.ID_PAIS = PAIS.ID_LOCALIDAD
                                    LEFT JOIN SII.LOCALIDADES ESTADO ON ESC_PROC.ID_ESTADO = ESTADO.ID_LOCALIDAD
										LEFT JOIN sii.NIVELES_ESTUDIO NIV ON NIV.COD_NIVEL_ESTUDIO = D.NIVEL_ESTUDIO
                                    LEFT JOIN poa.DET_HIST_PROF_POA HSNI ON E.NUM_EMPLEADO = HSNI.NUM_EMPLEADO AND HSNI.SNI = 1 AND HSNI.INDICADOR = 1
                                    LEFT JOIN poa.NIV_PROF_POA N ON HSNI.ID_NIVEL = N.ID_NIVEL_PROF
                                    LEFT JOIN poa.DET_HIST_PROF_POA HPROMEP ON E.NUM_EMPLEADO = HPROMEP.NUM_EMPLEADO AND HPROMEP.PERFIL_PROMEP = 1 AND HPROMEP.INDICADOR = 1

                                    
 										WHERE E.CORREO = '" + (ID ?? "").Replace("'", "''") + "@universidad.example'";

            // Each of these DataSets is replaced by an ObtenerDatosDS result; creating them here
            // just gives every variable a value before the try.
            DataSet ds = new DataSet();
            DataSet ds2 = new DataSet();
            DataSet ds3 = new DataSet();
            DataSet ds4 = new DataSet();
            DataSet ds5 = new DataSet();
            DataSet ds6 = new DataSet();
            DataSet ds7 = new DataSet();
            DataSet ds8 = new DataSet();
            DataSet ds9 = new DataSet();
            DataSet ds10 = new DataSet();
            DataSet ds11 = new DataSet();
            DataSet ds12 = new DataSet();
            DataSet ds13 = new DataSet();
            DataSet ds14 = new DataSet();

            try
            {
                IniciarConexion();
                // All fourteen ObtenerDatosSQL instances get the same active connection and
                // transaction, and the queries run one after another on it.
                ObtenerDatosSQL ob = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob3 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob4 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob5 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob6 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob7 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob8 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                ObtenerDatosSQL ob9 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob10 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob11 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob12 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob13 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL ob14 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                // A single Cedula is created before the row loop and reused. This is why the
                // returned list holds at most one entry.
                c = new Cedula();
                // The section query strings are filled inside the row loop and run only after it.
                // The early return below guarantees the loop ran at least once, so they are never
                // run empty.
                string INVESTIGADORES = "";
                string PROYECTO_FINANCIADO = "";
                string PROYECTO_NO_FINANCIADO = "";
                string LIBROS = "";
                string ARTICULO = "";
                string CAPITULOS = "";
                string SOFTWARE = "";
                string PATENTE = "";
                string DOCENCIA = "";
                string CUERPO_ACADEMICO = "";
                string PREMIO = "";
                string NUCLEO_ACADEMICO = "";
                string PRODUCCION_ARTISTICA = "";

                ds = ob.ObtenerDatosDS(sql);
                // An empty main result returns the empty list at once. The finally block still
                // runs TerminarConexion.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return cs;
                }
                
 
                // When the LEFT JOINs give several rows for the person, each pass overwrites the
                // same fields and rebuilds the section queries. The last row's values and employee
                // number are the ones kept.
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    c.NUMERO = item["NUM_EMPLEADO"].ToString();
                    c.NOMBRE = item["NOMBRE"].ToString();
                    c.APELLIDO_PATERNO = item["APELLIDO_PATERNO"].ToString();
                    c.APELLIDO_MATERNO = item["APELLIDO_MATERNO"].ToString();
                    c.INSTITUTO = item["INSTITUTO"].ToString();
                    c.DEPARTAMENTO = item["DESC_DEPARTAMENTO"].ToString();
                    c.CA = "";
                    c.ORCID = item["ORCID"].ToString();
                    c.SNI = item["NIVEL_SNI"].ToString();
                    c.PERFIL_PRODEP = item["Perfil_Prodep"].ToString();
                    c.ULTIMO_GRADO = item["grado"].ToString();
                    c.EXTENSION = item["EXTENSION"].ToString();
                    c.CORREO_ELECTRONICO = item["CORREO"].ToString();
                    c.ESCUELA_PROCEDENCIA = item["ESCUELA_PROCEDENCIA"].ToString();

                    // The employee number read back from the main query, not ID, keys every
                    // section query.
                    numero = c.NUMERO;

                    INVESTIGADORES = areas_de_interes(numero);
                    PROYECTO_FINANCIADO = Proyecto_financiado(numero);
                    PROYECTO_NO_FINANCIADO= Proyecto_no_financiado(numero);
                    LIBROS = libro(numero);
                    ARTICULO = articulo(numero);
                    CAPITULOS = capitulos(numero);
                    SOFTWARE = software(numero);
                    PATENTE = patente(numero);
                    DOCENCIA= docencia(numero);
                    CUERPO_ACADEMICO = cuerpo_academico(numero);
                    PREMIO=premio(numero);
                    NUCLEO_ACADEMICO = nucleo_academico(numero);
                    PRODUCCION_ARTISTICA = produccion_artistica(numero);
                                        
                }
                // None of the thirteen queries depends on another's result, but all must come
                // after the loop because they need numero.
                ds2 = ob2.ObtenerDatosDS(INVESTIGADORES);
                ds3 = ob3.ObtenerDatosDS(PROYECTO_FINANCIADO);
                ds4 = ob4.ObtenerDatosDS(PROYECTO_NO_FINANCIADO);
                ds5 = ob5.ObtenerDatosDS(LIBROS);
                ds6 = ob6.ObtenerDatosDS(ARTICULO);
                ds7 = ob7.ObtenerDatosDS(CAPITULOS);
                ds8 = ob8.ObtenerDatosDS(SOFTWARE);
                ds9 = ob9.ObtenerDatosDS(PATENTE);
                ds10 = ob10.ObtenerDatosDS(DOCENCIA);
                ds11 = ob11.ObtenerDatosDS(CUERPO_ACADEMICO);
                ds12 = ob12.ObtenerDatosDS(PREMIO);
                ds13 = ob13.ObtenerDatosDS(NUCLEO_ACADEMICO);
                ds14 = ob14.ObtenerDatosDS(PRODUCCION_ARTISTICA);

                int INVESTIGADORES2;
                int PROYECTO_FINANCIADO2;
                int PROYECTO_NO_FINANCIADO2;
                int LIBROS2;
                int ARTICULO2;
                int CAPITULOS2;
                int SOFTWARE2;
                int PATENTE2;
                int DOCENCIA2;
                int CUERPO_ACADEMICO2;
                int PREMIO2;
                int NUCLEO_ACADEMICO2;
                int PRODUCCION_ARTISTICA2;

                // These counts drive the loop limits, and the *3 counts read again below drive the
                // guards. Both come from the same table, so they are always equal.
                INVESTIGADORES2 = ds2.Tables[0].Rows.Count;
                PROYECTO_FINANCIADO2 = ds3.Tables[0].Rows.Count;
                PROYECTO_NO_FINANCIADO2 = ds4.Tables[0].Rows.Count;
                LIBROS2 = ds5.Tables[0].Rows.Count;
                ARTICULO2 = ds6.Tables[0].Rows.Count;
                CAPITULOS2 = ds7.Tables[0].Rows.Count;
                SOFTWARE2 = ds8.Tables[0].Rows.Count;
                PATENTE2 = ds9.Tables[0].Rows.Count;
                DOCENCIA2 = ds10.Tables[0].Rows.Count;
                CUERPO_ACADEMICO2 = ds11.Tables[0].Rows.Count;
                PREMIO2 = ds12.Tables[0].Rows.Count;
                NUCLEO_ACADEMICO2 = ds13.Tables[0].Rows.Count;
                PRODUCCION_ARTISTICA2 = ds14.Tables[0].Rows.Count;

                // Each research-lines row is appended followed by ','. Since areas_de_interes uses
                // TOP (1), the result is one value such as "text," or "no tiene,". This is the
                // only section separated by a comma instead of '&'.
                if (INVESTIGADORES2 > 0)
                {
                    for (int i = 0; i < INVESTIGADORES2; i++)
                    {
                        c.LINEAS += ds2.Tables[0].Rows[i]["LINEAS_INVESTIGACION"].ToString();
                        c.LINEAS += ",";
                    }
                }
                else
                {
                    c.LINEAS += "no tiene,";
                }

                int PROYECTO_FINANCIADO3;
                PROYECTO_FINANCIADO3 = ds3.Tables[0].Rows.Count;
                string p2 = "";
                // p2 holds every name kept so far, joined without separators, and a row is skipped
                // when its name already occurs in p2 as a substring. Name, start date and end date
                // are appended together, so the k-th '&' entry of each of the three fields
                // describes the same project. Example: rows "Agua", "Suelo", "Agua" give
                // "Agua&Suelo&". A later "Agua" after "Agua potable" is skipped too.
                if (PROYECTO_FINANCIADO3 > 0)
                {
                    for (int i = 0; i < PROYECTO_FINANCIADO2; i++)
                    {
                        if (p2.Contains(ds3.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString()))
                        {

                        }
                        else {
                            p2 += ds3.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString();
                            c.PROYECTOS_FINANCIADOS += ds3.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString();
                            c.PROYECTOS_FINANCIADOS += "&";
                            c.FECHA_INICIO_PROYECTOS_FINANCIADOS += ds3.Tables[0].Rows[i]["FECHA_INICIO"].ToString();
                            c.FECHA_INICIO_PROYECTOS_FINANCIADOS += "&";
                            c.FECHA_FIN_PROYECTOS_FINANCIADOS += ds3.Tables[0].Rows[i]["FECHA_FIN"].ToString();
                            c.FECHA_FIN_PROYECTOS_FINANCIADOS += "&";
                        }
                    }
                }
                else
                {
                    c.PROYECTOS_FINANCIADOS += "no tiene&";
                    c.FECHA_INICIO_PROYECTOS_FINANCIADOS += "no tiene&";
                    c.FECHA_FIN_PROYECTOS_FINANCIADOS += "no tiene&";
                }

                int PROYECTO_NO_FINANCIAD4;
                PROYECTO_NO_FINANCIAD4 = ds4.Tables[0].Rows.Count;
                string p = "";
                string t = "";
                // A row is skipped if p already contains its full name or t, the name without its
                // last three characters. Example: after "Proyecto X 01" is kept, "Proyecto X 02"
                // shortens to "Proyecto X", which p contains. That row is dropped, and only the
                // first variant's dates are listed.
                if (PROYECTO_NO_FINANCIAD4 > 0)
                {
                    for (int i = 0; i < PROYECTO_NO_FINANCIADO2; i++)
                    {
                        t = ds4.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString();
                        t = t.Substring(0, t.Length - 3);
                        if (p.Contains(ds4.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString()) || p.Contains(t))
                        {

                        }
                        else
                        {
                            p += ds4.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString();
                            c.PROYECTOS_NO_FINANCIADOS += ds4.Tables[0].Rows[i]["NOMBRE_PROYECTO_PINV"].ToString();
                            c.PROYECTOS_NO_FINANCIADOS += "&";
                            c.FECHA_INICIO_PROYECTOS_NO_FINANCIADOS += ds4.Tables[0].Rows[i]["FECHA_INICIO"].ToString();
                            c.FECHA_INICIO_PROYECTOS_NO_FINANCIADOS += "&";
                            c.FECHA_FIN_PROYECTOS_NO_FINANCIADOS += ds4.Tables[0].Rows[i]["FECHA_FIN"].ToString();
                            c.FECHA_FIN_PROYECTOS_NO_FINANCIADOS += "&";
                        }
                        
                    }
                }
                else
                {
                    c.PROYECTOS_NO_FINANCIADOS += "no tiene&";
                    c.FECHA_INICIO_PROYECTOS_NO_FINANCIADOS += "no tiene&";
                    c.FECHA_FIN_PROYECTOS_NO_FINANCIADOS += "no tiene&";
                }

                int LIBROS3;
                LIBROS3 = ds5.Tables[0].Rows.Count;
                // Title, date and URL are appended in step with '&' after each, so entries line up
                // by position. A NULL column becomes "" through DBNull's ToString, which keeps the
                // positions aligned. Example: two books give "A&B&" and two date and two URL
                // entries.
                if (LIBROS3 > 0)
                {
                    for (int i = 0; i < LIBROS2; i++)
                    {
                        c.LIBRO += ds5.Tables[0].Rows[i]["TITULO"].ToString();
                        c.LIBRO += "&";
                        c.LIBRO_FECHA += ds5.Tables[0].Rows[i]["FECHA"].ToString();
                        c.LIBRO_FECHA += "&";
                        c.URL_LIBRO += ds5.Tables[0].Rows[i]["URL"].ToString();
                        c.URL_LIBRO += "&";

                    }
                }
                else
                {
                    c.LIBRO += "no tiene&";
                    c.LIBRO_FECHA += "no tiene&";
                    c.URL_LIBRO += "no tiene&";

                }

                int ARTICULO3;
                ARTICULO3 = ds6.Tables[0].Rows.Count;

                // Same three-field layout as books. Rows come in server order, since articulo has
                // no ORDER BY.
                if (ARTICULO3 > 0)
                {
                    for (int i = 0; i < ARTICULO2; i++)
                    {
                        c.ARTICULOS += ds6.Tables[0].Rows[i]["TITULO"].ToString();
                        c.ARTICULOS += "&";
                        c.FECHA_ARTICULOS += ds6.Tables[0].Rows[i]["FECHA"].ToString();
                        c.FECHA_ARTICULOS += "&";
                        c.URL_ARTICULO += ds6.Tables[0].Rows[i]["URL"].ToString();
                        c.URL_ARTICULO += "&";

                    }
                }
                else
                {
                    c.ARTICULOS += "no tiene&";
                    c.FECHA_ARTICULOS += "no tiene&";
                    c.URL_ARTICULO += "no tiene&";
                }

                int CAPITULOS3;
                CAPITULOS3 = ds7.Tables[0].Rows.Count;
                // Same layout; the entries keep the ascending FECHA order set in capitulos.
                if (CAPITULOS3 > 0)
                {
                    for (int i = 0; i < CAPITULOS2; i++)
                    {
                        c.CAPITULO_DE_LIBRO += ds7.Tables[0].Rows[i]["TITULO"].ToString();
                        c.CAPITULO_DE_LIBRO += "&";
                        c.FECHA_CAPITULO_DE_LIBRO += ds7.Tables[0].Rows[i]["FECHA"].ToString();
                        c.FECHA_CAPITULO_DE_LIBRO += "&";
                        c.URL_CAPITULO += ds7.Tables[0].Rows[i]["URL"].ToString();
                        c.URL_CAPITULO += "&";
                    }
                }
                else
                {
                    c.CAPITULO_DE_LIBRO += "no tiene&";
                    c.FECHA_CAPITULO_DE_LIBRO += "no tiene&";
                    c.URL_CAPITULO += "no tiene&";
                }

                int SOFTWARE3;
                SOFTWARE3 = ds8.Tables[0].Rows.Count;
                // Same title, date and URL layout for software entries.
                if (SOFTWARE3 > 0)
                {
                    for (int i = 0; i < SOFTWARE2; i++)
                    {
                        c.SOFTWARE += ds8.Tables[0].Rows[i]["TITULO"].ToString();
                        c.SOFTWARE += "&";
                        c.FECHA_SOFTWARE += ds8.Tables[0].Rows[i]["FECHA"].ToString();
                        c.FECHA_SOFTWARE += "&";
                        c.URL_SOFTWARE += ds8.Tables[0].Rows[i]["URL"].ToString();
                        c.URL_SOFTWARE += "&";
                    }
                }
                else
                {
                    c.SOFTWARE += "no tiene&";
                    c.FECHA_SOFTWARE += "no tiene&";
                    c.URL_SOFTWARE += "no tiene&";
                }

                int PATENTE3;
                PATENTE3 = ds9.Tables[0].Rows.Count;
                // Same title, date and URL layout for patents.
                if (PATENTE3> 0)
                {
                    for (int i = 0; i < PATENTE2; i++)
                    {
                        c.PATENTE += ds9.Tables[0].Rows[i]["TITULO"].ToString();
                        c.PATENTE += "&";
                        c.FECHA_PATENTE += ds9.Tables[0].Rows[i]["FECHA"].ToString();
                        c.FECHA_PATENTE += "&";
                        c.URL_PATENTE += ds9.Tables[0].Rows[i]["URL"].ToString();
                        c.URL_PATENTE += "&";
                    }
                }
                else
                {
                    c.PATENTE += "no tiene&";
                    c.FECHA_PATENTE += "no tiene&";
                    c.URL_PATENTE += "no tiene&";
                }

                int DOCENCIA3;
                DOCENCIA3 = ds10.Tables[0].Rows.Count;
                // Subject name and study level are appended as a pair for each row. A subject with
                // two levels appears twice in DOCENCIA, once beside each level in DOCENCIA_NIVEL.
                if (DOCENCIA3 > 0)
                {
                    for(int i = 0; i < DOCENCIA2; i++)
                    {
                        c.DOCENCIA += ds10.Tables[0].Rows[i]["DESC_LARGO"].ToString();
                        c.DOCENCIA += "&";
                        c.DOCENCIA_NIVEL += ds10.Tables[0].Rows[i]["DESC_NIVEL_ESTUDIO"].ToString();
                        c.DOCENCIA_NIVEL += "&";
                    }
                }
                else
                {
                    c.DOCENCIA += "no tiene&";
                    c.DOCENCIA_NIVEL += "no tiene&";
                }

                int CUERPO_ACADEMICO3;
                CUERPO_ACADEMICO3 = ds11.Tables[0].Rows.Count;
                // Three aligned fields per row: body, LGAC name and LGAC description. A body
                // repeats once for each of its lines, so two lines of body B give "B&B&" in
                // CUERPO_ACADEMICO.
                if(CUERPO_ACADEMICO3 > 0)
                {
                    for(int i = 0; i < CUERPO_ACADEMICO2; i++)
                    {
                        c.CUERPO_ACADEMICO += ds11.Tables[0].Rows[i]["DESC_CUERPO_ACADEMICO"].ToString();
                        c.CUERPO_ACADEMICO += "&";
                        c.NOMBRE_CUERPO_ACADEMICO += ds11.Tables[0].Rows[i]["NOMBRE_LINEA_GEN_AP_CON"].ToString();
                        c.NOMBRE_CUERPO_ACADEMICO += "&";
                        c.DESC_CUERPO_ACADEMICO += ds11.Tables[0].Rows[i]["DESC_LINEA_GEN_AP_CON"].ToString();
                        c.DESC_CUERPO_ACADEMICO += "&";
                    }
                }
                else
                {
                    c.CUERPO_ACADEMICO += "no tiene&";
                    c.NOMBRE_CUERPO_ACADEMICO += "no tiene&";
                    c.DESC_CUERPO_ACADEMICO += "no tiene&";
                }

                int PREMIO3;
                PREMIO3 = ds12.Tables[0].Rows.Count;
                // Only titles are collected, because premio selects no URL, and an award's date
                // column is not read.
                if(PREMIO3> 0)
                {
                    for(int i = 0; i < PREMIO2; i++)
                    {
                        c.PREMIOS += ds12.Tables[0].Rows[i]["TITULO"].ToString();
                        c.PREMIOS += "&";
                    }
                }
                else
                {
                    c.PREMIOS += "no tiene&";
                }

                int NUCLEO_ACADEMICO3;
                NUCLEO_ACADEMICO3 = ds13.Tables[0].Rows.Count;
                // Program, line name and line description are appended in step for each row, so
                // the three fields align by position.
                if(NUCLEO_ACADEMICO3 > 0)
                {
                    for(int i = 0; i<NUCLEO_ACADEMICO2; i++)
                    {
                        c.NUCLEO_ACADEMICO += ds13.Tables[0].Rows[i]["DESC_PROGRAMA"].ToString();
                        c.NUCLEO_ACADEMICO += "&";
                        c.LINEA_DE_GENERACION += ds13.Tables[0].Rows[i]["NOMBRE_LINEA_GEN_AP_CON"].ToString();
                        c.LINEA_DE_GENERACION += "&";
                        c.DESC_LINEA_DE_GENERACION += ds13.Tables[0].Rows[i]["DESC_LINEA_GEN_AP_CON"].ToString();
                        c.DESC_LINEA_DE_GENERACION += "&";
                    }

                }
                else
                {
                    c.NUCLEO_ACADEMICO+= "no tiene&";
                    c.LINEA_DE_GENERACION += "no tiene&";
                    c.DESC_LINEA_DE_GENERACION += "no tiene&";
                }

                int PRODUCCION_ARTISTICA3;
                PRODUCCION_ARTISTICA3 = ds14.Tables[0].Rows.Count;
                if(PRODUCCION_ARTISTICA3> 0)
                {
                    // Titles are separated by '%' while URLs and dates use '&', so a reader splits
                    // the name field on '%'. When there are no rows, all three fields get "no
                    // tiene&" instead.
                    for(int i = 0; i < PRODUCCION_ARTISTICA2;i++)
                    {
                        c.PRODUCCION_ARTISTICA_NOMBRE += ds14.Tables[0].Rows[i]["TITULO"].ToString();
                        c.PRODUCCION_ARTISTICA_NOMBRE += "%";
                        c.PRODUCCION_ARTISTICA_URL += ds14.Tables[0].Rows[i]["URL"].ToString() ;
                        c.PRODUCCION_ARTISTICA_URL += "&";
                        c.PRODUCCION_ARTISTICA_FECHA += ds14.Tables[0].Rows[i]["FECHA"].ToString();
                        c.PRODUCCION_ARTISTICA_FECHA += "&";
                    }
                }
                else
                {
                    c.PRODUCCION_ARTISTICA_NOMBRE += "no tiene&";
                    c.PRODUCCION_ARTISTICA_URL += "no tiene&";
                    c.PRODUCCION_ARTISTICA_FECHA += "no tiene&";
                }

                // The exclusion lookup runs after every section is filled, still on the open
                // connection, and uses the number read from the main query.
                string au = autorizar(c.NUMERO);

                // The two tests are independent substring checks on the same text. A value such as
                // "FOTO" contains both "FO" and "TO" and triggers both branches.
                if (au.Contains("FO"))
                {
                    c.FO = "no foto";
                }
                // When "TO" matches, only NOMBRE is replaced; the surnames and every section keep
                // their values. Both branches add c, so reaching this point always yields a
                // one-element list.
                if (au.Contains("TO"))
                {
                    c.NOMBRE = "No autorizado";
                    cs.Add(c);
                }
                else {
                    cs.Add(c);
                }
                // On the success path TerminarConexion is reached here and again in the finally
                // block.
                TerminarConexion();
            }

            catch (SqlException)
            {
                TerminarConexion();
                // A SqlException from any query discards the partly filled profile and returns an
                // empty list, the same result as an unknown person. Exceptions of other types pass
                // through finally and propagate to the caller.
                cs = new List<Cedula>();
            }
            finally
            {
                TerminarConexion();
            }

            return cs;
        }

    }
}
