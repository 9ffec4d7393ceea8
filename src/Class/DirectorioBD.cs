/*
 * Reads phone-directory data from extension, location, employee and unit tables. It keeps only
 * extensions flagged as assigned and shown on the page that also have an active location.
 * Obtener_Directorio_Dependencias returns units labelled with an ancestor unit's name,
 * Obtener_Directorio_Dependencias_Detalle renders one unit's extensions as an HTML table, and
 * Obtener_Directorio_Persona returns person rows. Each method runs its own query between
 * IniciarConexion and TerminarConexion and turns a SqlException into an empty result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using AccesoABD;
using Portal_Institucional.Class;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Summary description for DirectorioBD
    /// </summary>
    public class DirectorioBD : ControladorConexion
    {
        public DirectorioBD() : base()
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON UNA CONEXIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        public DirectorioBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON CONEXIÓN SQL Y TRANSACCIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        /// <param name="trSQL"></param>
        public DirectorioBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }

        /// <summary>
        /// Obtiene los datos de las dependencias del directorio
        /// </summary>
        /// <returns></returns>
        public List<Directorio_Dependencia> Obtener_Directorio_Dependencias()
        {
            // Each entry is one unit with at least one qualifying extension, and Desc_UR_Padre
            // names the ancestor used for grouping. The list keeps the script's sort by that
            // ancestor name.
            Directorio_Dependencia ObjDirectorio;
            List<Directorio_Dependencia> LstDirectorio = new List<Directorio_Dependencia>();
            // The script fills a temp table with each distinct unit that has a qualifying
            // extension. A cursor then climbs from each unit through ID_UR_PERTENECE while
            // NIVEL_UR is above 2 and stores the reached unit's DESC_UR as DESC_UR_PADRE. The
            // cursor reads ID_UR twice: one copy moves up the hierarchy, and the other keeps the
            // row to update. For example, a level-4 unit under level 3 under level 2 gets the
            // level-2 name, while a level-1 or level-2 unit gets its own name. Only the final
            // SELECT returns rows, and the temp table is dropped at the end.
            string SQL = @"CREATE TABLE #TMP_DIRECTORIO (
                                    [ID_UR] INT NOT NULL,
                                    [DESC_UR_PADRE] varchar(200) NULL,
                                    [DESC_UR] varchar(200) NOT NULL,
                                    [NIVEL_UR] INT NOT NULL
                                );


                                INSERT INTO #TMP_DIRECTORIO (ID_UR, DESC_UR, NIVEL_UR)
                                    SELECT DISTINCT EXT.ID_UR, POA.DESC_UR, POA.NIVEL_UR
                                    FROM SIANA.EXTENSIONES_SIANA EXT
                                    LEFT JOIN SIANA.UBICACIONES_EXTENSIONES_SIANA UB ON UB.ID_EXTENSION = EXT.ID_EXTENSION
                                    LEFT JOIN SIANA.EMPLEADOS_EXTENSIONES_SIANA EMPUB ON EMPUB.ID_EXTENSION = EXT.ID_EXTENSION
                                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO EMP ON EMP.NUM_EMPLEADO = EMPUB.NUM_EMPLEADO
                                    LEFT JOIN poa.UNIDADES_RESPONSABLES_POA POA ON POA.ID_UR = EXT.ID_UR
                                    WHERE EXT.ASIGNADO = 1 AND EXT.PAGINA_PRIVORIX = 1 AND UB.ACTIVO = 1 AND EXT.ID_UR IS NOT NULL
                                    ORDER BY POA.DESC_UR
    
    
                                DECLARE 
                                    @ID_UR_ORIGINAL INT,
                                    @ID_UR INT,
                                    @ID_UR_PERTENECE INT,
                                    @NIVEL_UR INT


                                DECLARE CURSOR_DIRECTORIO CURSOR
                                FOR
                                    SELECT ID_UR, ID_UR
                                    FROM #TMP_DIRECTORIO
                                    ORDER BY DESC_UR
 
                                OPEN CURSOR_DIRECTORIO


                                FETCH NEXT FROM CURSOR_DIRECTORIO INTO @ID_UR, @ID_UR_ORIGINAL
 
 
                                WHILE @@FETCH_STATUS = 0
                                    BEGIN
    
                                        SELECT @ID_UR = POA.ID_UR, @ID_UR_PERTENECE = POA.ID_UR_PERTENECE, @NIVEL_UR = POA.NIVEL_UR
                                        FROM poa.UNIDADES_RESPONSABLES_POA POA
                                        WHERE POA.ID_UR = @ID_UR

                                        WHILE @NIVEL_UR > 2
                                        BEGIN

                                          SELECT @ID_UR = POA.ID_UR, @ID_UR_PERTENECE = POA.ID_UR_PERTENECE, @NIVEL_UR = POA.NIVEL_UR
                                          FROM poa.UNIDADES_RESPONSABLES_POA POA
                                          WHERE POA.ID_UR = @ID_UR_PERTENECE

                                        END

                                        UPDATE #TMP_DIRECTORIO SET DESC_UR_PADRE = 
                                        (SELECT POA.DESC_UR FROM poa.UNIDADES_RESPONSABLES_POA POA WHERE POA.ID_UR = @ID_UR)
                                        WHERE ID_UR = @ID_UR_ORIGINAL
        
                                        FETCH NEXT FROM CURSOR_DIRECTORIO INTO @ID_UR, @ID_UR_ORIGINAL
                                    END
 
                                CLOSE CURSOR_DIRECTORIO
 
 
                                DEALLOCATE CURSOR_DIRECTORIO


                                SELECT ID_UR, DESC_UR_PADRE, DESC_UR
                                FROM #TMP_DIRECTORIO
                                ORDER BY DESC_UR_PADRE

	
                                DROP TABLE #TMP_DIRECTORIO
                                ";

            DataSet DS = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                DS = OD.ObtenerDatosDS(SQL);
                // Here the connection is ended before the rows are mapped, so the catch calls
                // TerminarConexion only for failures during the query itself.
                TerminarConexion();

                // Tables[0] holds the output of the script's final SELECT, the only statement in
                // it that returns rows.
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    ObjDirectorio = new Directorio_Dependencia();
                    ObjDirectorio.Id_UR = Convert.ToInt32(DR["ID_UR"]);
                    // A NULL DESC_UR_PADRE becomes an empty string through DBNull's ToString.
                    ObjDirectorio.Desc_UR_Padre = DR["DESC_UR_PADRE"].ToString();
                    ObjDirectorio.Desc_UR = DR["DESC_UR"].ToString();

                    LstDirectorio.Add(ObjDirectorio);
                }
            }
            catch (SqlException Ex)
            {
                TerminarConexion();
                // A unit with no matching row in the unit table has a NULL DESC_UR. Inserting it
                // into the NOT NULL column raises a SqlException, which empties the whole list.
                LstDirectorio = new List<Directorio_Dependencia>();
            }
            return LstDirectorio;
        }

        /// <summary>
        /// Returns an HTML table for one unit: a header row plus one row per distinct extension,
        /// location and person, ordered by location. A unit with no rows still gets the header
        /// alone, and a SqlException returns an empty string.
        /// </summary>
        public string Obtener_Directorio_Dependencias_Detalle(int Id_UR)
        {
            string Dependencia = "";
            // The employee joins are LEFT here, so an extension with no linked person still
            // appears, with an empty name. An extension shared by two people gives two rows.
            // Because of the UB.ACTIVO = 1 filter, extensions without a location row are dropped
            // despite the LEFT JOIN.
            string SQL = @"SELECT 
                                DISTINCT EXT.EXTENSION
                                , UB.DESCRIPCION
                                , (EMP.NOMBRE + CASE WHEN ISNULL(EMP.APELLIDO_PATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_PATERNO END + CASE WHEN ISNULL(EMP.APELLIDO_MATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_MATERNO END) NOMBRE
                                FROM SIANA.EXTENSIONES_SIANA EXT
                                LEFT JOIN SIANA.UBICACIONES_EXTENSIONES_SIANA UB ON UB.ID_EXTENSION = EXT.ID_EXTENSION
                                LEFT JOIN SIANA.EMPLEADOS_EXTENSIONES_SIANA EMPUB ON EMPUB.ID_EXTENSION = EXT.ID_EXTENSION
                                LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO EMP ON EMP.NUM_EMPLEADO = EMPUB.NUM_EMPLEADO
                                LEFT JOIN poa.UNIDADES_RESPONSABLES_POA POA ON POA.ID_UR = EXT.ID_UR
                                WHERE EXT.ASIGNADO = 1 AND EXT.PAGINA_PRIVORIX = 1 AND UB.ACTIVO = 1 AND EXT.ID_UR = @ID_UR
                                ORDER BY UB.DESCRIPCION";

            SqlParameter[] ParametrosSQL = new SqlParameter[1];
            ParametrosSQL[0] = new SqlParameter("ID_UR", Id_UR);

            DataSet DS = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);
                TerminarConexion();
                Dependencia += @"
                                <table cellpadding='5' cellspacing='0' border='0' style='padding-left:50px; '>
                                <tr>
                                    <td><b>Ubicación</b></td>
                                    <td><b>Extensión</b></td>
                                    <td><b>Nombre</b></td>
                                </tr>";
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    // Every cell is HTML-encoded, so a name or description containing '<' or '&'
                    // shows as text instead of markup.
                    Dependencia +=
                        @"
                                <tr>
                                    <td>" + System.Net.WebUtility.HtmlEncode(DR["DESCRIPCION"].ToString()) + @"</td>
                                    <td>" + System.Net.WebUtility.HtmlEncode(DR["EXTENSION"].ToString()) + @"</td>
                                    <td>" + System.Net.WebUtility.HtmlEncode(DR["NOMBRE"].ToString()) + @"</td>
                                </tr>";
                }
                Dependencia += "</table>";
            }
            catch (SqlException Ex)
            {
                TerminarConexion();
                // Any partly built HTML is discarded on failure.
                Dependencia = "";
            }

            return Dependencia;
        }

        /// <summary>
        /// Returns one entry per distinct combination of unit, person name, extension, mail and PBX
        /// id, ordered by unit name.
        /// </summary>
        public List<Directorio_Persona> Obtener_Directorio_Persona()
        {
            Directorio_Persona ObjDirectorio;
            List<Directorio_Persona> LstDirectorio = new List<Directorio_Persona>();
            // The inner join on EMPLEADOS_EXTENSIONES_SIANA drops extensions with no linked
            // employee. The LEFT join to the employee view still allows an empty name when the
            // employee number has no match.
            string SQL = @"SELECT DISTINCT EXT.ID_UR, POA.DESC_UR AS Descripcion, (EMP.NOMBRE + CASE WHEN ISNULL(EMP.APELLIDO_PATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_PATERNO END + CASE WHEN ISNULL(EMP.APELLIDO_MATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_MATERNO END) NOMBRE, EXT.EXTENSION, CORREO, ID_PBX
                                FROM SIANA.EXTENSIONES_SIANA EXT
                                LEFT JOIN SIANA.UBICACIONES_EXTENSIONES_SIANA UB ON UB.ID_EXTENSION = EXT.ID_EXTENSION
                                JOIN SIANA.EMPLEADOS_EXTENSIONES_SIANA EMPUB ON EMPUB.ID_EXTENSION = EXT.ID_EXTENSION
                                LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO EMP ON EMP.NUM_EMPLEADO = EMPUB.NUM_EMPLEADO
                                LEFT JOIN poa.UNIDADES_RESPONSABLES_POA POA ON POA.ID_UR = EXT.ID_UR
                                WHERE EXT.ASIGNADO = 1 AND EXT.PAGINA_PRIVORIX = 1 AND UB.ACTIVO = 1
                                ORDER BY POA.DESC_UR";

            DataSet DS = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                DS = OD.ObtenerDatosDS(SQL);

                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    ObjDirectorio = new Directorio_Persona();
                    ObjDirectorio.Desc_UR = DR["Descripcion"].ToString();
                    ObjDirectorio.Nombre = DR["NOMBRE"].ToString();
                    ObjDirectorio.Extension = DR["EXTENSION"].ToString();
                    ObjDirectorio.Ubicacion_PBX = DR["ID_PBX"].ToString();
                    ObjDirectorio.Correo = DR["CORREO"].ToString();

                    LstDirectorio.Add(ObjDirectorio);
                }

                TerminarConexion();
            }
            catch (SqlException Ex)
            {
                TerminarConexion();
                // Rows already read are discarded, so a failure returns the same empty list as no
                // data.
                LstDirectorio = new List<Directorio_Persona>();
            }
            return LstDirectorio;
        }
    }
}
