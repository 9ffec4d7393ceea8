/*
 * Builds one Procesos_Activos from procesosactivos.json in the application base directory by plain
 * string splitting rather than a JSON parser. Names and urls from the parsed objects are joined
 * with '&' into a single record.
 */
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
                // A missing or unreadable file throws an IO exception, not a SqlException, so it
                // escapes this method after finally runs.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(AppDomain.CurrentDomain.BaseDirectory + "procesosactivos.json"))
                {
                    jsontxt = sr.ReadToEnd();
                }
                elTipo = new Procesos_Activos();
                    
                    string[] objetos = jsontxt.Split('{');
                    string[] campos= new string[0];
                    string[] partes_nombre= new string[0];
                    string nombres = "";
                    string[] partes_url= new string[0];
                    string urls = "";
                    // Starting at index 2 skips the text before the first '{' and the segment
                    // right after it. In each later segment, comma fields 1 and 2 are split on '"'
                    // and piece 3 is kept: "key":"X" splits into "", key, :, X, so X is taken.
                    // Fewer than three comma fields, or a comma inside a value, throws or shifts
                    // the fields.
                    for (int i = 2; i <= objetos.Length - 1; i++)
                    {
                     campos = objetos[i].Split(',');
                     partes_nombre = campos[1].Split('"');
                     partes_url = campos[2].Split('"');
                        nombres += partes_nombre[3];
                        urls += partes_url[3];
                        nombres += "&";
                        urls += "&";
                    }
                // Two objects give Nombre "A&B&": each value is followed by '&', the last one
                // included; the remaining fields get fixed text.
                elTipo.id = "";
                    elTipo.Nombre = nombres;
                   elTipo.url = urls;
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
