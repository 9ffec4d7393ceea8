using System.Web;

namespace Portal_Institucional.Class
{
    public class Vinculacion
    {
        public string Descripcion { get; set; }
    }
}
