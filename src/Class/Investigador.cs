using System.Web;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Docente is the only non-string property: an unset instance reports 0 rather than null, so 0
    /// cannot be told apart from a missing number. The other properties stay null until assigned.
    /// </summary>
    public class Investigador
    {


        /// <summary>
        /// Propiedad con el número de docente del profesor/investigador.
        /// </summary>
        public int Docente { get; set; }

        /// <summary>
        /// Propiedad con el nombre del profesor/investigador.
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Propiedad con el nivel de estudio del profesor/investigador.
        /// </summary>
        public string Nivel_Estudio { get; set; }

        /// <summary>
        /// Propiedad con el nivel del SNI del profesor/investigador.
        /// </summary>
        public string Nivel_SNI { get; set; }

        /// <summary>
        /// Propiedad con el area del profesor/investigador.
        /// </summary>
        public string Areas { get; set; }

        /// <summary>
        /// Propiedad del instituto del profesor/investigador.
        /// </summary>
        public string Instituto { get; set; }

        /// <summary>
        /// Propiedad del usuario del investigador.
        /// </summary>
        public string Usuario { get; set; }

    }
}
