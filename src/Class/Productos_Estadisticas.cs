/*
 * Holds product counts as text plus, for articles, books and book chapters, '&'-joined title and
 * url lists, along with counts of SNI rows and of funded and unfunded projects, all filled by
 * Productos_EstadisticasBD. List fields stay null when their query returns no rows.
 */
using System;

namespace Portal_Institucional.Class
{
    public class Productos_Estadisticas
    {
        public String total_productos { get; set; }
        public String total_articulos { get; set; }
        public String nombre_articulo { get; set; }
        public String url_articulo { get; set; }
        public String total_libros { get; set; }
        public String nombre_libro { get; set; }
        public String url_libro { get; set; }
        public String total_capitulos_libros { get; set; }
        public String nombre_capitulo_libro { get; set; }
        public String url_capitulo_libro { get; set; }
        public String total_sni { get; set; }
        public String total_proyectos_financiados { get; set; }
        public String total_proyectos_no_financiados { get; set; }
    }

}
