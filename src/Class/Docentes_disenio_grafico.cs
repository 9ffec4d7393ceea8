/*
 * Holds text fields for one teacher (Nombre, Nivel_estudio, Nivel_sni, Lineas, Instituto and
 * Usuario) with no logic or checks.
 */
namespace Portal_Institucional.Class
{
    /// <summary>
    /// Summary description for Docentes_disenio_grafico
    /// </summary>
    public class Docentes_disenio_grafico
    {



        public string Nombre { get; set; }
        public string Nivel_estudio { get; set; }
        public string Nivel_sni { get; set; }
        public string Lineas { get; set; }
        public string Instituto { get; set; }
        public string Usuario { get; set; }
    }
}
