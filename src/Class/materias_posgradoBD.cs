/*
 * Lists the courses of one curriculum design as materias_posgrado objects.
 * Obtener_materias_posgrado opens the connection, runs one query for the design and maps each row.
 * For every row it also calls setnombre, which runs a second query on the same connection and
 * returns "/" plus the course's descriptive-card ID, which is appended to the course name. Only a
 * SqlException is caught; it closes the connection and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccesoABD;
using System.Data;

namespace Portal_Institucional.Class
{
    public class materias_posgradoBD : ControladorConexion
    {

        public materias_posgradoBD()
            : base()
        {

        }

        public materias_posgradoBD(SqlConnection cnSQL)
            : base(cnSQL)
        {

        }

        public materias_posgradoBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        {

        }

        /// <summary>
        /// Runs a one-parameter query on ConexionActiva within the given transaction, sending a
        /// null value as DBNull. The command and adapter are disposed here, but the connection is
        /// not.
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
        /// Looks up the descriptive card whose ID equals the argument and returns "/" followed by
        /// that ID, so "57" gives "/57". With no matching row, or after a SqlException, it returns
        /// "/" alone. It calls IniciarConexion every time it runs.
        /// </summary>
        public string setnombre(string nombre)
        {
            string consulta = "select * from cesc.ENC_CARTAS_DESCRIPTIVAS_CE where ID_CARTA_DESCRIPTIVA = @nombre ";
            DataSet ds = new DataSet();
            string link = "";
            try
            {
                IniciarConexion();
                ds = ObtenerDatosConParametro(consulta, null, "@nombre", nombre);
                // If several rows matched, the last one's ID would be kept.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    link =  row["ID_CARTA_DESCRIPTIVA"].ToString();
                }
                
            }
            catch (SqlException ex)
            {
                TerminarConexion();

            }
            return "/" + link;
        }
        public List<materias_posgrado> Obtener_materias_posgrado(string ID, string tipo)
        {
            materias_posgrado materia;
            List<materias_posgrado> materias = new List<materias_posgrado> { };
            // For subjects linked to the catalog, the key is department plus consecutive, so 'MAT'
            // and 12 give 'MAT-12', and name and credits come from the catalog; otherwise they
            // come from the descriptive card. TIPO_MATERIA takes the detail row's type and falls
            // back to the card's character. The left joins keep detail rows that have neither a
            // catalog course nor a card, with those columns NULL.
            string consulta = @"
    
                                        SELECT mat.ID_MATERIA,
                                        CASE
                                          WHEN mat.ID_MATERIA IS NOT NULL
                                          THEN
                                           mat.materia_depto + '-'+ CAST (mat.materia_consecutivo AS VARCHAR (4))
                                           ELSE
                                           carta.CLAVE_MATERIA
                                        END AS CVE_MATERIA,
                                        CASE
                                          WHEN mat.ID_MATERIA IS NOT NULL THEN mat.DESC_LARGO
                                           ELSE carta.NOMBRE_MATERIA
                                           END
                                        AS DESC_LARGO,
                                        CASE
                                           WHEN mat.ID_MATERIA IS NOT NULL THEN mat.CREDITOS_TOTALES
                                           ELSE carta.CREDITOS
                                        END
                                          CREDITOS_TOTALES,
                                        COALESCE(DETENC.TIPO_MATERIA, carta.CARACTER,detenc.TIPO_MATERIA) TIPO_MATERIA
                                        ,detenc.nivel --Solo se utiliza en licenciatura
                                        , EJE.EJE --Solo se utiliza en posgrados
                                        ,detenc.SEMESTRE
                                        ,ID_ESTATUS
                                        ,carta.ID_CARTA_DESCRIPTIVA
 
                                        FROM cesc.DET_DISENO_CURRICULAR_MATERIAS_CE detenc
                                        LEFT JOIN cesc.MATERIAS_CE mat ON detenc.ID_MATERIA = mat.ID_MATERIA
                                        LEFT JOIN cesc.DEPARTAMENTOS_CE dep ON dep.ID_DEPARTAMENTO = mat.ID_DEPARTAMENTO
                                        LEFT JOIN cesc.ENC_CARTAS_DESCRIPTIVAS_CE carta ON carta.ID_CARTA_DESCRIPTIVA =detenc.ID_CARTA_DESCRIPTIVA
                                        LEFT JOIN cesc.DEPARTAMENTOS_CE dep_carta ON dep_carta.ID_DEPARTAMENTO = carta.ID_DEPARTAMENTO
                                        LEFT JOIN cesc.DET_DISENO_CURRICULAR_EJE_CE EJE ON detenc.ID_EJE = EJE.ID_EJE
                                        WHERE detenc.ID_DISENO_CURRICULAR = @ID";
            DataSet ds = new DataSet();

            try
            {
                IniciarConexion();
                ds = ObtenerDatosConParametro(consulta, null, "@ID", ID);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    materia = new materias_posgrado();
                    // Nombre starts null and += treats null as empty. A course 'Calculo' with card
                    // 57 ends up as 'Calculo/57', and one whose card lookup finds nothing ends up
                    // as 'Calculo/'.
                    materia.Nombre += row["DESC_LARGO"].ToString();
                    materia.Nombre += setnombre(row["ID_CARTA_DESCRIPTIVA"].ToString());
                    materia.Tipo += row["TIPO_MATERIA"].ToString();
                    materia.Creditos += row["CREDITOS_TOTALES"].ToString();

                    // For NULL or empty axis text, Eje becomes "No Tiene Ejes" when tipo is "1"
                    // and otherwise stays null.
                    if (row["EJE"].ToString() == "" || row["EJE"].ToString() == null)
                    {
                        if (tipo == "1")
                        {
                            materia.Eje += "No Tiene Ejes";
                        }
                    }
                    else
                    {
                        materia.Eje += row["EJE"].ToString();
                    }
                    materia.Semestre += row["SEMESTRE"].ToString();
                    materia.Aprobada += row["ID_ESTATUS"].ToString();
                    materias.Add(materia);
                }
            }
            catch (SqlException ex)
            {
                TerminarConexion();
                // Rows mapped before the failure are discarded, so the caller gets all courses or
                // none.
                materias = new List<materias_posgrado>();
            }

            return materias;
        }
    }
}
