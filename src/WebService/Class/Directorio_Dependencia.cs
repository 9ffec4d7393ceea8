/*
 * Holds a directorio entry's Id_UR and Desc_UR, both kept as strings.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Directorio_Dependencia
    {

        public string Id_UR { get; set; }
        public string Desc_UR { get; set; }

    }
}
