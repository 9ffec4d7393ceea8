/*
 * Loads profile text for a program from portal_perfil_ingreso and four portal_*_pi tables,
 * returning one Perfil_ingreso per row for Service.Perfil_ingreso.
 */
using AccesoDatos;
using System.Collections.Generic;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Perfil_ingresoBD
    {
        /// <summary>
        /// One DataClass per instance, reused by each call.
        /// </summary>
        DataClass dt = new DataClass();
        public List<Perfil_ingreso> Obtener_Perfil_ingreso(string id, string tipo, string clave)
        {
            List<Perfil_ingreso> lista = new List<Perfil_ingreso>();
            Perfil_ingreso item;
            string sql;
            DataTable table;
            long id_dia;
            // Non-numeric id becomes 0. Both tipo branches build the same query on pp.id_DIA.
            // Unlike Perfil_egresoBD, no valores column is read.
            long.TryParse(id, out id_dia);
            if (tipo == "1")
            {
                // The four LEFT JOINs on id_pi multiply rows. Two conocimientos and two
                // habilidades rows give 4 result rows, so each of those texts appears twice in the
                // output.
                sql = @"SELECT pd.descripcion,pc.conocimientos,pha.habilidades,pac.actitudes
                        FROM portal_perfil_ingreso pp
                        LEFT JOIN portal_descripcion_pi pd on pp.id_pi = pd.id_pi
                        LEFT JOIN portal_conocimientos_pi pc on pp.id_pi = pc.id_pi
                        LEFT JOIN portal_habilidades_pi pha on pp.id_pi = pha.id_pi
                        LEFT JOIN portal_actitud_pi pac on pp.id_pi = pac.id_pi
                        WHERE pp.id_DIA =" + id_dia;

            }
            else
            {
                sql = @"SELECT pd.descripcion,pc.conocimientos,pha.habilidades,pac.actitudes
                        FROM portal_perfil_ingreso pp
                        LEFT JOIN portal_descripcion_pi pd on pp.id_pi = pd.id_pi
                        LEFT JOIN portal_conocimientos_pi pc on pp.id_pi = pc.id_pi
                        LEFT JOIN portal_habilidades_pi pha on pp.id_pi = pha.id_pi
                        LEFT JOIN portal_actitud_pi pac on pp.id_pi = pac.id_pi
                        WHERE pp.id_DIA =" + id_dia;

            }
            table = dt.EjecutarConsulta(sql);
            table.MoveFirst();
            while (!table.Eof())
            {
                item = new Perfil_ingreso();
                item.Descripcion = table.Value("descripcion");
                item.conocimientos = table.Value("conocimientos");
                item.habilidades = table.Value("habilidades");
                item.actitudes = table.Value("actitudes");
                lista.Add(item);
                table.MoveNext();
            }
            return lista;
        }
    }
}
