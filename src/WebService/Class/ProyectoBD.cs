/*
 * Lists projects from nuevo_proyectos_lgac with area, status, fund and the surname of the
 * integrante whose cincp_id is 2. The list can be limited to one institute chosen by a short code,
 * and it is returned as Proyecto objects for Service.Proyectos.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class ProyectoBD
    {

        public List<Proyecto> Obtener_Proyectos(string param)
        {
            List<Proyecto> proyectos = new List<Proyecto>();
            Proyecto proyecto;
            string nombre = "";
            // Maps the codes ICSa, ICSo, IIAM, ICB, IIT and IIS to names that are compared with
            // npl_institutoprogramaedu using =, so changing a name's text changes which projects
            // match. Any other code leaves nombre empty.
            switch (param) 
            {
                case "ICSa":
                    nombre = "Institutó de las Ciencias de la Salud";
                    break;
                case "ICSo":
                    nombre = "Instituto de las Ciencias Sociales";
                    break;
                case "IIAM":
                    nombre = "Instituto de Ingeniería y Tecnología";
                    break;
                case "ICB":
                    nombre = "Instituto de Ciencias Bio-Médicas";
                    break;
                case "IIT":
                    nombre = "Instituto de Ingeniera y Techologia";
                    break;
                case "IIS":
                    nombre = "Instituo de Investigaciones Sociales";
                    break;
            }
            // Both queries keep only integrantes with cincp_id = 2, return one row per project
            // through GROUP BY npl_id, and sort by that member's surname.
            var sql = "SELECT npl.npl_nombre, npl.npl_duracion, integrantes.cat_persona_apellido AS responsable, ncai.ncai_area, nfp.nfp_fondo_procedencia, npe.npe_estatus FROM nuevo_proyectos_lgac npl INNER JOIN nuevo_catalogo_areas_inv ncai ON npl.ncai_id = ncai.ncai_id INNER JOIN nuevo_catalogo_estatus npe ON npl.npe_id = npe.npe_id INNER JOIN nuevo_catalogo_fondos_proced nfp ON npl.nfp_id = nfp.nfp_id INNER JOIN cat_proyectos_integrantes integrantes ON npl.npl_id = integrantes.npl_id WHERE  integrantes.cincp_id = 2 GROUP BY npl.npl_id ORDER BY integrantes.cat_persona_apellido ASC";

            // A null or empty param keeps the unfiltered query. A non-empty unknown code still
            // switches to the filtered query with nombre '', which matches only projects whose
            // npl_institutoprogramaedu is empty.
            if (!string.IsNullOrEmpty(param))
            {
                sql = "SELECT npl.npl_nombre, npl.npl_duracion, integrantes.cat_persona_apellido AS responsable, ncai.ncai_area, nfp.nfp_fondo_procedencia, npe.npe_estatus FROM nuevo_proyectos_lgac npl INNER JOIN nuevo_catalogo_areas_inv ncai ON npl.ncai_id = ncai.ncai_id INNER JOIN nuevo_catalogo_estatus npe ON npl.npe_id = npe.npe_id INNER JOIN nuevo_catalogo_fondos_proced nfp ON npl.nfp_id = nfp.nfp_id  INNER JOIN cat_proyectos_integrantes integrantes ON npl.npl_id = integrantes.npl_id WHERE npl_institutoprogramaedu = '" + nombre + "' AND integrantes.cincp_id = 2 GROUP BY npl.npl_id ORDER BY integrantes.cat_persona_apellido ASC";
            }            

            DataClass accesodata = new DataClass();
            DataTable lst_proyectos = accesodata.EjecutarConsulta(sql);

            // A null result returns an empty list. Rows map by column name, and the alias
            // responsable fills Responsable.
            if (lst_proyectos != null)
            {
                lst_proyectos.MoveFirst();

                while (!lst_proyectos.Eof())
                {
                    proyecto = new Proyecto();
                    proyecto.Nombre = lst_proyectos.Value("npl_nombre");
                    proyecto.Duracion = lst_proyectos.Value("npl_duracion");
                    proyecto.Responsable = lst_proyectos.Value("responsable");
                    proyecto.Area = lst_proyectos.Value("ncai_area");
                    proyecto.Fondo = lst_proyectos.Value("nfp_fondo_procedencia");
                    proyecto.Estatus = lst_proyectos.Value("npe_estatus");
                    proyectos.Add(proyecto);
                    lst_proyectos.MoveNext();
                }
            }

            return proyectos;
        }
    }
}
