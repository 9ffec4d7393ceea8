/*
 * Holds one directory row read by MedicoBD; Service.Medicos title-cases every field except
 * Espacialidad.
 */
using System;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Medico
    {
        public String Espacialidad { get; set; }
        public String Nombre { get; set; }
        public String Ubicacion { get; set; }
        public String Direccion { get; set; }
        public String Consultorio { get; set; }
        public String Telefono { get; set; }
    }
}
