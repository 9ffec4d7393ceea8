/*
 * Plain data holder for a graduate profile: a description plus knowledge, skills, attitudes and
 * values, all as strings.
 */
using System;

namespace Portal_Institucional.Class
{
    public class Perfil_egreso
    {

        public String Descripcion { get; set; }
        public String conocimientos { get; set; }

        public String habilidades { get; set; }

        public String actitudes { get; set; }

        public String valores { get; set; }
        public Perfil_egreso()
        {
        }
    }

}
