/*
 * Builds a single delimited text description of a store product from an inventory view. The text
 * starts with the first matching item's id, name, box cost, color, gender and image paths, then
 * lists the distinct colors, sizes and genders found under the same key. Obtener_Productos is the
 * entry point and calls get_info first, because get_talla needs the color field from its output.
 * Each list is wrapped in its own marker pair (& &, ] ], } }) so a caller can split the parts
 * apart. A key may carry a detail after a comma, which narrows some queries by SEXO or COLOR.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;
using Portal_Institucional.Class;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Summary description for Detalle_tiendaBD
    /// </summary>
    public class Detalle_tiendaBD : ControladorConexion
    {
        public Detalle_tiendaBD() : base()
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON UNA CONEXIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        public Detalle_tiendaBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON CONEXIÓN SQL Y TRANSACCIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        /// <param name="trSQL"></param>
        public Detalle_tiendaBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        /// <summary>
        /// Example: ID 'AB_12,MUJER' becomes key 'AB/12,MUJER'. With one matching row the result
        /// looks like '7,Playera,150,AZUL,MUJER,?ruta?&amp;AZUL,ROJO,&amp;]M,G,]}MUJER,}'. A null
        /// ID throws at Contains.
        /// </summary>
        public string Obtener_Productos(string ID)
        {
            string clave = ID;
            // Every '_' in the incoming ID is turned into '/' before the key reaches any query.
            if (clave.Contains("_"))
            {
                clave = clave.Replace("_", "/");
            }
            string s = get_info(clave);
            // Index 3 of this split is the COLOR field of get_info's output. When no item was
            // found the split has fewer than four parts, so an empty color is passed on; in
            // get_talla's COLOR LIKE filter that matches any non-null color.
            string[] obt_color_talla = s.Split(',');
            s += get_color(clave);
            s += get_talla(clave, obt_color_talla.Length > 3 ? obt_color_talla[3] : "");
            s += get_genero(clave);






            return s;
        }
        /// <summary>
        /// Only one row is read (top 1), and the key always matches as a prefix through LIKE, so
        /// 'AB' also matches 'AB/12'. Anything after a second comma in the key is ignored.
        /// </summary>
        public string get_info(string clave)
        {
            string SQL = "";
            SqlParameter[] ParametrosSQL;
            if (clave.Contains(","))
            {
                string[] partes = clave.Split(',');
                string detalle = partes[1];
                // The test uses Contains rather than equality. Any detail containing one of the
                // three gender words filters by SEXO; any other detail is compared with COLOR
                // exactly.
                if (detalle.Contains("MUJER") || detalle.Contains("HOMBRE") || detalle.Contains("UNISEX"))
                {
                    SQL = " SELECT top 1 ID_INVENTARIO, NOMBRE, COSTO_CAJA, COLOR, SEXO\r\n" +
                          "                                  FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING\r\n" +
                          "                                  WHERE CLAVE LIKE @CLAVE + '%' and SEXO = @DETALLE";
                }
                else
                {
                    SQL = @"
                               SELECT top 1 ID_INVENTARIO, NOMBRE, COSTO_CAJA, COLOR, SEXO
                               FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                               WHERE CLAVE LIKE @CLAVE + '%' and COLOR = @DETALLE";
                }
                ParametrosSQL = new SqlParameter[2];
                ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);
                ParametrosSQL[1] = new SqlParameter("DETALLE", partes[1]);
            }
            else
            {
                // Without a comma the whole key is the prefix and no detail filter applies.
                SQL = @"
                               SELECT top 1 ID_INVENTARIO, NOMBRE, COSTO_CAJA, COLOR, SEXO
                               FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                               WHERE CLAVE LIKE @CLAVE + '%'";
                ParametrosSQL = new SqlParameter[1];
                ParametrosSQL[0] = new SqlParameter("CLAVE", clave);
            }


            DataSet DS = new DataSet();
            string s = "";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);

                // With no row, s stays empty and the product part of the output is blank. On a
                // SqlException the text built so far is returned.
                foreach (DataRow DR in DS.Tables[0].Rows)
                {

                    s += DR["ID_INVENTARIO"].ToString();
                    s += ",";
                    s += DR["NOMBRE"].ToString();
                    s += ",";
                    s += DR["COSTO_CAJA"].ToString();
                    s += ",";
                    s += DR["COLOR"].ToString();
                    s += ",";
                    s += DR["SEXO"].ToString();
                    s += ",";
                    // get_imagen runs its own query through this same object, and its
                    // '?'-delimited path list becomes the last field.
                    s += get_imagen(DR["ID_INVENTARIO"].ToString());

                }

            }

            catch (SqlException Ex)
            {
            }
            return s;
        }
        /// <summary>
        /// Returns every image path for the item after a leading '?', each path followed by '?';
        /// two rows give '?a.jpg?b.jpg?'. No row gives '?no encontrado?'. A result with no table,
        /// or a SqlException, leaves just '?'.
        /// </summary>
        public string get_imagen(string id)
        {

            string SQL = "select RUTA_IMAGEN FROM ing.IMAGENES_INV_CAJA_ESP_ING WHERE ID_INVENTARIO = @ID_INVENTARIO";

            SqlParameter[] ParametrosSQL = new SqlParameter[1];
            // A null id is sent as an empty string instead.
            ParametrosSQL[0] = new SqlParameter("ID_INVENTARIO", id ?? "");

            DataSet DS = new DataSet();

            string s = "?";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);
                if (DS.Tables.Count > 0)
                {
                    if (DS.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow DR in DS.Tables[0].Rows)
                        {

                            s += DR["RUTA_IMAGEN"].ToString();
                            // The replacement runs on the whole accumulated text, not only on the
                            // newly added path, so earlier paths are rewritten as well.
                            if (s.Contains("8405"))
                            {
                                s = s.Replace("8405", "8415");
                            }
                            s += "?";

                        }
                    }
                    else
                    {
                        s = "?no encontrado?";
                    }
                }
            }

            catch (SqlException Ex)
            {
            }
            return s;
        }
        /// <summary>
        /// Lists distinct colors as '&amp;c1,c2,&amp;', with a trailing comma before the closing
        /// mark; no rows give '&amp;&amp;'. A gender detail limits the colors to that SEXO, while
        /// any other detail is ignored here, unlike in get_info.
        /// </summary>
        public string get_color(string clave)
        {
            string SQL = "";
            SqlParameter[] ParametrosSQL;
            if (clave.Contains(","))
            {
                string[] partes = clave.Split(',');
                string detalle = partes[1];
                if (detalle.Contains("MUJER") || detalle.Contains("HOMBRE") || detalle.Contains("UNISEX"))
                {

                    SQL = "SELECT DISTINCT COLOR\r\n" +
                          "                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING\r\n" +
                          "                                WHERE CLAVE LIKE @CLAVE + '%' and SEXO = @DETALLE";
                    ParametrosSQL = new SqlParameter[2];
                    ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);
                    ParametrosSQL[1] = new SqlParameter("DETALLE", partes[1]);

                }
                else
                {
                    SQL = @"
                                SELECT DISTINCT COLOR
                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                                WHERE CLAVE LIKE @CLAVE + '%'";
                    ParametrosSQL = new SqlParameter[1];
                    ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);
                }
            }
            else {
                SQL = @"
                                SELECT DISTINCT COLOR
                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                                WHERE CLAVE LIKE @CLAVE + '%'";
                ParametrosSQL = new SqlParameter[1];
                ParametrosSQL[0] = new SqlParameter("CLAVE", clave);
            }

            DataSet DS = new DataSet();
            string s = "&";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    s += DR["COLOR"].ToString();
                    s += ",";
                }
                // The closing '&' is added only after the loop finishes, so a SqlException returns
                // the text without it.
                s += "&";
            }
            catch (SqlException Ex)
            {
            }
            return s;
        }
        /// <summary>
        /// Lists distinct sizes as ']s1,s2,]'. With a gender detail the color argument is ignored
        /// and SEXO filters instead. Otherwise color is matched as a prefix, so 'AZUL' also matches
        /// 'AZUL MARINO'.
        /// </summary>
        public string get_talla(string clave, string color)
        {
            string SQL = "";
            SqlParameter[] ParametrosSQL;
            if (clave.Contains(","))
            {
                string[] partes = clave.Split(',');
                string detalle = partes[1];
                if (detalle.Contains("MUJER") || detalle.Contains("HOMBRE") || detalle.Contains("UNISEX"))
                {

                    SQL = "SELECT DISTINCT TALLA\r\n" +
                          "                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING\r\n" +
                          "                                WHERE CLAVE LIKE @CLAVE + '%' and SEXO = @DETALLE";
                    ParametrosSQL = new SqlParameter[2];
                    ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);
                    ParametrosSQL[1] = new SqlParameter("DETALLE", partes[1]);

                }
                else
                {
                    SQL = @"
                                SELECT DISTINCT TALLA
                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                                WHERE CLAVE LIKE @CLAVE + '%' and COLOR LIKE @COLOR + '%'";
                    ParametrosSQL = new SqlParameter[2];
                    ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);
                    // A null color becomes ''. The pattern '' + '%' then matches every non-null
                    // COLOR.
                    ParametrosSQL[1] = new SqlParameter("COLOR", color ?? "");
                }
            }
            else
            {
                SQL = @"
                                SELECT DISTINCT TALLA
                                FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                                WHERE CLAVE LIKE @CLAVE + '%' and COLOR LIKE @COLOR + '%'";
                ParametrosSQL = new SqlParameter[2];
                ParametrosSQL[0] = new SqlParameter("CLAVE", clave);
                ParametrosSQL[1] = new SqlParameter("COLOR", color ?? "");
            }
           
            DataSet DS = new DataSet();
            string s = "]";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    s += DR["TALLA"].ToString();
                    s += ",";
                }
                s += "]";
            }
            catch (SqlException Ex)
            {
            }
            return s;
        }

        /// <summary>
        /// Lists every distinct SEXO under the key prefix as '}g1,g2,}', ignoring any detail after
        /// the comma. A SqlException leaves the text unclosed.
        /// </summary>
        public string get_genero(string clave)
        {
            string SQL = "";
            // A single parameter serves both branches, because only the key part is ever sent.
            SqlParameter[] ParametrosSQL = new SqlParameter[1];
            if (clave.Contains(","))
            {
                string[] partes = clave.Split(',');
                SQL = "SELECT distinct SEXO\r\n" +
                      "                         FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING\r\n" +
                      "                         WHERE CLAVE LIKE @CLAVE + '%'";
                ParametrosSQL[0] = new SqlParameter("CLAVE", partes[0]);


            }
            else
            {
                SQL = @"SELECT distinct SEXO
                         FROM ING.V_INVENTARIO_TIENDA_PRIVORIX_ING
                         WHERE CLAVE LIKE @CLAVE + '%'";
                ParametrosSQL[0] = new SqlParameter("CLAVE", clave);
            }
            DataSet DS = new DataSet();
            string s = "}";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    s += DR["SEXO"].ToString();
                    s += ",";
                }
                s += "}";
            }
            catch (SqlException Ex)
            {
            }
            return s;
        }
    }
}
