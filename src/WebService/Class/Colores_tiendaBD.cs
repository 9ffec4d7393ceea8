/*
 * Finds one variant image for a numeric color key and returns it behind a leading '?', or '?no
 * encontrado' when there is none; Service.Colores_tienda reads that shape.
 */
using AccesoDatos;
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Colores_tiendaBD
    {

        public string Obtener_Productos(string ID)
        {
            string productos = "error";
            long clave_color;
            // Non-numeric ID parses to 0. The query skips empty images and the color named
            // TRANSPARENTE and takes at most one row.
            long.TryParse(ID, out clave_color);

            string sql = "select p.*, c.imagen1 from catalogo_productoscc p left join catalogo_productos_variantescc v on p.Id=v.id_producto left join catalogo_productos_colorescc c on c.clave=v.clave_color where c.clave=" + clave_color + " and c.imagen1 <> '' and c.nombre <> 'TRANSPARENTE' limit 1";
            DataClass accesodata = new DataClass();
            DataTable productosR;
            productosR = accesodata.EjecutarConsulta(sql);
            int cont = productosR.Rows().Count;
            if (cont != 0)
            {
                productos = "?" + productosR.Rows(0).Value("imagen1");
                // Removes every literal _x000D_ token from the path.
                productos = productos.Replace("_x000D_", "");
            }
            else
            {
                productos = "?no encontrado";
            }
            return productos;
        }
    }
}
