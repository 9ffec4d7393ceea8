/*
 * Sums the Proyectos_financiados and Proyectos_SinFinanciamiento columns in one aggregate query
 * and returns the result as Numero_proyectos objects, which Service.Numero_proyectos joins as
 * 'pf,spf'.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Numero_proyectosBD
    {

        public List<Numero_proyectos> Obtener_Productos()
        {
            List<Numero_proyectos> proyectos = new List<Numero_proyectos>();
            Numero_proyectos cantidad_proyectos;

            // The inner query keeps projects whose npl_nombre is neither NULL nor empty and whose
            // npl_borrado is 0, one row per npl_id through GROUP BY. The outer SELECT sums over
            // that derived table and has no GROUP BY, so it produces exactly one row.
            var sql = "SELECT sum(Proyectos_financiados) as pf, sum(Proyectos_SinFinanciamiento) as spf from( SELECT np.npl_id, np.npl_nombre, ncai.ncai_area, np.npl_calidad, np.npl_duracion, ncfp.nfp_fondo_procedencia, ncp.ncp_papel, np.npl_inicio, nce.npe_estatus, mtpr.mtpr_tipo_proyecto, np.npl_fecsometida, np.npl_antecedentesobservcenid, ncte.nte_estatus_financiamiento, nia.nia_areaintegrante, np.npl_institutoprogramaedu, np.auto_log, np.npl_aclaracionfondo, np.npl_moduf, idc.idc_institutodependencia, ntc.ntc_tipocentro, npr.npr_poa, nce.npe_posterga_cancela FROM nuevo_proyectos_lgac np LEFT JOIN nuevo_catalogo_areas_inv ncai ON np.ncai_id=ncai.ncai_id LEFT JOIN nuevo_catalogo_fondos_proced ncfp ON np.nfp_id=ncfp.nfp_id LEFT JOIN nuevo_catalogo_papel ncp ON np.ncp_id=ncp.ncp_id LEFT JOIN nuevo_catalogo_estatus nce ON np.npe_id=nce.npe_id LEFT JOIN mant_tipo_proyecto_reg mtpr ON np.mtpr_id=mtpr.mtpr_id LEFT JOIN nuevo_catalogo_estatus_financiamiento ncte ON np.nte_id = ncte.nte_id LEFT JOIN nuevo_intc_areasintegrantes nia ON np.nia_id = nia.nia_id LEFT JOIN inv_dependencias_catalogo idc ON np.idc_id=idc.idc_id LEFT JOIN nuevo_tipos_centros ntc ON np.ntc_id=ntc.ntc_id LEFT JOIN nuevo_productos_relacionados npr ON np.npl_id=npr.npl_id WHERE np.npl_nombre IS NOT NULL AND np.npl_nombre<>'' AND np.npl_borrado = 0 GROUP BY np.npl_id) a";

            DataClass accesodata = new DataClass();
            DataTable lst_numero_proyectos = accesodata.EjecutarConsulta(sql);

            // A null result gives an empty list, and Service.Numero_proyectos then returns an
            // empty string.
            if (lst_numero_proyectos != null)
            {
                lst_numero_proyectos.MoveFirst();

                while (!lst_numero_proyectos.Eof())
                {
                    cantidad_proyectos = new Numero_proyectos();
                    // pf and spf stay as text; no numeric conversion happens here.
                    cantidad_proyectos.proyectos_financiados = lst_numero_proyectos.Value("pf");
                    cantidad_proyectos.proyectos_sin_financiamiento = lst_numero_proyectos.Value("spf");
                    proyectos.Add(cantidad_proyectos);
                    lst_numero_proyectos.MoveNext();
                }
            }

            return proyectos;
        }
    }
}
