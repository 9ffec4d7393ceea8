/*
 * Reads the mission, vision, general objective and specific objectives text for one program from
 * portal_objetivo and its description tables. It returns one Objetivo per row for Service.Objetivo
 * to render.
 */
using AccesoDatos;
using System.Collections.Generic;
using System.Web;

namespace Portal_Institucional.Class
{
    public class ObjetivoBD
    {
        /// <summary>
        /// One DataClass per ObjetivoBD instance, reused by every call on it.
        /// </summary>
        DataClass dt = new DataClass();
        public List<Objetivo> Obtener_Objetivo(string id, string tipo, string clave)
        {
            List<Objetivo> objetivos = new List<Objetivo>();
            Objetivo objetivo;
            string sql;
            DataTable table;
            long id_dia;
            // Non-numeric id becomes 0. Both tipo branches build the same query filtered by
            // b.id_DIA, so only id affects the result.
            long.TryParse(id, out id_dia);
            if (tipo == "1")
            {
                // The LEFT JOINs keep an objective when a mission, vision or specific description
                // is missing. The WHERE on b.id_DIA still drops objectives with no
                // portal_dato_objetivo match.
                sql = @"SELECT a.descripcion,desm.descripcion_mision, desvs.descripcion_vision, desesp.descripcion_especific 
                        FROM portal_objetivo a
                        LEFT JOIN portal_dato_objetivo b ON a.id_do = b.id_do
                        LEFT JOIN portal_descripcion_mision desm ON b.id_descripcion_mision = desm.id_descripcion_mision
                        LEFT JOIN portal_descripcion_vs desvs ON b.id_descripcion_vs = desvs.id_descripcion_vs
                        LEFT JOIN portal_descripcion_especific desesp ON b.id_descripcion_espe= desesp.id_descripcion_espe
                        WHERE b.id_DIA=" + id_dia;

            }
            else
            {
                sql = @"SELECT a.descripcion,desm.descripcion_mision, desvs.descripcion_vision, desesp.descripcion_especific
                        FROM portal_objetivo a
                        LEFT JOIN portal_dato_objetivo b ON a.id_do = b.id_do
                        LEFT JOIN portal_descripcion_mision desm ON b.id_descripcion_mision = desm.id_descripcion_mision
                        LEFT JOIN portal_descripcion_vs desvs ON b.id_descripcion_vs = desvs.id_descripcion_vs
                        LEFT JOIN portal_descripcion_especific desesp ON b.id_descripcion_espe= desesp.id_descripcion_espe
                        WHERE b.id_DIA=" + id_dia;
            }


            table = dt.EjecutarConsulta(sql);
            table.MoveFirst();
            while (!table.Eof())
            {
                objetivo = new Objetivo();
                objetivo.Descripcion_mision = table.Value("descripcion_mision");
                objetivo.Descripcion_vision = table.Value("descripcion_vision");
                objetivo.Descripcion = table.Value("descripcion");
                // The column descripcion_especific fills Descripcion_especifico.
                objetivo.Descripcion_especifico = table.Value("descripcion_especific");

                objetivos.Add(objetivo);
                table.MoveNext();
            }
            return objetivos;
        }
    }
}
