/*
 * Carries one research project's display fields as text; ProyectoBD fills them.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Proyecto
    {        
		public string Nombre { get; set; }
		public string Duracion { get; set; }
		public string Responsable { get; set; }
		public string Area { get; set; }
		public string Fondo { get; set; }
		public string Estatus { get; set; }		
    }
}
