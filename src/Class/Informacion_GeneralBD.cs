/*
 * Reads a curriculum design's general data and packs it into one Informacion_General for display.
 * Obtener_Informacion_General calls IniciarConexion, reads the header row, then calls institutos
 * and orientacion. Those helpers build their own ObtenerDatosSQL on ConexionActiva and
 * TransaccionActiva, so they depend on the connection already started by the caller; publicado and
 * publicado2 use the same pattern for lookups by program key. Every identifier reaches SQL only
 * after ValorNumericoSQL turns it into digits or the word NULL. Blank columns become the text "no
 * tiene", and a SqlException yields an empty list instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;

using AccesoABD;

namespace Portal_Institucional.Class
{
    public class Informacion_GeneralBD : ControladorConexion
    {
        public Informacion_GeneralBD() : base()
        {
            // Constructor sin llamar a constructor de la clase base
        }

        public Informacion_GeneralBD(SqlConnection cnSQL) : base(cnSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual con la clase ControladorConexion
        }

        public Informacion_GeneralBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual junto con las transacciones existentes, con las clases ControladorConexion y ControladorTransaccion
        }

        /// <summary>
        /// Renders an id as a SQL numeric literal. The text is parsed as a long with invariant
        /// culture, which allows surrounding whitespace and a leading sign, and is printed back in
        /// canonical form, so " 42 " becomes 42 and "-7" stays -7. Null, empty, non-numeric or
        /// out-of-range text such as "12a" gives the word NULL; an equality test against NULL
        /// matches no rows, so the callers then take their empty-result branch.
        /// </summary>
        private static string ValorNumericoSQL(string valor)
        {
            long numero;
            if (long.TryParse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture, out numero))
            {
                return numero.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        /// <summary>
        /// Builds a comma-separated list of campus display names for a curriculum design, one entry
        /// per row of the campus table, and returns an empty string when there are no rows.
        /// </summary>
        public string institutos(string num)
        {
            string nombre = "";

            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            // The query has no ORDER BY, so the order of the names follows the order in which the
            // database returns the rows.
            string query = "select CAMPUS from cesc.DET_DISENO_CURRICULAR_CAMPUS_IMPARTE_CE where ID_DISENO_CURRICULAR = " + ValorNumericoSQL(num) + " ";
            salida = objODS.ObtenerDatosDS(query);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                for (int i = 0; i < filas; i++)
                {

                    // Codes are matched by substring, and the branch order decides overlaps:
                    // "CUDA" and "ICUA" both contain "CU", so the generic "CU" test has to stay
                    // last or those rows would get its name. A row that matches no code still
                    // appends the separator below.
                    if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("CG"))
                    {
                        nombre += "División Multidisciplinaria Nuevo Casas Grandes";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("CUDA"))
                    {
                        nombre += "Centro Universitario de Artes";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("IADA"))
                    {
                        nombre += "Instituto de Arquitectura, Diseño y Arte";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("ICB"))
                    {
                        nombre += "Instituto de Ciencias Biomédicas";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("ICSA"))
                    {
                        nombre += "Instituto de Ciencias Sociales y Administración";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("ICUA"))
                    {
                        nombre += "División Multidisciplinaria Cuauhtémoc";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("IIT"))
                    {
                        nombre += "Instituto de Ingeniería y Tecnología";
                    }
                    else if (salida.Tables[0].Rows[i]["CAMPUS"].ToString().Contains("CU"))
                    {
                        nombre += "Ciudad Universitaria";
                    }
                    else
                    {
                    }
                    nombre += ", ";
                }
                // Each row appended ", ", so the last two characters are always that separator;
                // for example, two rows give "A, B, " and trimming leaves "A, B". This is reached
                // only when at least one row exists, so Length is at least 2.
                nombre = nombre.Substring(0, nombre.Length - 2);
                
            }
            else
            {
            }

            return nombre;
        }

        /// <summary>
        /// Returns the orientation-field description from the first row for the design, or an empty
        /// string when there is none. The inner JOIN means that a header whose ID_CAMPO_ORIENTACION
        /// has no match in CAMPOS_ORIENTACION_CE also yields no row.
        /// </summary>
        public string orientacion(string num)
        {
            string nombre = "";
            
            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            string query = @"SELECT EDC.NOMBRE_PROYECTO, CO.DESC_CAMPO_ORIENTACION
                                    FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE EDC
                                    JOIN cesc.CAMPOS_ORIENTACION_CE CO ON EDC.ID_CAMPO_ORIENTACION = CO.ID_CAMPO_ORIENTACION where ID_DISENO_CURRICULAR = " + ValorNumericoSQL(num) + " ";
            salida = objODS.ObtenerDatosDS(query);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                nombre += salida.Tables[0].Rows[0]["DESC_CAMPO_ORIENTACION"].ToString();
            }
            
            return nombre;
        }

        /// <summary>
        /// Looks up program headers by numeric program key, limited to PUBLICADO_OFERTA_EDUCATIVA =
        /// 1, and returns that column from the first row. It returns an empty string when the key
        /// is not numeric or nothing is published; the variable nombre holds the query text, not a
        /// name.
        /// </summary>
        public string publicado(string clave)
        {
            string nombre = "";
            string id = "";
            
            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            nombre = @"  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA
                                FROM cesc.PROGRAMAS_CE
                                INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA
                                WHERE CVE_PROGRAMA = " + ValorNumericoSQL(clave) + " and PUBLICADO_OFERTA_EDUCATIVA = 1";
            salida = objODS.ObtenerDatosDS(nombre);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                id += salida.Tables[0].Rows[0]["PUBLICADO_OFERTA_EDUCATIVA"].ToString();
            }
            
            return id;
        }

        /// <summary>
        /// Runs the same published-program query as publicado but returns ID_PROGRAMA from the
        /// first row. When several published designs share one program key, the query has no ORDER
        /// BY, so which row comes first is not fixed.
        /// </summary>
        public string publicado2(string clave)
        {
            string nombre = "";
            string id = "";
            
            System.Data.DataSet salida = new System.Data.DataSet();
            ObtenerDatosSQL objODS = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

            nombre = @"  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA
                                FROM cesc.PROGRAMAS_CE
                                INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA
                                WHERE CVE_PROGRAMA = " + ValorNumericoSQL(clave) + " and PUBLICADO_OFERTA_EDUCATIVA = 1";
            salida = objODS.ObtenerDatosDS(nombre);

            int filas = salida.Tables[0].Rows.Count;
            if (filas > 0)
            {
                id += salida.Tables[0].Rows[0]["ID_PROGRAMA"].ToString();
            }
            
            return id;
        }

        /// <summary>
        /// Returns at most one Informacion_General for the design ID: an empty list when no header
        /// row exists or a SqlException occurs. The two accepted tipo values, "0" and "1", run the
        /// same header query; any other value leaves the query text empty.
        /// </summary>
        public List<Informacion_General> Obtener_Informacion_General(string ID, string tipo, string clave)
        {
            Informacion_General Objeto_traer;
            List<Informacion_General> informacion = new List<Informacion_General>();
            string string_SQL = "";
            string pub = "";

            if (tipo == "0")
            {
                string_SQL = @"SELECT NOMBRE_PROYECTO, CAMPUS, DESC_ORIENTACION_MODALIDAD, DURACION_PROGRAMA, VALOR_CREDITOS FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = " + ValorNumericoSQL(ID) + " ";
            }
            else if (tipo == "1")
            {
                string_SQL = @"SELECT NOMBRE_PROYECTO, CAMPUS, DESC_ORIENTACION_MODALIDAD, DURACION_PROGRAMA, VALOR_CREDITOS FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE enc.ID_DISENO_CURRICULAR = " + ValorNumericoSQL(ID) + " ";
            }

            DataSet dataset = new DataSet();
            DataSet datasetAC = new DataSet();

            try
            {
                IniciarConexion();

                ObtenerDatosSQL _ObtenerDatosSQL = new ObtenerDatosSQL(ConexionActiva);

                //Obtener información del programa
                dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL);

                // No header row means no object is built; the early return still passes through
                // finally, which calls TerminarConexion again.
                if (dataset.Tables[0].Rows.Count == 0)
                {
                    TerminarConexion();
                    return informacion;
                }

                Objeto_traer = new Informacion_General();
                //DISEÑO CURRICULAR
                if (dataset.Tables[0].Rows[0]["NOMBRE_PROYECTO"].ToString() == "")
                {
                    // ToString on a DBNull column gives an empty string, so NULL and blank values
                    // both take the "no tiene" branch. The same rule applies to each header column
                    // below.
                    Objeto_traer.Nombre = "no tiene";
                }
                else
                {
                    Objeto_traer.Nombre = dataset.Tables[0].Rows[0]["NOMBRE_PROYECTO"].ToString();
                }
                // These helpers run on the connection started above and query by ID rather than
                // reading this dataset. A design with no campus rows therefore gets an empty
                // Campus, not "no tiene".
                Objeto_traer.Campus = institutos(ID);
                Objeto_traer.Orientacion = orientacion(ID);
                if (dataset.Tables[0].Rows[0]["DESC_ORIENTACION_MODALIDAD"].ToString() == "")
                {
                    Objeto_traer.Modalidad = "no tiene";
                }
                else
                {
                    Objeto_traer.Modalidad = dataset.Tables[0].Rows[0]["DESC_ORIENTACION_MODALIDAD"].ToString();
                }
                if (dataset.Tables[0].Rows[0]["DURACION_PROGRAMA"].ToString() == "")
                {
                    Objeto_traer.Duracion = "no tiene";
                }
                else
                {
                    Objeto_traer.Duracion = dataset.Tables[0].Rows[0]["DURACION_PROGRAMA"].ToString();
                }
                if (dataset.Tables[0].Rows[0]["VALOR_CREDITOS"].ToString() == "")
                {
                    Objeto_traer.Creditos = "no tiene";
                }
                else
                {
                    Objeto_traer.Creditos = dataset.Tables[0].Rows[0]["VALOR_CREDITOS"].ToString();
                }
                //ACREDITACION

                if (datasetAC.Tables.Count > 0)
                {
                    if (datasetAC.Tables[0].Rows.Count > 0)
                    {
                        if (dataset.Tables[0].Rows[0]["ORGANISMO_ACREDITADOR"].ToString() == "")
                        {
                            Objeto_traer.Acreditacion = "no tiene";
                        }
                        else
                        {
                            Objeto_traer.Acreditacion = dataset.Tables[0].Rows[0]["ORGANISMO_ACREDITADOR"].ToString();
                        }
                    }
                }

                Objeto_traer.Publicado = pub;

                informacion.Add(Objeto_traer);
                
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught; it discards anything collected and returns an empty
                // list, while other exceptions propagate after the finally block.
                TerminarConexion();

                informacion = new List<Informacion_General>();
            }
            finally
            {
                TerminarConexion();
            }

            return informacion;
        }

    }
}
