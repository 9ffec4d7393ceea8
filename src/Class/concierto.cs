/*
 * Carries a single attendance total, kept as text in numero.
 */
using System.Web;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class concierto   
    {
        public string numero { get; set; }

        public concierto()
        { }

    }
}
