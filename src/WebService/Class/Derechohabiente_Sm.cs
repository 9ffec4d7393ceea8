/*
 * Holds one person record built by Derechohabiente_SmBD. Every field is text, including
 * saldovigente, which that class sets to a fixed value.
 */
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Derechohabiente_Sm
    {
        public string Nombre { get; set; }
        public string Cve_dh { get; set; }
        public string Cve_pd { get; set; }
        public string Cve_ts { get; set; }
        public string Mes { get; set; }
        public string Tipo_trabajador { get; set; }
        public string Servicio { get; set; }
        public string universidad { get; set; }
        public string saldovigente { get; set; }
    }
}
