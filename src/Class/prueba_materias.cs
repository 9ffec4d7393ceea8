/*
 * Holds one curriculum subject row as four text properties, filled by prueba_materiasBD.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class prueba_materias
    {        
		public string id_disenio { get; set; }
		public string Nivel { get; set; }
		public string Tipo_Materia { get; set; }
		public string id_carta_descriptiva { get; set; }		
    }
}
