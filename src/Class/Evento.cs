/*
 * Data holders for events: Evento carries the bilingual texts, dates, place, time parts, links and
 * classification of one event, and Archivos_Evento pairs an attached file with its description.
 */
namespace Portal_Institucional.Class
{
    using System;
    using System.Data.SqlClient;
    using System.Web;

    public class Evento
    {
        /// <summary>
        /// Only hora_inicio and hora_fin are initialised to empty text; every other string starts
        /// null, and the DateTime fields start at DateTime.MinValue.
        /// </summary>
        public Evento()
        {
            this.hora_inicio = "";
            this.hora_fin = "";
        }
        public string titulo { get; set; }
        public string titulo_ingles { get; set; }
        public string descripcion { get; set; }
        public string descripcion_ingles { get; set; }
        public string descripcion_larga { get; set; }
        public string descripcion_larga_ingles { get; set; }
        public DateTime fecha_inicio { get; set; }
        public DateTime fecha_fin { get; set; }
        /// <summary>
        /// The publication end is kept as text, in fecha_publicacion_fin_d and in
        /// fecha_publicacion_fin, separately from the DateTime start and end.
        /// </summary>
        public string fecha_publicacion_fin_d { get; set; }
        public string lugar { get; set; }
        public string hora_completa { get; set; }
        public string hora_inicio { get; set; }
        public string hora_fin { get; set; }
        public string minuto_inicio { get; set; }
        public string minuto_fin { get; set; }
        public string imagen { get; set; }
        public string id { get; set; }
        public string subject { get; set; }
        public string tipo { get; set; }
        public string subtipo { get; set; }
        public string liga_convocatria { get; set; }
        public string liga_irsitio { get; set; }
        public string liga_video { get; set; }
        public string fuente { get; set; }
        public string liga_registrarse { get; set; }
        public string fecha_publicacion_fin { get; set; }

        public string liga_masinfo { get; set; }

        public string filtro { get; set; }

    }

    public class Archivos_Evento
    {
        public string archivo { get; set; }
        public string descripcion { get; set; }

    }
}
