/*
 * Declares an empty class with no members, fields or behavior.
 */
using System.Web;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class Colores_tienda
    {
    }
}
