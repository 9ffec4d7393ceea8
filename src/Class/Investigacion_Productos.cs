using System.Web;

namespace Portal_Institucional.Class
{
    public class Investigacion_Productos
    {
        //va ser la misma para todas las opciones 
        public string Nombre { get; set; }
        
        public string Autor { get; set; }
        /// <summary>
        /// Fecha is a plain string; nothing here checks or parses its format.
        /// </summary>
        public string Fecha { get; set; }
        public string Nombre_Externo { get; set; }
    }
}
