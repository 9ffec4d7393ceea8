/*
 * Reads the descriptions linked to a program through portal_dato_vinculacion and returns one
 * Vinculacion per row for Service.Vinculacion.
 */
using AccesoDatos;
using System.Collections.Generic;
using System.Web;

namespace Portal_Institucional.Class
{
    public class VinculacionBD
    {
        /// <summary>
        /// One DataClass per instance, reused by every call on it.
        /// </summary>
        DataClass dt = new DataClass();
        public List<Vinculacion> Obtener_Vinculacion(string id, string tipo, string clave)
        {
            List<Vinculacion> vinculaciones = new List<Vinculacion>();
            Vinculacion vinculacion;
            string sql;
            DataTable table;
            long id_dia;
            // Non-numeric id becomes 0. Both tipo branches build the same query on pdv.id_DIA, so
            // only id affects the result.
            long.TryParse(id, out id_dia);
            if (tipo == "1")
            {
                // The WHERE on pdv.id_DIA discards rows the LEFT JOIN leaves unmatched, so only
                // linked descriptions come back.
                sql = @"SELECT a.descripcion 
                        FROM portal_vinculacion a
                        LEFT JOIN portal_dato_vinculacion pdv ON pdv.id_pv = a.id_pv
                        WHERE pdv.id_DIA=" + id_dia;
            }
            else
            {
                
                sql = @"SELECT a.descripcion
                        FROM portal_vinculacion a
                        LEFT JOIN portal_dato_vinculacion pdv ON pdv.id_pv = a.id_pv
                        WHERE pdv.id_DIA=" + id_dia;
            }
            table = dt.EjecutarConsulta(sql);
            table.MoveFirst();
            while (!table.Eof())
            {
                vinculacion = new Vinculacion();
                vinculacion.Descripcion = table.Value("descripcion");
                

                vinculaciones.Add(vinculacion);
                table.MoveNext();
            }
            return vinculaciones;
        }
    }
}
