/*
 * Loads a program's general data from the portal_ tables: name, campus, modalidad, duration,
 * credits, accreditation, orientation and publication. It returns one Informacion_General per
 * result row. tipo picks the filter, and Service.Informacion_General joins the values with '&'.
 */
using AccesoDatos;
using System.Collections.Generic;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Informacion_GeneralBD
    {
        /// <summary>
        /// One DataClass per Informacion_GeneralBD instance, reused by every call on it.
        /// </summary>
        DataClass dt = new DataClass();
       
        public List<Informacion_General> Obtener_Informacion_General(string id, string tipo, string clave)
        {
            List<Informacion_General> informaciones = new List<Informacion_General>();
            Informacion_General informacion;
            string sql;
            DataTable table;
            long id_dia;
            // Both id and clave go through long.TryParse, so non-numeric text becomes 0 and enters
            // the SQL as a number.
            long.TryParse(id, out id_dia);
            long clave_programa;
            long.TryParse(clave, out clave_programa);

            // tipo '1' filters portal_dato_informacion by clave_programa, taken from clave. Any
            // other tipo, including null, filters by id_DIA, taken from id. Each branch ignores
            // the other parameter.
            if (tipo == "1")
            {
                // The LEFT JOINs keep the program row when a lookup table has no match, leaving
                // that column NULL.
                sql = @"SELECT b.clave_programa,b.nombre,pc.campus,pmod.modalidad,pd.duracion,pc1.creditos,pa.acreditacion,por.orientacion,pp.publicacion
                        FROM portal_cat_programa2 b
                        LEFT JOIN portal_dato_informacion pdin ON b.id_cp2 = pdin.id_cp2
                        LEFT JOIN portal_campus pc ON pdin.id_campus = pc.id_campus
                        LEFT JOIN portal_modalidad pmod ON pdin.id_modalidad = pmod.id_modalidad
                        LEFT JOIN portal_duracion pd ON pdin.id_duracion = pd.id_duracion
                        LEFT JOIN portal_creditos pc1 ON pdin.id_creditos = pc1.id_creditos
                        LEFT JOIN portal_acreditacion pa ON pdin.id_acreditacion = pa.id_acreditacion
                        LEFT JOIN portal_orientacion por ON pdin.id_orientacion = por.id_orientacion
                        LEFT JOIN portal_publicacion pp ON pdin.id_publicacion = pp.id_publicacion
                        WHERE pdin.clave_programa=" + clave_programa;
            }
            else
            {
                sql = @"SELECT pcp.nombre,pc.campus,pmod.modalidad,pd.duracion,pc1.creditos,pa.acreditacion,por.orientacion,pp.publicacion
                        FROM portal_cat_programa2 pcp
                        LEFT JOIN portal_dato_informacion pdin ON pdin.id_cp2 = pcp.id_cp2
                        LEFT JOIN portal_campus pc ON pdin.id_campus = pc.id_campus
                        LEFT JOIN portal_modalidad pmod ON pdin.id_modalidad = pmod.id_modalidad
                        LEFT JOIN portal_duracion pd ON pdin.id_duracion = pd.id_duracion
                        LEFT JOIN portal_creditos pc1 ON pdin.id_creditos = pc1.id_creditos
                        LEFT JOIN portal_acreditacion pa ON pdin.id_acreditacion = pa.id_acreditacion
                        LEFT JOIN portal_orientacion por ON pdin.id_orientacion = por.id_orientacion
                        LEFT JOIN portal_publicacion pp ON pdin.id_publicacion = pp.id_publicacion
                        WHERE pdin.id_DIA=" + id_dia;
            }
           
            
            table = dt.EjecutarConsulta(sql);
            table.MoveFirst();
            while (!table.Eof())
            {
                informacion = new Informacion_General();
                // Each column maps to the property of the same meaning; publicacion is stored in
                // Publicado.
                informacion.Nombre = table.Value("nombre");
                informacion.Campus = table.Value("campus");
                informacion.Modalidad = table.Value("modalidad");
                informacion.Duracion = table.Value("duracion");
                informacion.Creditos = table.Value("creditos");
                informacion.Acreditacion = table.Value("acreditacion");
                informacion.Orientacion = table.Value("orientacion");
                informacion.Publicado = table.Value("publicacion");
                informaciones.Add(informacion);
                table.MoveNext();
            }
            return informaciones;
        }
    }
}
