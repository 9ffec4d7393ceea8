/*
 * Six text properties, from Titulo to Uri, describing one item; nothing in this class fills or
 * checks them.
 */
using System;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Productos_Posgrado
    {
        public String Titulo { get; set; }
        public String Tipo { get; set; }
        public String Estudiante { get; set; }
        public String Director { get; set; }
        public String Programa { get; set; }
        public String Uri { get; set; }
    }
}
