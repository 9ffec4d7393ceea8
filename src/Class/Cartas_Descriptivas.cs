/*
 * Reads descriptive course sheets ("cartas descriptivas") from the cesc schema and flattens them
 * into display-ready strings. Obtener_Cartas_Descriptivas loads the sheet header row and fills a
 * Cartas_Descriptivas object. It calls get_depa and get_prog to turn IDs into descriptions and
 * get_materias_antecedentes to build the related-subjects text. That method in turn calls
 * get_id_carta and get_estatus for every related subject. All queries run through the inherited
 * ControladorConexion, with IniciarConexion called before each query and TerminarConexion called
 * only on a SqlException.
 */
using AccesoABD;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Every field is a string meant for display. Empty database values are stored as "-", and some
    /// fields hold looked-up descriptions or encoded lists rather than the raw column.
    /// </summary>
    public class Cartas_Descriptivas
    {
        public string Nombre{ get; set; }

        public string Clave_Materia { get; set; }

        public string Instituto { get; set; }

        public string ID_Departamento { get; set; }

        public string ID_Programa { get; set; }

        public string Nivel { get; set; }

        public string Modalidad { get; set; }

        public string Creditos { get; set; }

        public string  Caracter { get; set; }

        public string Nivel_estudio { get; set; }

        public string Tipo { get; set; }

        public string Horas_Teoria { get; set; }

        public string Horas_Practica { get; set; }

        public string Antedecentes_Conocimiento { get; set; }

        public string Antedecentes_Habilidades { get; set; }

        public string Antedecentes_Actitudes { get; set; }

        public string Propositos_Generales { get; set; }

        public string Compromisos_Conocimiento { get; set; }

        public string Compromisos_Habilidades { get; set; }

        public string Compromisos_Actitudes { get; set; }

        public string Compromisos_Problemas { get; set; }

        public string Condiciones_Espacio { get; set; }

        public string Condiciones_Laboratorio { get; set; }

        public string Condiciones_Numero { get; set; }

        public string Condiciones_Material { get; set; }

        public string Condiciones_Condicion { get; set; }

        public string Materias_Ubicacion { get; set; }
        
    }


    /// <summary>
    /// Each lookup method parses or escapes its input, runs one SELECT, and returns the value from
    /// the last row read. A lookup returns "" or an empty list when nothing matches or the input
    /// does not parse.
    /// </summary>
    public class Cartas_DescriptivasBD : ControladorConexion
    {
        /// <summary>
        /// These three constructors differ only in what they pass on to ControladorConexion:
        /// nothing, an existing connection, or a connection together with a transaction.
        /// </summary>
        public Cartas_DescriptivasBD()
        { }

        public Cartas_DescriptivasBD(SqlConnection cnSQL)
            : base(cnSQL)
        { }

        public Cartas_DescriptivasBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        { }

        /// <summary>
        /// Returns DESC_DEPARTAMENTO for a department ID, or "" when the ID is not numeric or no
        /// row matches.
        /// </summary>
        public string get_depa(string id)
        {
            long idNumero;
            // Only the parsed long is put into the SQL text, so a non-numeric id such as "12a"
            // never reaches the query and yields "".
            if (!long.TryParse(id, out idNumero))
                return "";
            string SQLString = "select DESC_DEPARTAMENTO from cesc.DEPARTAMENTOS_CE where ID_DEPARTAMENTO = " + idNumero + "";
            System.Data.DataSet ds = new System.Data.DataSet();
            string departamento = "";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                // If several rows come back, each overwrites the previous one, so the last row
                // wins.
                foreach (System.Data.DataRow row in ds.Tables[0].Rows){
                    departamento = row["DESC_DEPARTAMENTO"].ToString();
                }
            }
            catch (SqlException Errorsql)
            {
                // The exception is swallowed, so callers get whatever was assigned before the
                // failure, normally "", and cannot tell a failure from a missing department.
                TerminarConexion();
            }
            return departamento;
        }

        /// <summary>
        /// Same flow as get_depa, but against PROGRAMAS_CE, returning DESC_PROGRAMA.
        /// </summary>
        public string get_prog(string id)
        {
            long idNumero;
            if (!long.TryParse(id, out idNumero))
                return "";
            string SQLString = "select DESC_PROGRAMA from cesc.PROGRAMAS_CE where ID_PROGRAMA = " + idNumero + "";
            System.Data.DataSet ds = new System.Data.DataSet();
            string departamento = "";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    departamento = row["DESC_PROGRAMA"].ToString();
                }
            }
            catch (SqlException Errorsql)
            {
                TerminarConexion();
            }
            return departamento;
        }

        /// <summary>
        /// Finds a sheet's ID by its subject name, returning "" when nothing matches. When several
        /// sheets share a name, the last row read decides the result.
        /// </summary>
        public string get_id_carta(string nom)
        {
            // A null name is treated as "", and single quotes are doubled so that a name such as
            // O'Neil stays inside the SQL string literal.
            string SQLString = "select ID_CARTA_DESCRIPTIVA from cesc.ENC_CARTAS_DESCRIPTIVAS_CE WHERE NOMBRE_MATERIA = '" + (nom ?? "").Replace("'", "''") + "'";
            System.Data.DataSet ds = new System.Data.DataSet();
            string departamento = "";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    departamento = row["ID_CARTA_DESCRIPTIVA"].ToString();
                }
            }
            catch (SqlException Errorsql)
            {
                TerminarConexion();
            }
            return departamento;
        }

        /// <summary>
        /// Returns ID_ESTATUS for a sheet ID as text. An empty or non-numeric id, including the ""
        /// that get_id_carta gives on no match, returns "" without a query.
        /// </summary>
        public string get_estatus(string id)
        {
            String texto = "";
            long idNumero;
            if (!long.TryParse(id, out idNumero))
                return texto;
            System.Data.DataSet ds = new System.Data.DataSet();
            string SQLString = "select ID_ESTATUS from cesc.ENC_CARTAS_DESCRIPTIVAS_CE where ID_CARTA_DESCRIPTIVA = "+idNumero+"";
            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    texto = row["ID_ESTATUS"].ToString();
                }
            }
            catch (SqlException Errorsql)
            {
                TerminarConexion();
            }
            return texto;
        }

        /// <summary>
        /// Builds one text record per related subject of the sheet:
        /// "TIPO#clave#NOMBRE_MATERIA#id_carta#estatus?". Every record, including the last, ends
        /// with "?", so callers split on "?" and then on "#". An example record is
        /// "Antecedente#ABC001203#Algebra#15#2?".
        /// </summary>
        public string get_materias_antecedentes(string id)
        {
            String texto = "";
            long idNumero;
            if (!long.TryParse(id, out idNumero))
                return texto;
            System.Data.DataSet ds = new System.Data.DataSet();
            // TIPO is "Antecedente" when the link row has an antecedent sheet and "Subsecuente"
            // otherwise. The join uses that antecedent ID, or the consecutive ID when it is null.
            // The clave is the department code, then the consecutive zero-padded to 4 digits, then
            // the plan zero-padded to 2. For example, 'ABC', 12 and 3 give ABC001203. ORDER BY 1,
            // 3 lists all Antecedente rows before Subsecuente ones, each group sorted by clave.
            string SQLString = @"
                                    
                                    SELECT 
                                    CASE WHEN ID_CARTA_ANTECEDENTE IS NOT NULL 
                                      THEN 'Antecedente'  
                                      ELSE 'Subsecuente'
                                    END AS  TIPO
                                    , ECD.NOMBRE_MATERIA
                                    , m.MATERIA_DEPTO+RIGHT(('0000'+CAST(m.MATERIA_CONSECUTIVO AS VARCHAR(4))),4)+RIGHT(('00'+CAST(m.MATERIA_PLAN AS VARCHAR(2))),2) as clave
                                    FROM cesc.DET_CARTAS_ANTECEDENTE_CONSECUENTE_CE DCE
                                    JOIN cesc.ENC_CARTAS_DESCRIPTIVAS_CE ECD ON COALESCE(DCE.ID_CARTA_ANTECEDENTE, DCE.ID_CARTA_CONSECUENTE) = ECD.ID_CARTA_DESCRIPTIVA
                                    LEFT JOIN cesc.MATERIAS_CE M ON ECD.ID_MATERIA = M.ID_MATERIA
                                    WHERE DCE.ID_CARTA_DESCRIPTIVA = "+idNumero+" ORDER BY 1, 3" ;
            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                string val = "";
                // Each iteration starts two more queries, one through get_id_carta and one through
                // get_estatus, on the same inherited connection state.
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    texto += row["TIPO"].ToString();
                    texto += "#";
                    texto += row["clave"].ToString();
                    texto += "#";
                    texto += row["NOMBRE_MATERIA"].ToString();
                    texto += "#";
                    // The sheet ID is looked up again by name rather than taken from the join. A
                    // duplicate subject name can therefore yield a different sheet's ID and
                    // status.
                    texto += get_id_carta(row["NOMBRE_MATERIA"].ToString());
                    val = get_id_carta(row["NOMBRE_MATERIA"].ToString());
                    texto += "#";
                    // val is "" when the name has no sheet, and get_estatus then returns "", so
                    // the record ends in "##?"-style empty fields instead of failing.
                    texto += get_estatus(val);
                    texto += "?";
                }
            }
            catch (SqlException Errorsql)
            {
                TerminarConexion();
            }
            return texto;
        }
        /// <summary>
        /// Returns the sheet with the given ID as a list of display objects. The list is empty when
        /// the ID is not numeric, no row matches, or a SqlException occurs.
        /// </summary>
        public List<Cartas_Descriptivas> Obtener_Cartas_Descriptivas(string ID)
        {
            Cartas_Descriptivas cartas = null;
            List<Cartas_Descriptivas> x = new List<Cartas_Descriptivas>();
            long idNumero;
            if (!long.TryParse(ID, out idNumero))
                return x;
            string SQLString = @"
    
                                    select ID_CARTA_DESCRIPTIVA, NOMBRE_MATERIA, CLAVE_MATERIA, INSTITUTO
                                    , ID_DEPARTAMENTO, ID_PROGRAMA, NIVEL, MODALIDAD, CREDITOS
                                    , CARACTER, NIVEL_ESTUDIO, TIPO, HORAS_TEORIA
                                    , HORAS_PRACTICA, ANTECEDENTES_CONOCIMIENTOS
                                    , ANTECEDENTES_HABILIDADES 
                                    , ANTECEDENTES_ACTITUDES_VALORES
                                    , PROPOSITOS_GENERALES 
                                    , COMPROMISOS_CONOCIMIENTOS
                                    , COMPROMISOS_HABILIDADES 
                                    , COMPROMISOS_ACTITUDES 
                                    , COMPROMISOS_PROBLEMAS 
                                    , CONDICIONES_ESPACIO 
                                    , CONDICIONES_LABORATORIO 
                                    , CONDICIONES_NUM_DESEABLE 
                                    , CONDICIONES_MATERIAL 
                                    , CONDICIONES_CONDICION from cesc.ENC_CARTAS_DESCRIPTIVAS_CE
                                    WHERE ID_CARTA_DESCRIPTIVA = "+idNumero+" ";
            System.Data.DataSet ds = new System.Data.DataSet();

            try
            {
                IniciarConexion();
                ObtenerDatosSQL ctlOperacion = new ObtenerDatosSQL(this.ConexionActiva);
                ds = ctlOperacion.ObtenerDatosDS(SQLString);
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    // A fresh object has all properties null. Appending with += to null in C#
                    // gives just the appended text, so each += below acts as an assignment.
                    cartas = new Cartas_Descriptivas();
                    cartas.Nombre += row["NOMBRE_MATERIA"].ToString();
                    // Unlike the other fields, an empty CLAVE_MATERIA becomes "" instead of "-".
                    // The ?? turns the still-null property into "".
                    if (row["CLAVE_MATERIA"].ToString() == "")
                    {
                        cartas.Clave_Materia = (cartas.Clave_Materia) ?? "";
                    }else
                        cartas.Clave_Materia += row["CLAVE_MATERIA"].ToString();

                    if (row["INSTITUTO"].ToString() == "") { cartas.Instituto += "-"; } else cartas.Instituto += row["INSTITUTO"].ToString();
                    // The ID_Departamento and ID_Programa properties receive the looked-up
                    // description text, not the numeric ID. They are "" if the lookup fails.
                    if (row["ID_DEPARTAMENTO"].ToString() == "") { cartas.ID_Departamento += "-"; } else cartas.ID_Departamento += get_depa(row["ID_DEPARTAMENTO"].ToString());
                    if (row["ID_PROGRAMA"].ToString() == "") { cartas.ID_Programa += "-"; } else cartas.ID_Programa += get_prog(row["ID_PROGRAMA"].ToString());
                    if (row["NIVEL"].ToString() == "") { cartas.Nivel += "-"; } else cartas.Nivel += row["NIVEL"].ToString();
                    if (row["MODALIDAD"].ToString() == "") { cartas.Modalidad += "-"; } else cartas.Modalidad += row["MODALIDAD"].ToString();
                    if (row["CREDITOS"].ToString() == "") { cartas.Creditos += "-"; } else cartas.Creditos += row["CREDITOS"].ToString();
                    if (row["CARACTER"].ToString() == "") { cartas.Caracter += "-"; } else cartas.Caracter += row["CARACTER"].ToString();
                    if (row["NIVEL_ESTUDIO"].ToString() == "") { cartas.Nivel_estudio += "-"; } else cartas.Nivel_estudio += row["NIVEL_ESTUDIO"].ToString();
                    if (row["TIPO"].ToString() == "") { cartas.Tipo += "-"; } else cartas.Tipo += row["TIPO"].ToString();
                    if (row["HORAS_TEORIA"].ToString() == "") { cartas.Horas_Teoria += "-"; } else cartas.Horas_Teoria += row["HORAS_TEORIA"].ToString();
                    if (row["HORAS_PRACTICA"].ToString() == "") { cartas.Horas_Practica += "-"; } else cartas.Horas_Practica += row["HORAS_PRACTICA"].ToString();
                    if (row["ANTECEDENTES_CONOCIMIENTOS"].ToString() == "") { cartas.Antedecentes_Conocimiento += "-"; } else cartas.Antedecentes_Conocimiento += row["ANTECEDENTES_CONOCIMIENTOS"].ToString();
                    if (row["ANTECEDENTES_HABILIDADES"].ToString() == "") { cartas.Antedecentes_Habilidades += "-"; } else cartas.Antedecentes_Habilidades += row["ANTECEDENTES_HABILIDADES"].ToString();
                    if (row["ANTECEDENTES_ACTITUDES_VALORES"].ToString() == "") { cartas.Antedecentes_Actitudes += "-"; } else cartas.Antedecentes_Actitudes += row["ANTECEDENTES_ACTITUDES_VALORES"].ToString();
                    if (row["PROPOSITOS_GENERALES"].ToString() == "") { cartas.Propositos_Generales += "-"; } else cartas.Propositos_Generales += row["PROPOSITOS_GENERALES"].ToString();
                    if (row["COMPROMISOS_CONOCIMIENTOS"].ToString() == "") { cartas.Compromisos_Conocimiento += "-"; } else cartas.Compromisos_Conocimiento += row["COMPROMISOS_CONOCIMIENTOS"].ToString();
                    if (row["COMPROMISOS_HABILIDADES"].ToString() == "") { cartas.Compromisos_Habilidades += "-"; } else cartas.Compromisos_Habilidades += row["COMPROMISOS_HABILIDADES"].ToString();
                    if (row["COMPROMISOS_ACTITUDES"].ToString() == "") { cartas.Compromisos_Actitudes += "-"; } else cartas.Compromisos_Actitudes += row["COMPROMISOS_ACTITUDES"].ToString();
                    if (row["COMPROMISOS_PROBLEMAS"].ToString() == "") { cartas.Compromisos_Problemas += "-"; } else cartas.Compromisos_Problemas += row["COMPROMISOS_PROBLEMAS"].ToString();
                    if (row["CONDICIONES_ESPACIO"].ToString() == "") { cartas.Condiciones_Espacio += "-"; } else cartas.Condiciones_Espacio += row["CONDICIONES_ESPACIO"].ToString();
                    // "1" or "True" becomes "Si", and any other non-empty value becomes "No".
                    // "True" and "False" are what ToString gives for a bit column read as a
                    // Boolean.
                    if (row["CONDICIONES_LABORATORIO"].ToString() == "") { cartas.Condiciones_Laboratorio += "-"; } else
                    { if (row["CONDICIONES_LABORATORIO"].ToString() == "1" || row["CONDICIONES_LABORATORIO"].ToString() == ("True")) { cartas.Condiciones_Laboratorio += "Si"; } else cartas.Condiciones_Laboratorio += "No"; }
                    if (row["CONDICIONES_NUM_DESEABLE"].ToString() == "") { cartas.Condiciones_Numero += "-"; } else cartas.Condiciones_Numero += row["CONDICIONES_NUM_DESEABLE"].ToString();
                    if (row["CONDICIONES_MATERIAL"].ToString() == "") { cartas.Condiciones_Material += "-"; } else cartas.Condiciones_Material += row["CONDICIONES_MATERIAL"].ToString();
                    if (row["CONDICIONES_CONDICION"].ToString() == "") { cartas.Condiciones_Condicion += "-"; } else cartas.Condiciones_Condicion += row["CONDICIONES_CONDICION"].ToString();
                    // The related-subjects string is built from the method's ID argument, which
                    // equals the row's ID because the query filters on it.
                    if (row["ID_CARTA_DESCRIPTIVA"].ToString() == "") { cartas.Materias_Ubicacion += "-"; } else cartas.Materias_Ubicacion += get_materias_antecedentes(ID);

                    x.Add(cartas);
                }
            }
            catch (SqlException Errorsql)
            {
                // Rows already added are discarded, so a failure returns an empty list rather than
                // partial results.
                TerminarConexion();
                x = new List<Cartas_Descriptivas>();
            }
            return x;
        }
    }
}
