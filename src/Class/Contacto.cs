/*
 * Carries one phone-directory contact: the unit description, the responsible person's title and
 * names, email, phone, extension and address. Ciudad is filled from the ID_PBX column by
 * ContactoBD.
 */
using System.Web;
using System.Data.SqlClient; 
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class Contacto
    {
        public string Desc_ur { get; set; }
        public string Prefijo { get; set; }
        public string Nombre { get; set; }
        public string AP { get; set; }
        public string AM { get; set; }
        public string Correo { get; set; }
        public string Tel { get; set; }
        public string Ext { get; set; }
        public string Direccion { get; set; }
        public string Colonia { get; set; }
        public string Ciudad { get; set; }

        public Contacto()
        { }

    }

}
