/*
 * Carries the public contact card of a service account: the unit id and name, social-media values,
 * office hours, and the responsible person's title and names. Contacto_cuenta_servicioBD fills the
 * names, email and social fields and leaves the phone, extension and address fields unassigned.
 */
using System.Web;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;
using Portal_Institucional.Class;

namespace Portal_Institucional.Class
{
    public class Contacto_cuenta_servicio
    {
        public string Id_ur { get; set; }
        public string Desc_ur { get; set; }
        public string Prefijo { get; set; }
        public string Nombre { get; set; }
        public string facebook { get; set; }
        public string instagram { get; set; }
        public string youtube { get; set; }
        public string linkedin { get; set; }
        public string tiktok { get; set; }
        public string whatsapp { get; set; }
        /// <summary>
        /// Holds the X column of the parameter row.
        /// </summary>
        public string x { get; set; }
        public string wordpress { get; set; }
        public string horario_atencion { get; set; }
        public string Nombre_responsable { get; set; }
        public string AP { get; set; }
        public string AM { get; set; }
        public string Correo { get; set; }
        public string Tel { get; set; }
        public string Ext { get; set; }
        public string Direccion { get; set; }
        public string Colonia { get; set; }
        public string Ciudad { get; set; }
        public Contacto_cuenta_servicio()
        { }

    }
}
