/*
 * Reads products that have a non-empty cpt_urls and a director row whose rol is 'Director
 * Principal' or 'Asesor'. It returns them as Productos_Posgrado objects for
 * Service.Productos_posgrado.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Productos_PosgradoBD
    {
        public List<Productos_Posgrado> Obtener_Productos_Posgrado()
        {
            List<Productos_Posgrado> productos = new List<Productos_Posgrado>();
            Productos_Posgrado producto;
            // The query groups by cpt_nombre_prod, so products sharing a title collapse into one
            // row. STRING_AGG builds the director column as HTML from <b>, <br> and &nbsp; pieces,
            // and the row keeps it as markup.
            var sql = "SELECT cpt.cpt_nombre_prod AS titulo, pt.pte_clave AS tipo, ed.ed_autores AS estudiante, STRING_AGG('<b>Director(es) o심sesor(es) del Trabajo: </b>',idd.apaterno,'&nbsp;',idd.amaterno,'&nbsp;',idd.nombre,'<br><b>Curso: </b>',ed.clave_programa_educativo,' ',pe.Cve_Programa_Educativo,'','') AS director, pe.Nombre_Programa_Educativo AS programa, cpt.cpt_urls AS uri, bar.nombre_archivo AS archivo FROM vPPosgrado_PTEs pt LEFT join vPPosgrado_ProductoTipoNombres cpt on pt.id=cpt.id_tipo_prod LEFT join vPPosgrado_Tesis ed on pt.id=ed.id_nombre_prod LEFT join vPCat_ProductosEducativos pe on ed.clave_programa_educativo=pe.Id_SII_Programa_Educativo LEFT join(select id_nombre_prod, STRING_AGG('<br>', apaterno, '&nbsp', amaterno, '&nbsp', nombre) as director, rol from vPPosgrado_Tesis_Director GROUP BY id_nombre_prod, rol) AS idd on cpt.id=idd.id_nombre_prod left join bancoarchivos bar on cpt.cpt_urls = bar.idarchivo WHERE pt.pte_clave IS NOT NULL AND cpt.cpt_urls<>'' AND (idd.rol='Director Principal' or idd.rol='Asesor') GROUP BY cpt_nombre_prod";

            DataClass accesodata = new DataClass();
            DataTable lst_productos = accesodata.EjecutarConsulta(sql);
            // A null result returns an empty list.
            if (lst_productos != null)
            {
                lst_productos.MoveFirst();

                while (!lst_productos.Eof())
                {
                    producto = new Productos_Posgrado();
                    producto.Titulo = lst_productos.Value("titulo");
                    producto.Tipo = lst_productos.Value("tipo");
                    producto.Estudiante = lst_productos.Value("estudiante");
                    producto.Director = lst_productos.Value("director");
                    producto.Programa = lst_productos.Value("programa");
                    // Uri holds cpt_urls; Service drops rows where it is empty.
                    producto.Uri = lst_productos.Value("uri");
                    productos.Add(producto);
                    lst_productos.MoveNext();
                }
            }

            return productos;
        }
    }
}
