/*
 * Looks up an inventory item by a key prefix and a color prefix, then returns the newest image
 * path stored for it. Obtener_Productos runs the first query and passes its ID straight to
 * get_img. Each method opens and closes the inherited connection itself, so the second query runs
 * on a new connection after the first has closed.
 */
using AccesoABD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
namespace Portal_Institucional.Class
{
    public class Colores_tiendaBD : ControladorConexion
    {
        #region Constructores
        public Colores_tiendaBD() : base() { }
        public Colores_tiendaBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Colores_tiendaBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion
        public string Obtener_Productos(string ID)
        {
            string id = "";
            // ID must contain a comma. Without one, etiquetas has a single element and
            // etiquetas[1] throws before any connection opens. For "ABC,ROJO" the filter becomes
            // CLAVE like 'ABC%' and COLOR LIKE 'ROJO%'.
            string[] etiquetas = ID.Split(',');
            string consulta = "select top 1 ID_INVENTARIO from ING.V_INVENTARIO_TIENDA_PRIVORIX_ING WHERE CLAVE like '"+ValorSQL.Texto(etiquetas[0])+"%' and COLOR LIKE '"+ValorSQL.Texto(etiquetas[1])+"%' ";
            DataSet dt = new DataSet();
            try
            {
                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                dt = obtenerDatos.ObtenerDatosDS(consulta);
                foreach (DataRow row in dt.Tables[0].Rows)
                {
                    // The query returns at most one row, so id is either that single ID or stays
                    // empty. An empty id reaches get_img, where ValorSQL.Numero leaves the
                    // comparison with no operand.
                    id += row["ID_INVENTARIO"].ToString();
                }
            }
            catch (SqlException s)
            { }
            finally
            {
                this.TerminarConexion();
            }
            return get_img(id);
        }
        public string get_img(string id)
        {
            string ruta = "";
            // Ordering by ID_IMAGEN_INVENTARIO descending with top 1 picks the image row with the
            // highest ID for the item.
            string consulta = "select top 1 RUTA_IMAGEN FROM ing.IMAGENES_INV_CAJA_ESP_ING WHERE ID_INVENTARIO = " + ValorSQL.Numero(id) + " ORDER BY ID_IMAGEN_INVENTARIO DESC";
            DataSet dt = new DataSet();
            try
            {
                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                dt = obtenerDatos.ObtenerDatosDS(consulta);
                
                // There are three outcomes. No tables leaves ruta empty, a table without rows
                // gives "?no encontrado", and a found row gives "?" followed by its path.
                if (dt.Tables.Count > 0)
                {
                    if (dt.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Tables[0].Rows)
                        {
                            ruta = "?" + row["RUTA_IMAGEN"].ToString();
                            ruta = ruta.Replace("8405", "8415");
                        }
                    }
                    else
                    {
                        ruta = "?no encontrado";
                    }
                }

            }
            catch (SqlException s)
            { }
            finally
            {
                this.TerminarConexion();
            }
            return ruta;
        }
    }
}
