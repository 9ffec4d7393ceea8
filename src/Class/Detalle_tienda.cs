/*
 * Carries one store item's details as strings: inventory id, image, name, price, and the color and
 * size lists, with no parsing or checks.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Detalle_tienda
    {
        public string id_inventario { get; set; }
        public string img { get; set; }
        public string nombre { get; set; }
        public string precio { get; set; }
        public string colores { get; set; }
        public string tallas { get; set; }

        public Detalle_tienda()
        {
        }
    }
}
