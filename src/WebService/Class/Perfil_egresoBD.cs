/*
 * Loads profile text for a program from portal_perfil_egreso and five portal_*_pe tables. It
 * returns one Perfil_egreso per result row, and Service.perfil_egreso concatenates the rows
 * section by section.
 */
using AccesoDatos;
using System.Collections.Generic;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Perfil_egresoBD
    {
        /// <summary>
        /// One DataClass per instance, reused across calls.
        /// </summary>
        DataClass dt = new DataClass();
        public List<Perfil_egreso> Obtener_Perfil_egreso(string id, string tipo, string clave)
        {
            List<Perfil_egreso> lista = new List<Perfil_egreso>();
            Perfil_egreso item;
            string sql;
            DataTable table;
            long id_dia;
            // Non-numeric id becomes 0. Both tipo branches run the same query on pp.id_DIA, so
            // only id filters the result.
            long.TryParse(id, out id_dia);
            if (tipo == "1")
            {
                // Each text table is LEFT JOINed on id_pe separately, so the rows multiply. A
                // profile with two conocimientos rows and three habilidades rows yields 2 × 3 = 6
                // result rows, repeating each text.
                sql = @"SELECT pd.descripcion,pc.conocimientos,pha.habilidades,pac.actitudes,pva.valores
                        FROM portal_perfil_egreso pp
                        LEFT JOIN portal_descripcion_pe pd on pp.id_pe = pd.id_pe
                        LEFT JOIN portal_conocimientos_pe pc on pp.id_pe = pc.id_pe
                        LEFT JOIN portal_habilidades_pe pha on pp.id_pe = pha.id_pe
                        LEFT JOIN portal_actitud_pe pac on pp.id_pe = pac.id_pe
                        LEFT JOIN portal_valor_pe pva on pp.id_pe = pva.id_pe
                        WHERE pp.id_DIA =" + id_dia;

            }
            else
            {
                sql = @"SELECT pd.descripcion,pc.conocimientos,pha.habilidades,pac.actitudes,pva.valores
                        FROM portal_perfil_egreso pp
                        LEFT JOIN portal_descripcion_pe pd on pp.id_pe = pd.id_pe
                        LEFT JOIN portal_conocimientos_pe pc on pp.id_pe = pc.id_pe
                        LEFT JOIN portal_habilidades_pe pha on pp.id_pe = pha.id_pe
                        LEFT JOIN portal_actitud_pe pac on pp.id_pe = pac.id_pe
                        LEFT JOIN portal_valor_pe pva on pp.id_pe = pva.id_pe
                        WHERE pp.id_DIA =" + id_dia;

            }
            table = dt.EjecutarConsulta(sql);
            table.MoveFirst();
            while (!table.Eof())
            {
                item = new Perfil_egreso();
                // Columns are copied by name; the caller joins each field across all rows with no
                // separator.
                item.Descripcion = table.Value("descripcion");
                item.conocimientos = table.Value("conocimientos");
                item.habilidades = table.Value("habilidades");
                item.actitudes = table.Value("actitudes");
                item.valores = table.Value("valores");
                lista.Add(item);
                table.MoveNext();
            }
            return lista;
        }
    }
}
