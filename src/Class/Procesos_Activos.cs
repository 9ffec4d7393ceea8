/*
 * Text-only record; Procesos_ActivosBD packs every process name and url into Nombre and url as
 * '&'-joined lists.
 */
using System;

namespace Portal_Institucional.Class
{
    public class Procesos_Activos
    {
        public String id { get; set; }
        public String Nombre { get; set; }
        public String url { get; set; }
        public String publico { get; set; }
        public String fecha_inicio { get; set; }
        public String fecha_fin { get; set; }
    }

}
