/*
 * Builds the text describing one product for the store detail view. A grouped query returns a row
 * per color and price. Row 0 supplies the header fields, a first pass collects the distinct
 * colors, and a second pass adds each row's image path and sizes from two further queries. The
 * result is the header, then the per-row blocks, then '&' and the distinct-color list.
 */
using AccesoDatos;
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Detalle_tiendaBD
    {

        public string Obtener_Productos(string ID)
        {
            string productos_principal = "";
            string productos = "";
            long id_producto;
            // Non-numeric ID parses to 0. Clave_Color is escaped before it goes into the size
            // query.
            long.TryParse(ID, out id_producto);

            string sql = "select p.nombre, p.clave catalogo_producto, Round(min(preciounidad*cat.porcentaje_utilidad),0) PrecioUnidad,v.clave clave_producto_variante, v.clave_color Clave_Color, c.nombre Color_Producto , p.genero, p.id_subhead, sl.nombre from catalogo_productoscc p left join catalogo_productos_variantescc v on v.id_producto=p.id left join catalogo_productos_colorescc c on c.clave=v.clave_color left join catalogo_dimensiones_propiedadescc cd on cd.id_producto=p.id left join catalogo_productos_tallascc as t on t.clave=cd.clave_talla left join catalogo_productos_marcascc m on p.clave_marca=m.clave left join catalogo_categoriascc cat on cat.id=p.id_padre left join subheader_links as sl on sl.id=p.id_subhead where p.Id=" + id_producto + "  and c.imagen1 <> '' and c.nombre <> 'TRANSPARENTE' and sl.nombre <> 'LOGOS NUEVOS' group by c.nombre, preciounidad desc, cd.clave_talla asc";
            DataClass accesodata = new DataClass();

            DataTable productosR;
            productosR = accesodata.EjecutarConsulta(sql);

            // The header is read from row 0 before the cursor moves. It holds nombre, clave and
            // PrecioUnidad separated by '?', then the EjecutarConsultaSimple result for the
            // table-status statement. After that come color key, color name, price, color name
            // again and genero, separated by commas.
            productos_principal = productosR.Rows(0).Value("nombre") + "?"; // nombre
            productos_principal += productosR.Rows(0).Value("catalogo_producto") + "?"; // clave
            productos_principal += productosR.Rows(0).Value("PrecioUnidad") + "?"; // PrecioUnidad

            string sql_imagenes = "SHOW TABLE STATUS LIKE 'catalogo_productos_variantescc'";

            productos_principal += accesodata.EjecutarConsultaSimple(sql_imagenes) + "?"; // NumeroImagenesVariante


            productos_principal += productosR.Rows(0).Value("Clave_Color") + ",";//color
            productos_principal += productosR.Rows(0).Value("Color_Producto") + ",";//color
            productos_principal += productosR.Rows(0).Value("PrecioUnidad") + ","; //precio
            productos_principal += productosR.Rows(0).Value("Color_Producto") + ",";//color
            productos_principal += productosR.Rows(0).Value("genero"); // género

            // _x000D_ tokens are removed at this point, before color keys and image paths are
            // appended, so later parts keep any they contain.
            productos_principal = productos_principal.Replace("_x000D_", "");

            productosR.MoveFirst();
            
            int cont2 = 0;
            string color;
            string genero;
            // There is room for 100 distinct colors; a 101st distinct key throws
            // IndexOutOfRangeException. Array.IndexOf over these slots decides whether a color was
            // already seen.
            string[] colorselec = new string[100];
            string[] color_productoselec = new string[100];

            while (!productosR.Eof())
            {
                color = (productosR.Value("Clave_Color"));

                if (Array.IndexOf(colorselec, color) < 0)
                {
                    colorselec[cont2] = (productosR.Value("Clave_Color"));
                    // Each new color key is appended to the header and to productos. productos
                    // gets 'key,name,price,genero&' for every distinct color.
                    productos += colorselec[cont2] + ",";//color
                    productos_principal += colorselec[cont2] + ",";

                    color_productoselec[cont2] = (productosR.Value("Color_Producto"));
                    productos += color_productoselec[cont2] + ",";//color producto
                    productos += productosR.Value("PrecioUnidad") + ",";//precio
                    genero = (productosR.Value("genero"));
                    productos += genero;
                    productos += "&";
                    cont2++;
                }

                productosR.MoveNext();
            }

            productos_principal += "?"; // variante

            productosR.MoveFirst();

            // The second pass covers every row, not just distinct colors. Each row adds the
            // RutaImg of its first portal_imagenes match plus ']', then its sizes each followed by
            // ',', then '}0,}'.
            while (!productosR.Eof())
            {
                string sql_img = "Select * from portal_imagenes Where Clave_prod_variante=" + productosR.Value("clave_producto_variante");
                DataTable productosIMG = accesodata.EjecutarConsulta(sql_img);
                productos_principal += productosIMG.Rows(0).Value("RutaImg") + "]"; // RutaImg

                string sql_talla = "Select t.talla from catalogo_dimensiones_propiedadescc p left join catalogo_productos_tallascc as t on t.clave=p.clave_talla where p.id_producto=" + id_producto + " and p.clave_color='" + MySqlHelper.EscapeString(productosR.Value("Clave_Color") ?? "") + "'";
                DataTable productost;
                productost = accesodata.EjecutarConsulta(sql_talla);
                productost.MoveFirst();
                while (!productost.Eof())
                {
                    productos_principal += productost.Value("talla") + ",";
                    productost.MoveNext();
                }

                productos_principal += "}";
                productos_principal += "0,";

                productos_principal += "}";
                productosR.MoveNext();
            }
            // TrimEnd removes only commas at the very end of the header, before '&' and the color
            // list are attached.
            return productos_principal.TrimEnd(',') + "&" + productos;
        }
    }
}
