/*
 * For IDs containing "ROPA", lists the store abbreviations of family 3 whose CODIGO has no dot.
 * The result is one delimited string of "DESCRIPCION,CODIGO,ROPA&" records, and every other ID
 * yields "".
 */
using AccesoABD;
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;

namespace Portal_Institucional.Class
{
    public class Categorias_tienda
    {
    }
    public class Categorias_tiendaBD : ControladorConexion
    {
        public Categorias_tiendaBD()
        { }
        public Categorias_tiendaBD(SqlConnection cnSQL)
            : base(cnSQL)
        { }
        public Categorias_tiendaBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        { }

        /// <summary>
        /// ID must not be null, because Contains is called on it directly.
        /// </summary>
        public string Obtener_Productos(string ID)
        {
            string x = "";
            // The match is case-sensitive and can occur anywhere in the ID, so "XROPA" qualifies
            // and "ropa" does not.
            if (ID.Contains("ROPA"))
            {
                string SQLString = @"
                                    SELECT ID_ABREVIATURA, ID_FAMILIA, CODIGO, DESCRIPCION
                                    FROM ing.ABREVIATURAS_TIENDA_PRIVORIX_ING
                                    WHERE ID_FAMILIA = 3 AND NOT CODIGO LIKE '%.%'";
                System.Data.DataSet ds = new System.Data.DataSet();
                try
                {
                    IniciarConexion();
                    ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                    ds = ctlOperacion.ObtenerDatosDS(SQLString);
                    // Every record, including the last, ends with "&". Commas inside DESCRIPCION
                    // are not escaped.
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        x += row["DESCRIPCION"].ToString();
                        x += ",";
                        x += row["CODIGO"].ToString();
                        x += ",";
                        x += "ROPA";
                        x += "&";
                    }

                }
                catch (SqlException Errorsql)
                {

                }
            }
            return x;
        }
    }
}
