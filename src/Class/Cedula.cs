/*
 * Holds one record as a flat set of mutable string properties with no behavior or validation, and
 * every property is null until a caller assigns it. Dates, URLs and other values all stay text, so
 * any parsing, formatting or consistency between related fields is left to the code that fills or
 * reads an instance.
 */
using System;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Only the implicit parameterless constructor exists, so an instance is built empty and filled
    /// property by property, for example with object-initializer syntax.
    /// </summary>
    public class Cedula
    {
        public String NUMERO { get; set; }
        public String NOMBRE { get; set; }
        public String APELLIDO_PATERNO { get; set; }
        public String APELLIDO_MATERNO { get; set; }
        public String INSTITUTO { get; set; }
        public String DEPARTAMENTO { get; set; }
        public String CA { get; set; }
        public String ORCID { get; set; }
        public String SNI { get; set; }
        public String PERFIL_PRODEP { get; set; }
        public String ULTIMO_GRADO { get; set; }
        public String EXTENSION { get; set; }
        public String CORREO_ELECTRONICO { get; set; }
        public String LINEAS { get; set; }
        public String PROYECTOS_FINANCIADOS { get; set; }
        public String PROYECTOS_NO_FINANCIADOS { get; set; }
        /// <summary>
        /// Start and end dates are separate strings, and nothing here checks that an end follows
        /// its start. Comparing them as strings orders them by text, not by date.
        /// </summary>
        public String FECHA_INICIO_PROYECTOS_FINANCIADOS { get; set; }
        public String FECHA_FIN_PROYECTOS_FINANCIADOS { get; set; }
        public String FECHA_INICIO_PROYECTOS_NO_FINANCIADOS { get; set; }
        public String FECHA_FIN_PROYECTOS_NO_FINANCIADOS { get; set; }
        public String LIBRO { get; set; }
        /// <summary>
        /// Each item field and its matching date field are independent, so any pairing between them
        /// depends on how the caller fills both.
        /// </summary>
        public String LIBRO_FECHA { get; set; }
        public String ARTICULOS { get; set; }
        public String FECHA_ARTICULOS { get; set; }
        public String CAPITULO_DE_LIBRO { get; set; }
        public String FECHA_CAPITULO_DE_LIBRO { get; set; }
        public String SOFTWARE { get; set; }
        public String FECHA_SOFTWARE { get; set; }
        public String PATENTE { get; set; }
        public String FECHA_PATENTE { get; set; }
        public String DOCENCIA { get; set; }
        public String DOCENCIA_NIVEL { get; set; }
        public String CUERPO_ACADEMICO { get; set; }
        public String PREMIOS { get; set; }
        public String NUCLEO_ACADEMICO { get; set; }
        public String LINEA_DE_GENERACION { get; set; }
        public String DESC_LINEA_DE_GENERACION { get; set; }
        public String NOMBRE_CUERPO_ACADEMICO { get; set; }
        public String DESC_CUERPO_ACADEMICO { get; set; }
        /// <summary>
        /// URL properties are plain strings rather than Uri, so malformed or relative values are
        /// accepted unchanged.
        /// </summary>
        public String URL_ARTICULO { get; set; }
        public String URL_CAPITULO { get; set; }
        public String URL_LIBRO { get; set; }
        public String URL_SOFTWARE { get; set; }
        public String URL_PATENTE { get; set; }
        public String ESCUELA_PROCEDENCIA { get; set; }
        public String PRODUCCION_ARTISTICA_NOMBRE { get; set; }
        public String PRODUCCION_ARTISTICA_URL { get; set; }
        /// <summary>
        /// Like every property here, this stays null until set, so readers that concatenate or trim
        /// it must handle null.
        /// </summary>
        public String PRODUCCION_ARTISTICA_FECHA { get; set; }
        public String FO { get; set; }

    }
}
