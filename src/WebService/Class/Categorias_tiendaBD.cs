/*
 * Looks up rows for one product id in MySQL and returns them as one string of
 * 'nombre,Id_cat,catalogo_producto' entries joined by '&', the shape Service.Categorias_tienda
 * splits.
 */
using AccesoDatos;
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Categorias_tiendaBD
    {
        /// <summary>
        /// Non-numeric ID parses to 0. The query keeps only rows with a non-empty color image and a
        /// subheader not named 'LOGOS NUEVOS', grouped to one row per color name.
        /// </summary>
        public string Obtener_Productos(string ID)
        {
            string categorias = "";
            long id_producto;
            long.TryParse(ID, out id_producto);

            string sql = "select c.nombre, c.id Id_cat, cp.clave catalogo_producto from catalogo_productoscc p left join catalogo_productos_variantescc v on v.id_producto=p.id left join catalogo_productos_colorescc c on c.clave=v.clave_color left join catalogo_dimensiones_propiedadescc cd on cd.id_producto=p.id left join catalogo_productos_tallascc as t on t.clave=cd.clave_talla left join catalogo_productos_marcascc m on p.clave_marca=m.clave left join catalogo_categoriascc cat on cat.id=p.id_padre left join subheader_links as sl on sl.id=p.id_subhead left join catalogo_categoriascc cc on cc.id=p.id_padre left join catalogo_productoscc cp on cp.id_padre=cc.Id where p.Id=" + id_producto + " and c.imagen1 <> '' and sl.nombre <> 'LOGOS NUEVOS' group by c.nombre";
            DataClass accesodata = new DataClass();
            DataTable productosR;
            productosR = accesodata.EjecutarConsulta(sql);
            productosR.MoveFirst();
            while (!productosR.Eof())
            {
                categorias += productosR.Value("nombre") + ",";//categoria
                categorias += productosR.Value("Id_cat") + ",";
                categorias += productosR.Value("catalogo_producto") + "&";

                productosR.MoveNext();
            }
            // Every row ends with '&' and TrimEnd removes the final one, so two rows give
            // 'A,3,X&B,5,Y' and no rows give an empty string.
            return categorias.TrimEnd('&');
        }
    }
}
