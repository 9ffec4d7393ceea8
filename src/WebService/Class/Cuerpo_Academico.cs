using System.Web;

namespace Portal_Institucional.Class
{
    public class Cuerpo_Academico
    {
        public string Instituto { get; set; }
        public string Nombre_Cuerpo_Academico { get; set; }
        public string Nombre { get; set; }
        public string Estatus { get; set; }
    }
}
