using System.Web;

namespace Portal_Institucional.Class
{
    public class Investigacion_Estadisticas
    {
        //datos de la consulta de profesores SNI
        public string Nombre { get; set; }
        public string Grado { get; set; }
        public string Cuerpo_Academico { get; set; }
        public string Nivel_Sni { get; set; }

        //datos de la consulta de proyectos
        public string Nombre_Proyecto { get; set; }
        /// <summary>
        /// Fecha is text, so ordering by it compares characters rather than dates; unset properties
        /// stay null.
        /// </summary>
        public string Fecha { get; set; }
        public string Nombre_Docente { get; set; }
        public string Area_Conocimiento { get; set; }
        
    }
}
