/*
 * Looks up a person in the privorix schema and returns matches as Derechohabiente_Sm objects. It
 * queries clines once for each hmcnio value from 01 to 14 and adds one record for every value that
 * returns data. The first value that returns no columns triggers a single name search in
 * personalcne and ends the loop.
 */
using AccesoDatos;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    public class Derechohabiente_SmBD
    {
        /// <summary>
        /// id must not be null: the clines query upper-cases and trims it, which throws
        /// NullReferenceException on null. The name search uses id as given, escaped, inside a LIKE
        /// '%…%' pattern.
        /// </summary>
        public List<Derechohabiente_Sm> Obtener_Derechohabiente_Sm(string id)
        {
            List<Derechohabiente_Sm> derechohabiente_sms = new List<Derechohabiente_Sm>();
            Derechohabiente_Sm derechohabiente_sm;
            string sql = "";
            //Se verifica primero que sea un docente
            for (int i = 1; i <= 14; i++)
            {
                // hmcnio is compared as two-digit text: i = 3 gives '03' and i = 12 gives '12'.
                if (i < 10)
                {
                    sql = sql = "Select cvedh,d1,hmcnio,hmt1,affho,professions from privorix.clines where d1 = '" + MySqlHelper.EscapeString(id.ToUpper().Trim()) + "' and hmcnio = '0" + i + "'";
                }
                else
                {
                    sql = sql = "Select cvedh,d1,hmcnio,hmt1,affho,professions from privorix.clines where d1 = '" + MySqlHelper.EscapeString(id.ToUpper().Trim()) + "' and hmcnio = '" + i + "'";
                }
                DataClass accesodata = new DataClass();
                DataTable lst_usuarios;
                lst_usuarios = accesodata.EjecutarStoredProcedure(sql);
                // A result with no columns counts as no match for this hmcnio value.
                if (lst_usuarios.Columns() == 0)
                {
                    //Si no entro a este if entonce no es docente
                    sql = "Select CONCAT(cvepd,0,numpd) cvedh,nombre d1,tippd,nivpd,fecinpd,professions from privorix.personalcne a INNER JOIN personalnombre b ON a.cvepd=b.cvepdn where nombre like '%" + MySqlHelper.EscapeString(id) + "%' and tipts = 0";
                    accesodata = new DataClass();
                    lst_usuarios = accesodata.EjecutarStoredProcedure(sql);
                    lst_usuarios.MoveFirst();
                    // A new record is created, but it is added only when the name search returns
                    // columns; otherwise this pass adds nothing.
                    derechohabiente_sm = new Derechohabiente_Sm();
                    if (lst_usuarios.Columns() > 0)
                    {
                        //Derechohabiente si es administrativo
                        derechohabiente_sm.Nombre = lst_usuarios.Value("d1");
                        derechohabiente_sm.Cve_dh = lst_usuarios.Value("cvedh");
                        derechohabiente_sm.Cve_pd = lst_usuarios.Value("tippd");
                        derechohabiente_sm.Cve_ts = lst_usuarios.Value("nivpd");
                        derechohabiente_sm.Mes = lst_usuarios.Value("hmcnio");
                        derechohabiente_sm.Tipo_trabajador = lst_usuarios.Value("hmt1");
                        derechohabiente_sm.Servicio = lst_usuarios.Value("fecinpd");
                        derechohabiente_sm.universidad = lst_usuarios.Value("professions");
                        derechohabiente_sm.saldovigente = "0.40";
                        derechohabiente_sms.Add(derechohabiente_sm);
                    }
                    else
                    {
                        //Si esta vacio la segunda parte de busqueda, quiere decir que no esta en docente y no es administrativo
                    }
                    // Setting i to 14 lets the loop's i++ end it after this pass, so the name
                    // search runs at most once.
                    i = 14;
                }
                else
                {
                    //Es docente
                    lst_usuarios.MoveFirst();

                    derechohabiente_sm = new Derechohabiente_Sm();
                    derechohabiente_sm.Nombre = lst_usuarios.Value("d1");
                    derechohabiente_sm.Cve_dh = lst_usuarios.Value("cvedh");
                    // Records found in clines get fixed Cve_pd '4' and Cve_ts '2', with Servicio
                    // from affho. Name-search records take these fields from tippd, nivpd and
                    // fecinpd.
                    derechohabiente_sm.Cve_pd = "4";
                    derechohabiente_sm.Cve_ts = "2";
                    derechohabiente_sm.Mes = lst_usuarios.Value("hmcnio");
                    derechohabiente_sm.Tipo_trabajador = lst_usuarios.Value("hmt1");
                    derechohabiente_sm.Servicio = lst_usuarios.Value("affho");
                    derechohabiente_sm.universidad = lst_usuarios.Value("professions");
                    derechohabiente_sm.saldovigente = "0.40";
                    derechohabiente_sms.Add(derechohabiente_sm);
                }
            }

            

            return derechohabiente_sms;
        }
    }
}
