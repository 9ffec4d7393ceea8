/*
 * Holds one product row read by Productos_PosgradoBD: title, type, student, director markup,
 * program and Uri.
 */
using System;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Productos_Posgrado
    {
        public string Titulo { get; set; }
        public string Tipo { get; set; }
        public string Estudiante { get; set; }
        public string Director { get; set; }
        public string Programa { get; set; }
        public string Uri { get; set; }
    }
}
