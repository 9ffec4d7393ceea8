/*
 * Plain data holder for one statistical indicator: a title and short description, properties for
 * English wording, and the indicator value with its unit in both languages, all stored as strings.
 */
namespace Portal_Institucional.Class
{
    using System.Data.SqlClient;
    using System.Web;

    public class Estadistica
    {
        public string titulo { get; set; }

        public string descripcion_corta { get; set; }

        public string title { get; set; }

        public string description_abstract { get; set; }

        public string valor_indicador { get; set; }

        /// <summary>
        /// Unidad del Indicador
        /// </summary>
        public string unidad_indicador { get; set; }

        /// <summary>
        /// Unidad del Indicador en Inglés
        /// </summary>
        public string unidad_indicador_en { get; set; }


    }
}
