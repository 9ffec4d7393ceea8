/*
 * Holds one enrollment schedule result for a student as strings: the configuration id, the
 * published flag, the academic level, and comma-terminated lists of dates, hours, block names and
 * the Desde/Hasta values.
 */
using System.Web;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class Consulta_inscripciones  

    {
        public string id { get; set; }
        public string publicada { get; set; }
        public string fecha { get; set; }
        public string Hora { get; set; }
        public string Nombre_Bloque { get; set; }
        public string Desde { get; set; }
        public string Hasta { get; set; }
        public string avance { get; set; }
        public string promedio { get; set; }
        public string Nivel_Academico { get; set; }
        public Consulta_inscripciones()
        { }

    }

}
