using System.Web;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Creditos and Semestre are held as text, so arithmetic needs parsing first, and sorting them
    /// as-is compares characters ("10" before "2"). Every property is null until set.
    /// </summary>
    public class materias_posgrado
    {

        /// <summary>
        /// Propiedad con el nombre de la materia
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Propiedad con el numero creditos de la materia
        /// </summary>
        public string Creditos { get; set; }

        /// <summary>
        /// Propiedad con el tipo de materia (Obligatorio o optativo)
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// Propiedad con el eje de la materia
        /// </summary>
        public string Eje { get; set; }

        /// <summary>
        /// Propiedad con el num semestre
        /// </summary>
        public string Semestre { get; set; }

        /// <summary>
        /// Propiedad con el tipo de aprobado
        /// </summary>
        public string Aprobada { get; set; }


        /// <summary>
        /// Propiedad con el id_carta_descriptiva num semestre
        /// </summary>
        public string id_carta_descriptiva { get; set; }
    }
}
