/*
 * Reads every row of portal_ddi_docentes, in query order, into Docentes_disenio_grafico objects
 * that Service.Docentes_disenio_grafico turns into table rows.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Docentes_disenio_graficoBD
    {

        public List<Docentes_disenio_grafico> Obtener_Proyectos()
        {
            List<Docentes_disenio_grafico> docentes = new List<Docentes_disenio_grafico>();
            Docentes_disenio_grafico docente;
            var sql = "SELECT nombre, nivel_estudio, nivel_sni, lineas, instituto, usuario FROM portal_ddi_docentes";

            DataClass accesodata = new DataClass();
            DataTable lst_docentes = accesodata.EjecutarConsulta(sql);

            // A null result returns an empty list. Otherwise the cursor runs from MoveFirst to
            // Eof, copying six columns by name into their properties.
            if (lst_docentes != null)
            {
                lst_docentes.MoveFirst();

                while (!lst_docentes.Eof())
                {
                    docente = new Docentes_disenio_grafico();
                    docente.Nombre =  lst_docentes.Value("nombre");
                    docente.Nivel_sni = lst_docentes.Value("nivel_sni");
                    docente.Instituto = lst_docentes.Value("instituto");
                    docente.Lineas = lst_docentes.Value("lineas");
                    docente.Nivel_estudio = lst_docentes.Value("nivel_estudio");
                    // Values are copied as stored, with no trimming or conversion.
                    docente.Usuario = lst_docentes.Value("usuario");
                    docentes.Add(docente);
                    lst_docentes.MoveNext();
                }
            }
            return docentes;
        }
    }
}
