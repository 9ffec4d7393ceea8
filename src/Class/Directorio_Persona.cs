/*
 * Plain holder for one person's directory entry: unit id and name, person name, extension, PBX
 * location and mail, all kept as strings.
 */
using System.Web;

namespace Portal_Institucional.Class
{
    public class Directorio_Persona
    {
        public string Id_UR { get; set; }
        public string Desc_UR { get; set; }
        public string Nombre { get; set; }
        public string Extension { get; set; }
        public string Ubicacion_PBX { get; set; }
        public string Correo { get; set; }

        public Directorio_Persona()
        {
        }
    }
}
