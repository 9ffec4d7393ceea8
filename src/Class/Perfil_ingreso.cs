/*
 * Carries four text fields filled by Perfil_ingresoBD from one curriculum-design row.
 */
using System;

namespace Portal_Institucional.Class
{
    public class Perfil_ingreso
    {
        public String Descripcion { get; set; }
        public String conocimientos { get; set; }
        public String habilidades { get; set; }
        public String actitudes { get; set; }
    }

}
