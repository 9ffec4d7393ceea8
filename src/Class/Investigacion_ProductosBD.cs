/*
 * Lists validated research products of one kind (articles, books or book chapters) with their
 * authors and publication year. Obtener_Investigacion_Productos runs one query for the chosen
 * kind, where each row is a title and author pair, then merges the rows of each title into one
 * Investigacion_Productos whose Autor joins all its authors. Authors with an employee number are
 * resolved by a further query built by busca_nombre and run through a second ObtenerDatosSQL on
 * the same connection. External authors use NOMBRE_EXTERNO. Names are lower-cased and then
 * title-cased, and the year is cut out of the date's text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Data;
using AccesoABD;
using System.Globalization;

namespace Portal_Institucional.Class
{
    public class Investigacion_ProductosBD : ControladorConexion
    {
        /// <summary>
        /// Constructor de instancia
        /// </summary>
        public Investigacion_ProductosBD() : base()
        {
            // Constructor sin llamar a constructor de la clase base
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        public Investigacion_ProductosBD(SqlConnection cnSQL) : base(cnSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual con la clase ControladorConexion
        }

        /// <summary>
        /// Constructor de instancia
        /// </summary>
        /// <param name="cnSQL">Conexión a utilizar.</param>
        /// <param name="trSQL">Transacción a utilizar.</param>
        public Investigacion_ProductosBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
            // Constructor de la clase base para carga la conexión existente actual junto con las transacciones existentes, con las clases ControladorConexion y ControladorTransaccion
        }

        /// <summary>
        /// Same conversion as in the other data classes: text that parses as a long is written back
        /// in invariant form, and anything else becomes the word NULL, so the employee lookup then
        /// returns no row.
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
        /// Only builds the lookup query text for an employee number; the caller runs it. A
        /// non-numeric number produces a WHERE test against NULL.
        /// </summary>
        public string busca_nombre(string num)
        {
            string id = @"SELECT
                E.NUM_EMPLEADO,
                E.NOMBRE,
                E.APELLIDO_PATERNO
                FROM rhum.V_RHUM_NOMBRE_EMPLEADO E
                where E.NUM_EMPLEADO = " + ValorNumericoSQL(num) + " ";

            return id;
        }
        /// <summary>
        /// tipo is compared exactly and case-sensitively with "articulos", "Libro" and "capítulo de
        /// libro". Any other value leaves dataset without tables, and Tables[0] throws an exception
        /// that the SqlException handler does not catch.
        /// </summary>
        public List<Investigacion_Productos> Obtener_Investigacion_Productos(string tipo)
        {
            Investigacion_Productos Objeto_traer;

            List<Investigacion_Productos> respuesta = new List<Investigacion_Productos>();

            // DISTINCT keeps one row per title, date and author, so a product with three authors
            // gives three rows, all sharing the product's FECHA in the descending sort.
            string string_SQL_Articulos = @"
                                SELECT DISTINCT                      
                                PROD.DC_TITLE TITULO,
                                PROD.DATE_ISSUED FECHA,
                                NUM_EMPLEADO,
                                NOMBRE_EXTERNO
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                                WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Artículo' ORDER BY FECHA desc";

            string string_SQL_Libros = @"
                                SELECT DISTINCT                      
                                PROD.DC_TITLE TITULO,
                                PROD.DATE_ISSUED FECHA,
                                NUM_EMPLEADO,
                                NOMBRE_EXTERNO
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                                WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'Libro' ORDER BY FECHA desc";

            string string_SQL_Capítulos = @"
                                SELECT DISTINCT                      
                                PROD.DC_TITLE TITULO,
                                PROD.DATE_ISSUED FECHA,
                                NUM_EMPLEADO,
                                NOMBRE_EXTERNO
                                FROM RPI.DET_PRODUCTOS_RPI DET 
                                JOIN RPI.PRODUCTOS_RPI PROD ON DET.ID_PRODUCTO = PROD.ID_PRODUCTO
                                JOIN RPI.TIPO_PRODUCTOS_RPI TIPO ON PROD.ID_TIPO_PRODUCTO = TIPO.ID_TIPO_PRODUCTO
                                LEFT JOIN RPI.REVISTAS_RPI REV ON PROD.ID_REVISTA = REV.ID_REVISTA 
                                WHERE PROD.DESVALIDADO = 0 and TIPO_PRODUCTO = 'capítulo de libro' ORDER BY FECHA desc";



            DataSet dataset = new DataSet();
            DataSet dataset2 = new DataSet();

            try
            {

                IniciarConexion();

                ObtenerDatosSQL _ObtenerDatosSQL = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ObtenerDatosSQL _ObtenerDatosSQL2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);

                if (tipo == "articulos")
                {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_Articulos);
                }
                if (tipo == "Libro")
                {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_Libros);
                }
                if (tipo == "capítulo de libro")
                {
                    dataset = _ObtenerDatosSQL.ObtenerDatosDS(string_SQL_Capítulos);
                }

                int cant = dataset.Tables[0].Rows.Count;
                int cant2 = dataset.Tables[0].Rows.Count;

                string nom = "";

                for (int i = 0; i < cant; i++)
                {
                    // Only the previous title is remembered, so consecutive rows of a title
                    // already handled are skipped. If two products share a title but other rows
                    // come between them, a second entry is built, and because the inner loop
                    // matches by title it lists the same authors again.
                    if(nom == dataset.Tables[0].Rows[i]["TITULO"].ToString())
                    {
                        continue;
                    }
                    nom = dataset.Tables[0].Rows[i]["TITULO"].ToString();
                    Objeto_traer = new Investigacion_Productos();
                    Objeto_traer.Nombre = dataset.Tables[0].Rows[i]["TITULO"].ToString();

                    // Scans every row with the same title, not only adjacent ones, so all authors
                    // of that title are collected; cant2 always equals cant.
                    for(int n = 0; n < cant2; n++)
                    {
                        if(nom == dataset.Tables[0].Rows[n]["TITULO"].ToString())
                        {
                            // ToTitleCase leaves all-upper-case words as they are, which is why
                            // each name is lower-cased first: "ALFA BETA" becomes "alfa beta" and
                            // then "Alfa Beta".
                            TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                            
                            if (dataset.Tables[0].Rows[n]["NUM_EMPLEADO"].ToString() == "")
                            {
                                string nombre = myTI.ToLower(dataset.Tables[0].Rows[n]["NOMBRE_EXTERNO"].ToString());
                                Objeto_traer.Autor += myTI.ToTitleCase(nombre);
                                Objeto_traer.Autor += ", ";
                            }
                            else
                            {
                                string consulta_nombre = busca_nombre(dataset.Tables[0].Rows[n]["NUM_EMPLEADO"].ToString());

                                // One extra query runs for every row that has an employee number,
                                // reusing the active connection and transaction.
                                dataset2 = _ObtenerDatosSQL2.ObtenerDatosDS(consulta_nombre);
                                // An employee number with no match in the employee view falls back
                                // to NOMBRE_EXTERNO. continue only moves to the next row of the
                                // inner loop, so the title's remaining authors are still
                                // collected.
                                if (dataset2.Tables[0].Rows.Count == 0)
                                {
                                    Objeto_traer.Autor += myTI.ToTitleCase(myTI.ToLower(dataset.Tables[0].Rows[n]["NOMBRE_EXTERNO"].ToString())) + ", ";
                                    continue;
                                }
                                string nombre = myTI.ToLower(dataset2.Tables[0].Rows[0]["NOMBRE"].ToString());
                                //Convert YourOldString to lowercase, and then
                                // convert the first character to uppercase:
                                Objeto_traer.Autor += myTI.ToTitleCase(nombre);
                                // Employees appear as first name plus paternal surname only, since
                                // the lookup query selects no maternal surname.
                                Objeto_traer.Autor += " ";
                                string nombre_comp = myTI.ToLower(dataset2.Tables[0].Rows[0]["APELLIDO_PATERNO"].ToString());
                                Objeto_traer.Autor += myTI.ToTitleCase(nombre_comp);
                                Objeto_traer.Autor += ", ";
                            }
                            
                        }
                       
                    }
                    
                    string id = Objeto_traer.Autor;
                    // Row i matches its own title, so at least one author and one separator were
                    // added and Autor is neither null nor shorter than two characters. Removing
                    // the last two characters drops the trailing separator: "Alfa Beta, Gama
                    // Delta, " becomes "Alfa Beta, Gama Delta".
                    Objeto_traer.Autor = Objeto_traer.Autor.Substring(0, id.Length-2);
                    
                    string date = dataset.Tables[0].Rows[i]["FECHA"].ToString();
                    // The year comes from the date's text: the third '/'-separated part, cut to
                    // four characters, so "15/03/2021 00:00:00" gives "2021". The text must
                    // contain at least two slashes, with a third part that starts with a
                    // four-character year.
                    string [] date_comp = date.Split('/');
                    string year = date_comp[2];
                    year = year.Substring(0, 4);
                    Objeto_traer.Fecha = year;
                    
                    respuesta.Add(Objeto_traer);
                }

                TerminarConexion();
            }
            catch (SqlException ex)
            {
                // A database error discards the products gathered so far and returns an empty
                // list.
                TerminarConexion();

                respuesta = new List<Investigacion_Productos>();
            }
            finally
            {
                TerminarConexion();
            }

            return respuesta;

        }


    }
}
