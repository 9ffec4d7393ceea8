/*
 * Plain holder for one directory detail row: extension, location description and person name, all
 * as strings.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Directorio_Dependencia_Detalle
    {
        public string Extension { get; set; }
        public string Descripcion { get; set; }
        public string Nombre { get; set; }

        public Directorio_Dependencia_Detalle()
        {
        }
    }
}
