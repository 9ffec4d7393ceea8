/*
 * Holds one profile row read by Perfil_egresoBD: Descripcion, conocimientos, habilidades,
 * actitudes and valores.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Perfil_egreso
    {
        public string Descripcion { get; set; }
        public string conocimientos { get; set; }
        public string habilidades { get; set; }
        public string actitudes { get; set; }
        public string valores { get; set; }
    }
}
