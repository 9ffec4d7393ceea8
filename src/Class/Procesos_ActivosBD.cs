using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;

namespace Portal_Institucional.Class
{
    public class Procesos_ActivosBD : ControladorConexion
    {
        public Procesos_ActivosBD() { }
        public Procesos_ActivosBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Procesos_ActivosBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        public List<Procesos_Activos> Obtener_Procesos_Activos()
        {
            Procesos_Activos elTipo;
            List<Procesos_Activos> losTipos = new List<Procesos_Activos>();
            System.Data.DataSet Ds_Tipos = new DataSet();
            try
            {
                IniciarConexion();
                string jsontxt;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(AppDomain.CurrentDomain.BaseDirectory + "procesosactivos.json"))
                {
                    jsontxt = sr.ReadToEnd();
                }
                elTipo = new Procesos_Activos();
                    
                    string[] char1 = jsontxt.Split('{');
                    string[] char2= new string[0];
                    string[] char3= new string[0];
                    string char4 = "";
                    string[] char5= new string[0];
                    string char6 = "";
                    for (int i = 2; i <= char1.Length - 1; i++)
                    {
                     char2 = char1[i].Split(',');
                     char3 = char2[1].Split('"');
                     char5 = char2[2].Split('"');
                        char4 += char3[3];
                        char6 += char5[3];
                        char4 += "&";
                        char6 += "&";
                    }
                elTipo.id = "";
                    elTipo.Nombre = char4;
                   elTipo.url = char6;
                    elTipo.publico = "proceso1";
                elTipo.fecha_inicio = "proceso1";
                elTipo.fecha_fin = "proceso1";
                losTipos.Add(elTipo);
                TerminarConexion();


            }
            catch (SqlException Ex)
            {
                TerminarConexion();
                losTipos = new List<Procesos_Activos>();
            }
            finally
            {
                TerminarConexion();
            }
            return losTipos;
        }
    }
    }
