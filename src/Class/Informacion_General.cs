/*
 * Holds general information about an academic program (name, modality, credits, duration, campus,
 * accreditation, orientation and publication), all as strings that default to null.
 */
namespace Portal_Institucional.Class
{
    using System.Data.SqlClient;
    using System.Web;
    using AccesoABD;

    public class Informacion_General
    {
        public string Nombre { get; set; }
        public string Modalidad { get; set; }
        public string Creditos { get; set; }
        public string Duracion { get; set; }
        public string Campus { get; set; }
        public string Acreditacion { get; set; }
        public string Orientacion { get; set; }
        public string Publicado { get; set; }
    }
}
