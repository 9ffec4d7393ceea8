/*
 * Gathers portal statistics into a single Productos_Estadisticas by running six SQL queries in
 * turn on one connection opened through the ControladorConexion base, each through
 * ObtenerDatosSQL.ObtenerDatosDS built from the active connection and transaction. Articles, books
 * and book chapters come from the RPI product tables, each giving a count plus '&'-joined titles
 * and URLs; their counts add up to total_productos. The SNI query and the two current-year project
 * queries contribute row counts only. A SqlException discards the partial result and yields an
 * empty list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;

namespace Portal_Institucional.Class
{
    public class Productos_EstadisticasBD : ControladorConexion
    {
        public Productos_EstadisticasBD() { }
        public Productos_EstadisticasBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Productos_EstadisticasBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        public List<Productos_Estadisticas> Obtener_Productos_Estadisticas()
        {
            Productos_Estadisticas elTipo;
            List<Productos_Estadisticas> losTipos = new List<Productos_Estadisticas>();
            string consulta_sql = "";
            string consulta_sql_libros = "";
            string consulta_sql_capitulos = "";
            string consulta_sql_sni = "";
            string consulta_sql_proyectos_financiados = "";
            string consulta_sql_proyectos_no_financiados = "";

            // The three product queries differ only in the TIPO_PRODUCTO literal; DESVALIDADO = 0
            // keeps out invalidated products. DISTINCT spans all five selected columns, so several
            // DET rows of one product, which repeat the same values, collapse to one. Newest FECHA
            // comes first, which sets the order of the joined lists.
            consulta_sql = @"
                                 
                            SELECT DISTINCT
                            TIPO.TIPO_PRODUCTO,
                            PROD.DC_TITLE TITULO,
                            REV.NOMBRE REVISTA,
                            PROD.DATE_ISSUED FECHA,
                            PROD.URI URL
                            FROM RPI.DET_PRODUCTOS_RPI DET 
                            JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                            JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                            LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                            WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Artículo' ORDER BY FECHA desc";
            consulta_sql_libros = @"
                                 
                            SELECT DISTINCT
                            TIPO.TIPO_PRODUCTO,
                            PROD.DC_TITLE TITULO,
                            REV.NOMBRE REVISTA,
                            PROD.DATE_ISSUED FECHA,
                            PROD.URI URL
                            FROM RPI.DET_PRODUCTOS_RPI DET 
                            JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                            JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                            LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                            WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Libro' ORDER BY FECHA desc";
            consulta_sql_capitulos = @"
                                 
                            SELECT DISTINCT
                            TIPO.TIPO_PRODUCTO,
                            PROD.DC_TITLE TITULO,
                            REV.NOMBRE REVISTA,
                            PROD.DATE_ISSUED FECHA,
                            PROD.URI URL
                            FROM RPI.DET_PRODUCTOS_RPI DET 
                            JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                            JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                            LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                            WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'capítulo de libro' ORDER BY FECHA desc";
            // No DISTINCT here: an employee with more than one qualifying history row (SNI = 1,
            // INDICADOR = 1, a known level) is counted once per row in total_sni.
            consulta_sql_sni = @"
                                 
                            SELECT
                            E.NUM_EMPLEADO,
                            E.NOMBRE,
                            E.APELLIDO_PATERNO,
                            E.APELLIDO_MATERNO,
                            N.DESC_NIV_PROF
                            FROM rhum.V_RHUM_NOMBRE_EMPLEADO E
                            JOIN poa.DET_HIST_PROF_POA HSNI ON E.NUM_EMPLEADO = HSNI.NUM_EMPLEADO AND HSNI.SNI = 1 AND HSNI.INDICADOR = 1
                            JOIN poa.NIV_PROF_POA N ON HSNI.ID_NIVEL = N.ID_NIVEL_PROF
                            WHERE N.ID_NIVEL_PROF IS NOT NULL";
            // Counts distinct project names of the current EJERCICIO whose date range covers
            // today. The dateadd/datediff pair truncates each value to midnight, so the test is by
            // day: a project whose FECHA_FIN is today at 09:00 still matches at 18:00.
            consulta_sql_proyectos_financiados = @"
                                 
                            SELECT DISTINCT PRY.NOMBRE_PROYECTO_PINV
                            FROM  pinv.PROYECTOS_PINV PRY 
                            WHERE PRY.EJERCICIO = YEAR(GETDATE())
                            AND PRY.TIPO_FINANCIAMIENTO <> 'Sin Financiamiento'
                            AND dateadd(dd, 0, datediff(dd, 0, (GETDATE()))) BETWEEN
                                dateadd(dd, 0, datediff(dd, 0, (PRY.FECHA_INICIO)) )AND
                                dateadd(dd, 0, datediff(dd, 0, (PRY.FECHA_FIN)))
 
                            ORDER BY PRY.NOMBRE_PROYECTO_PINV";
            // Same window as the funded query with the opposite TIPO_FINANCIAMIENTO test; a NULL
            // TIPO_FINANCIAMIENTO satisfies neither = nor <>, so such projects appear in neither
            // count.
            consulta_sql_proyectos_no_financiados = @"
                                 
                            SELECT DISTINCT PRY.NOMBRE_PROYECTO_PINV
                            FROM  pinv.PROYECTOS_PINV PRY 
                            WHERE PRY.EJERCICIO = YEAR(GETDATE())
                            AND PRY.TIPO_FINANCIAMIENTO = 'Sin Financiamiento'
                            AND dateadd(dd, 0, datediff(dd, 0, (GETDATE()))) BETWEEN
                                dateadd(dd, 0, datediff(dd, 0, (PRY.FECHA_INICIO)) )AND
                                dateadd(dd, 0, datediff(dd, 0, (PRY.FECHA_FIN)))
 
                            ORDER BY PRY.NOMBRE_PROYECTO_PINV";
            DataSet Productos_articulos = new DataSet();
            DataSet Productos_libros = new DataSet();
            DataSet Productos_capitulos = new DataSet();
            DataSet Productos_SNI = new DataSet();
            DataSet Productos_Proyectos_Financiados = new DataSet();
            DataSet Productos_Proyectos_No_Financiados = new DataSet();
            try
            {
                // All six queries share this connection; each ObtenerDatosSQL below is built from
                // ConexionActiva and TransaccionActiva.
                IniciarConexion();
                elTipo = new Productos_Estadisticas();
                //ARTICULOS
                ObtenerDatosSQL sprocSP_Tipos = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                // Tables[0] is read without a check, so ObtenerDatosDS must return a DataSet
                // holding at least one table.
                Productos_articulos = sprocSP_Tipos.ObtenerDatosDS(consulta_sql);
                int numerodatos = Productos_articulos.Tables[0].Rows.Count;
                elTipo.total_articulos = numerodatos.ToString();
                // String fields start null and C# concatenation treats null as empty, so after
                // rows A and B nombre_articulo is "A&B&" with a trailing '&'; with zero rows it
                // stays null while total_articulos is "0". Titles and URLs stay aligned by
                // position.
                for (int i = 0; i < numerodatos; i++)
                {
                    elTipo.nombre_articulo += Productos_articulos.Tables[0].Rows[i]["TITULO"].ToString();
                    elTipo.nombre_articulo += "&";
                    elTipo.url_articulo += Productos_articulos.Tables[0].Rows[i]["URL"].ToString();
                    elTipo.url_articulo += "&";
                }
                //LIBROS
                ObtenerDatosSQL sprocSP_Tipos2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                Productos_libros = sprocSP_Tipos2.ObtenerDatosDS(consulta_sql_libros);
                int numerodatos2 = Productos_libros.Tables[0].Rows.Count;
                elTipo.total_libros = numerodatos2.ToString();
                // Books follow the same '&' pattern into nombre_libro and url_libro.
                for (int i = 0; i < numerodatos2; i++)
                {
                    elTipo.nombre_libro += Productos_libros.Tables[0].Rows[i]["TITULO"].ToString();
                    elTipo.nombre_libro += "&";
                    elTipo.url_libro += Productos_libros.Tables[0].Rows[i]["URL"].ToString();
                    elTipo.url_libro += "&";
                }
                //CAPITULOS
                ObtenerDatosSQL sprocSP_Tipos3 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                Productos_capitulos = sprocSP_Tipos3.ObtenerDatosDS(consulta_sql_capitulos);
                int numerodatos3 = Productos_capitulos.Tables[0].Rows.Count;
                elTipo.total_capitulos_libros = numerodatos3.ToString();
                for (int i = 0; i < numerodatos3; i++)
                {
                    elTipo.nombre_capitulo_libro += Productos_capitulos.Tables[0].Rows[i]["TITULO"].ToString();
                    elTipo.nombre_capitulo_libro += "&";
                    elTipo.url_capitulo_libro += Productos_capitulos.Tables[0].Rows[i]["URL"].ToString();
                    elTipo.url_capitulo_libro += "&";
                }
                //TOTAL PRODUCTOS
                int total_productos = numerodatos + numerodatos2 + numerodatos3;
                // Sum of the three product counts only; e.g. 10 articles, 3 books and 2 chapters
                // give "15". SNI and projects are not included.
                elTipo.total_productos = total_productos.ToString();
                //TOTAL SNI
                ObtenerDatosSQL sprocSP_Tipos4 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                Productos_SNI = sprocSP_Tipos4.ObtenerDatosDS(consulta_sql_sni);
                int numerodatos4 = Productos_SNI.Tables[0].Rows.Count;
                // Only the row count is kept; the employee columns are not read.
                elTipo.total_sni = numerodatos4.ToString();
                //TOTAL PROYECTOS FINANCIADOS
                ObtenerDatosSQL sprocSP_Tipos5 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                // Names are distinct, so two records with the same project name count once.
                Productos_Proyectos_Financiados = sprocSP_Tipos5.ObtenerDatosDS(consulta_sql_proyectos_financiados);
                int numerodatos5 = Productos_Proyectos_Financiados.Tables[0].Rows.Count;
                elTipo.total_proyectos_financiados = numerodatos5.ToString();
                //TOTAL PROYECTOS NO FINANCIADOS
                ObtenerDatosSQL sprocSP_Tipos6 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                Productos_Proyectos_No_Financiados = sprocSP_Tipos6.ObtenerDatosDS(consulta_sql_proyectos_no_financiados);
                int numerodatos6 = Productos_Proyectos_No_Financiados.Tables[0].Rows.Count;
                elTipo.total_proyectos_no_financiados = numerodatos6.ToString();
                losTipos.Add(elTipo);
                // TerminarConexion is called here on success and in the SqlException handler.
                TerminarConexion();
            }
            catch (SqlException Ex)
            {
                // Any partly filled statistics object is dropped; the caller sees an empty list,
                // not the exception.
                TerminarConexion();
                losTipos = new List<Productos_Estadisticas>();
            }
            return losTipos;
        }
    }
    }
