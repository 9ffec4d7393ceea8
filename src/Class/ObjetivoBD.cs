/*
 * Reads a curriculum design's objective, mission, vision and specific-objective texts, and whether
 * a program with a given key has a published design. ObtenerDatosConParametro runs each
 * one-parameter query on the base class's ConexionActiva. publicado and publicado2 run the same
 * lookup without opening a connection, so ConexionActiva must already be set when they are called.
 * Obtener_Objetivo opens and closes the connection itself and packs the first matching row into an
 * Objetivo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccesoABD;
using System.Data;

namespace Portal_Institucional.Class
{
    public class Objetivo
    {
        public String Descripcion { get; set; }

        public String Descripcion_mision { get; set; }

        public String Descripcion_vision { get; set; }

        public String Descripcion_especifico { get; set; }

        public Objetivo()
        {
        }
    }


    public class ObjetivoBD : ControladorConexion
    {

        public ObjetivoBD()
            : base()
        {

        }

        public ObjetivoBD(SqlConnection cnSQL)
            : base(cnSQL)
        {

        }

        public ObjetivoBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        {

        }

        /// <summary>
        /// Runs the query with a single named parameter and returns the filled DataSet, whose first
        /// table holds the rows. A null value is sent as DBNull, so an equality filter on it
        /// matches nothing. The command and adapter are disposed here, while the connection is left
        /// to the base class.
        /// </summary>
        private DataSet ObtenerDatosConParametro(string consulta, SqlTransaction transaccion, string nombreParametro, string valor)
        {
            DataSet ds = new DataSet();
            using (SqlCommand comando = new SqlCommand(consulta, ConexionActiva, transaccion))
            {
                comando.Parameters.AddWithValue(nombreParametro, (object)valor ?? DBNull.Value);
                using (SqlDataAdapter adaptador = new SqlDataAdapter(comando))
                {
                    adaptador.Fill(ds);
                }
            }
            return ds;
        }

        /// <summary>
        /// Returns, as text, the PUBLICADO_OFERTA_EDUCATIVA value of the first published design of
        /// the program with key clave, or an empty string when the program has none.
        /// </summary>
        public string publicado(string clave)
        {
            string consulta = "";
            string datos = "";
            DataSet ds = new DataSet();
            consulta = @"  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA
                                FROM cesc.PROGRAMAS_CE
                                INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA
                                WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            ds = ObtenerDatosConParametro(consulta, TransaccionActiva, "@clave", clave);
            // ID holds the number of matching rows, not an identifier.
            int ID = ds.Tables[0].Rows.Count;
            if (ID > 0)
            {
                datos += ds.Tables[0].Rows[0]["PUBLICADO_OFERTA_EDUCATIVA"].ToString();
            }
            return datos;
        }
        /// <summary>
        /// Runs the same lookup as publicado but returns the ID_PROGRAMA of the first row. With no
        /// ORDER BY, the query does not fix which row comes first when several designs match.
        /// </summary>
        public string publicado2(string clave)
        {
            string consulta = "";
            string datos = "";
            DataSet ds = new DataSet();
            consulta = @"  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA
                                FROM cesc.PROGRAMAS_CE
                                INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA
                                WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            ds = ObtenerDatosConParametro(consulta, TransaccionActiva, "@clave", clave);
            int ID = ds.Tables[0].Rows.Count;
            if (ID > 0)
            {
                datos += ds.Tables[0].Rows[0]["ID_PROGRAMA"].ToString();
            }
            return datos;
        }
        /// <summary>
        /// Builds at most one Objetivo for curriculum design ID. With tipo "1", empty texts get a
        /// placeholder; with "0", they stay null. Any other tipo leaves consulta empty.
        /// </summary>
        public List<Objetivo> Obtener_Objetivo(string ID, string tipo, string clave)
        {
            Objetivo objetivo;
            List<Objetivo> objetivos = new List<Objetivo> { };
            string consulta = "";
            if (tipo == "0")
            {
                consulta = "SELECT DESC_PROGRAMA_OBJETIVOS objs, DESC_PROGRAMA_MISION mision, DESC_PROGRAMA_VISION vision, DESC_PROGRAMA_ESPECIFICOS esp FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = @ID ";
            }
            else if(tipo == "1")
            {
                consulta = "SELECT DESC_PROGRAMA_OBJETIVOS objs, DESC_PROGRAMA_MISION mision, DESC_PROGRAMA_VISION vision, DESC_PROGRAMA_ESPECIFICOS esp FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = @ID ";
            }

            DataSet ds = new DataSet();

            try
            {
                IniciarConexion();
                // No transaction is passed, so the query runs outside TransaccionActiva.
                ds = ObtenerDatosConParametro(consulta, null, "@ID", ID);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    // When no design is found, this returns an empty list, and the finally block
                    // still closes the connection.
                    return objetivos;
                }
                objetivo = new Objetivo();
                // A NULL column comes back as DBNull, whose ToString is empty, so NULL and empty
                // text both take this branch. The same rule repeats for mission, vision and
                // specific objectives.
                if (ds.Tables[0].Rows[0]["objs"].ToString() == "" || ds.Tables[0].Rows[0]["objs"].ToString() == null)
                {
                    if (tipo == "1")
                    {
                        objetivo.Descripcion = "Falta Descripción";
                    }

                }
                else
                {
                    objetivo.Descripcion = ds.Tables[0].Rows[0]["objs"].ToString();
                }

                if (ds.Tables[0].Rows[0]["mision"].ToString() == "" || ds.Tables[0].Rows[0]["mision"].ToString() == null)
                {
                    if (tipo == "1")
                    {
                        objetivo.Descripcion_mision = "Falta Misión";
                    }
                }
                else
                {
                    objetivo.Descripcion_mision = ds.Tables[0].Rows[0]["mision"].ToString();
                }

                if (ds.Tables[0].Rows[0]["vision"].ToString() == "" || ds.Tables[0].Rows[0]["vision"].ToString() == null)
                {
                    if (tipo == "1")
                    {
                        objetivo.Descripcion_vision = "Falta Visión";
                    }
                }
                else
                {
                    objetivo.Descripcion_vision = ds.Tables[0].Rows[0]["vision"].ToString();
                }


                if (ds.Tables[0].Rows[0]["esp"].ToString() == "" || ds.Tables[0].Rows[0]["esp"].ToString() == null)
                {
                    if (tipo == "1")
                    {
                        objetivo.Descripcion_especifico = "Falta Objetivos Específicos";
                    }
                }
                else
                {
                    objetivo.Descripcion_especifico = ds.Tables[0].Rows[0]["esp"].ToString();
                }
                objetivos.Add(objetivo);
            }
            catch (SqlException ex)
            {
                TerminarConexion();
                objetivos = new List<Objetivo>();
            }
            finally
            {
                // Runs on every exit, including the early return and after the catch.
                TerminarConexion();
            }

            return objetivos;
        }
    }

}
