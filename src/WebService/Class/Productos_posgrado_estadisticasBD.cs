/*
 * Counts tesis, tesina and trabajo recepcional entries in one aggregate query and returns them as
 * Productos_posgrado_estadisticas for both statistics methods in Service.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Productos_posgrado_estadisticasBD
    {

        public List<Productos_posgrado_estadisticas> Obtener_Productos_posgrado_estadisticas()
        {
            List<Productos_posgrado_estadisticas> productos = new List<Productos_posgrado_estadisticas>();
            Productos_posgrado_estadisticas productos_posgrado;
            // The inner query counts matches per pte_clave in three views through LEFT JOINs, and
            // the outer query sums those counts into T, Ti and TR as a single row. The three joins
            // share cpt.id, so a product with 2 tesis rows and 3 tesina rows counts 6 in each
            // column.
            var sql = "SELECT sum(Tesis) as T, sum(Tesinas) as Ti, sum(Trabajo_recepcional) as TR from( SELECT pt.pte_clave AS tipo, COUNT(ed.id_nombre_prod)AS Tesis, COUNT(es.id_nombre_prod) AS Tesinas, COUNT(er.id_nombre_prod) AS Trabajo_recepcional FROM vPPosgrado_PTEs pt LEFT join vPPosgrado_ProductoTipoNombres cpt on pt.id=cpt.id_tipo_prod LEFT join vPPosgrado_Tesis ed on cpt.id=ed.id_nombre_prod LEFT join vPPosgrado_Tesinas es on cpt.id=es.id_nombre_prod LEFT join vPPosgrado_TrabajoRecepcional er on cpt.id=er.id_nombre_prod WHERE pt.pte_clave IS NOT NULL GROUP BY pt.pte_clave) a";

            DataClass accesodata = new DataClass();
            DataTable lst_productos = accesodata.EjecutarConsulta(sql);
            // A null result gives an empty list, which leaves Service with empty counts.
            if (lst_productos != null)
            {
                lst_productos.MoveFirst();
                while (!lst_productos.Eof())
                {
                    productos_posgrado = new Productos_posgrado_estadisticas();
                    productos_posgrado.numero_tesis = lst_productos.Value("T");
                    productos_posgrado.numero_tesinas = lst_productos.Value("Ti");
                    productos_posgrado.numero_trabajos = lst_productos.Value("TR");
                    productos.Add(productos_posgrado);
                    lst_productos.MoveNext();
                }
            }

            return productos;
        }
    }
}
