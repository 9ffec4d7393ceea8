/*
 * Holds three counts, as strings, filled from distinct project titles by the statistics query.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Productos_posgrado_estadisticas
    {
		public string numero_tesis { get; set; }
		public string numero_tesinas { get; set; }
        public string numero_trabajos { get; set; }		
    }
}
