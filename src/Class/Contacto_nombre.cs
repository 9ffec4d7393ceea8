/*
 * Carries the contact of the unit that owns an academic program: the program and unit ids, the
 * unit description, the head's title and names, email, phone, extension and address. Ciudad holds
 * the PBX id.
 */
using System.Web;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class Contacto_nombre
    {
        public string id_programa { get; set; }
        public string id_ur { get; set; }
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
        public Contacto_nombre()
        { }

    }
}
