/*
 * Builds a delimited text description of store products in three stages. First it picks code
 * prefixes, then expands them into distinct nine-character clave prefixes, then looks up one name,
 * inventory id and image path for each. The stages pass data as strings with a delimiter after
 * every entry. Each loop stops at Length - 2 to skip the empty piece after the last delimiter.
 * SqlExceptions inside the loops are swallowed, so a failed lookup only drops that entry.
 */
using AccesoABD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Portal_Institucional.Class
{
    public class TiendaBD : ControladorConexion
    {
        public TiendaBD() : base()
        {
        }
        #region Constructor parametrizado
        public TiendaBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        public TiendaBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }
        #endregion

        /// <summary>
        /// An ID that contains ROPA and no comma expands to every code from consulta_tipos. Any
        /// other ID is treated as a comma-separated code list with a trailing comma added, so 'X,Y'
        /// becomes 'X,Y,'. A null ID throws on Contains.
        /// </summary>
        public string Obtener_Productos(string ID)
        {
            string productos = "";



            if (ID.Contains("ROPA") && !ID.Contains(","))
            {
                productos = consulta_tipos();
                productos = getinfoproductos(obtener_productos(productos));
            }
            else
            {
                productos = ID+",";
                productos = getinfoproductos(obtener_productos(productos));
            }

            
               

            return productos;   
            
            
        }

        /// <summary>
        /// Returns the ID_FAMILIA = 3 codes that contain no period, each followed by a comma, e.g.
        /// 'A,B,'. After a SqlException it returns an empty or partial list.
        /// </summary>
        public string consulta_tipos()
        {
            string sql = @"
                               SELECT ID_ABREVIATURA, ID_FAMILIA, CODIGO, DESCRIPCION
                                FROM ing.ABREVIATURAS_TIENDA_PRIVORIX_ING
                                WHERE ID_FAMILIA = 3 AND NOT CODIGO LIKE '%.%'";
        

            DataSet tipos = new DataSet();
            string tmp="";

            try
            {
                IniciarConexion();
                ObtenerDatosSQL query = new ObtenerDatosSQL(ConexionActiva);
                tipos = query.ObtenerDatosDS(sql);

                foreach (DataRow fila in tipos.Tables[0].Rows)
                {
                    tmp+= fila["CODIGO"].ToString();
                    tmp += ",";
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                TerminarConexion();
            }



                return tmp;
            

        }

        public string obtener_productos(string tipos)
        {
            string final = "";
            DataSet query = new DataSet();

            String[] vector_tipos = tipos.Split(',');
            // 'A,B,' splits into 'A', 'B' and '' with Length 3, so i takes 0 and 1 and the
            // trailing empty piece is never queried; an empty tipos gives Length 1 and no
            // iterations.
            for (int i = 0; i <= vector_tipos.Length - 2; i++)
            {
                string sql = @"
                               SELECT DISTINCT SUBSTRING(CLAVE, 1, 9) TMP
                                FROM ing.INVENTARIO_CAJA_ESP_ING inve 
                                WHERE CLAVE LIKE @tipo";


                try
                {
                    IniciarConexion();
                    // Adding '%' to the code makes LIKE a prefix match; DISTINCT over
                    // SUBSTRING(CLAVE, 1, 9) collapses claves that share their first nine
                    // characters, and each result is appended with '&'.
                    query = ObtenerDatosParametrizados(sql, "@tipo", vector_tipos[i] + "%");

                    foreach (DataRow fila in query.Tables[0].Rows)
                    {

                        final += fila["TMP"].ToString();
                        final += "&";

                    }
                }
                catch (SqlException)
                {
                }

            }

                return final;
        }

        public string getinfoproductos(string info)
        {
            string final = "";
            string tmp = "";

            DataSet query = new DataSet();

            String[] vector_info = info.Split('&');
            for (int i = 0; i <= vector_info.Length - 2; i++)
            {
                string sql = @"
                               SELECT top 1 nombre, ID_INVENTARIO FROM ing.INVENTARIO_CAJA_ESP_ING inve 
                               WHERE CLAVE LIKE @clave ";


                try
                {
                    IniciarConexion();
                    query = ObtenerDatosParametrizados(sql, "@clave", vector_info[i] + "%");

                    foreach (DataRow fila in query.Tables[0].Rows)
                    {
                        string nombre = fila["nombre"].ToString();
                        // Replace removes every occurrence of HOMBRE and leaves the surrounding
                        // spaces in place.
                        if (nombre.Contains("HOMBRE"))
                        {
                            string nombre_sin_genero = nombre.Replace("HOMBRE", "");
                            final += nombre_sin_genero;
                        }
                        else
                        {
                            final += fila["nombre"].ToString();
                        }
                        // Each entry is name, comma, ID_INVENTARIO, the image suffix and '&'.
                        // Separately, '*'+prefix is collected in tmp and appended after all
                        // entries, so name N, id 7 and path P give 'N,7?P&*K' for prefix K.
                        final += ",";
                        final += fila["ID_INVENTARIO"].ToString();
                        final += getrutaimagen(fila["ID_INVENTARIO"].ToString());
                        tmp += "*";
                        tmp += vector_info[i];
                        final += "&";
                    }
                }
                catch (SqlException)
                {
                }

            }

           

            return final+tmp;
        }

        /// <summary>
        /// Returns '?' plus the last matching RUTA_IMAGEN after a fixed substring replacement. It
        /// returns '?no encontrado' when no row matches, and an empty string when there is no table
        /// or a SqlException occurs.
        /// </summary>
        public string getrutaimagen(string id)
        {
            string final = "";

            DataSet query = new DataSet();

            string sql = @"select RUTA_IMAGEN FROM ing.IMAGENES_INV_CAJA_ESP_ING WHERE ID_INVENTARIO = @id";


            try
            {
                IniciarConexion();
                query = ObtenerDatosParametrizados(sql, "@id", id ?? "");

                if (query.Tables.Count > 0)
                {
                    if(query.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow fila in query.Tables[0].Rows)
                        {
                            final = "?" + fila["RUTA_IMAGEN"].ToString();
                                final = final.Replace("8405", "8415");
                        }
                    }
                    else
                    {
                        final = "?no encontrado";
                    }
                }
                

            }
            catch (SqlException)
            {

            }

            return final;

        }

        /// <summary>
        /// Runs a one-parameter query on ConexionActiva without the transaction, so IniciarConexion
        /// must run first. AddWithValue with a string sends the value as nvarchar.
        /// </summary>
        private DataSet ObtenerDatosParametrizados(string sql, string nombreParametro, string valor)
        {
            DataSet resultado = new DataSet();
            using (SqlCommand comando = new SqlCommand(sql, ConexionActiva))
            {
                comando.Parameters.AddWithValue(nombreParametro, valor);
                using (SqlDataAdapter adaptador = new SqlDataAdapter(comando))
                {
                    adaptador.Fill(resultado);
                }
            }
            return resultado;
        }


    }
}
