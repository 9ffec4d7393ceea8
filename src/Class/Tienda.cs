/*
 * Holds one inventory item as text fields; stock, availability and cost are strings as well, so
 * callers parse them if they need numbers.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Tienda
    {        
		public string id_inventario { get; set; }
		public string id_categoria { get; set; }
		public string clave { get; set; }
		public string nombre { get; set; }
        public string descripcion { get; set; }
        public string existencia { get; set; }
        public string disponible { get; set; }
        public string costo { get; set; }
		public string img { get; set; }
    }
}
