/*
 * Holds one academic body record: its numeric id, institute and name, plus a member's numeric
 * employee number, name and status.
 */
using System.Web;
using System.Data.SqlClient;
using Newtonsoft.Json;
using AccesoABD;
namespace Portal_Institucional.Class
{
    public class Cuerpo_Academico

    {
        public int Id_Cuerpo_Academico { get; set; }
        public string Instituto { get; set; }
        public string Nombre_Cuerpo_Academico { get; set; }
        public int Num_Empleado { get; set; }
        public string Nombre { get; set; }
        public string Estatus { get; set; }

        public Cuerpo_Academico()
        { }

    }

}
