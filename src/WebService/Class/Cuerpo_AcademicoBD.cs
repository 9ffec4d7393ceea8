/*
 * Reads every agenda_academicos row with a non-empty clave_nivel, joined to its institute name,
 * into Cuerpo_Academico objects for Service.Cuerpos_Academicos.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class Cuerpo_AcademicoBD
    {
        public List<Cuerpo_Academico> Obtener_Cuerpos_Academicos()
        {
            List<Cuerpo_Academico> cc_aa = new List<Cuerpo_Academico>();
            Cuerpo_Academico cc;
            var sql = "SELECT ncin.nombre AS instituto, naa.nombre_corto, naa.nombre, naa.clave_nivel FROM agenda_academicos naa INNER JOIN nuevo_catalogo_instituto ncin ON naa.clave_instituto = ncin.ncin_id WHERE naa.clave_nivel <> ''";

            DataClass accesodata = new DataClass();
            DataTable lst_cc = accesodata.EjecutarConsulta(sql);
            // A null result gives an empty list instead of an exception.
            if (lst_cc != null)
            {
                lst_cc.MoveFirst();

                while (!lst_cc.Eof())
                {
                    cc = new Cuerpo_Academico();
                    cc.Instituto = lst_cc.Value("instituto");
                    // nombre_corto goes into Nombre_Cuerpo_Academico and clave_nivel into Estatus.
                    cc.Nombre_Cuerpo_Academico = lst_cc.Value("nombre_corto");
                    cc.Nombre = lst_cc.Value("nombre");
                    cc.Estatus = lst_cc.Value("clave_nivel");
                    cc_aa.Add(cc);
                    lst_cc.MoveNext();
                }
            }

            return cc_aa;
        }
    }
}
