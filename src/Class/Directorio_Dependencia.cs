/*
 * Plain data holder for a directorio entry: an integer Id_UR, the parent's and its own Desc_UR
 * texts, and Codigo.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Directorio_Dependencia
    {
        public int Id_UR { get; set; }
        public string Desc_UR_Padre { get; set; }
        public string Desc_UR { get; set; }
        public string Codigo { get; set; }

        public Directorio_Dependencia()
        {
        }
    }
}
