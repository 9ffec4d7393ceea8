/*
 * Loads the active teaching staff of one postgraduate program and folds them into a single
 * Docentes_Posgrado record, split into full-time members and everyone else.
 * Obtener_Docentes_Posgrado opens the inherited connection and runs one parameterized query. It
 * then calls validar once per row, on that same open connection and transaction, to read an
 * exclusion flag that can blank the row's e-mail. Per-row values are appended into delimited
 * strings rather than separate objects, so callers must split them. On a SqlException the
 * connection is closed and an empty list is returned.
 */
namespace Portal_Institucional.Class
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web;
    using AccesoABD;
    using System.Data;

    /// <summary>
    /// Holds one program's staff as parallel delimited strings: Nombre, Lgac, Sni and Correo for
    /// full-time members, and the tp-suffixed fields for everyone else, with the nth entry of each
    /// string describing the same person.
    /// </summary>
    public class Docentes_Posgrado
    {
        public string Nombre { get; set; }

        public string Lgac { get; set; }

        public string Sni { get; set; }

        public string Correo { get; set; }

        public string Nombretp { get; set; }

        public string Lgactp { get; set; }

        public string Snitp { get; set; }

        public string Correotp { get; set; }
        /// <summary>
        /// Overwritten for every row while building, so after the loop it holds only the last row's
        /// participation type; it stays null when the query returns no rows.
        /// </summary>
        public string tipo { get; set; }

    }

    public class Docentes_PosgradoBD : ControladorConexion
    {
        public Docentes_PosgradoBD(): base() { }

        public Docentes_PosgradoBD(SqlConnection cnSQL): base(cnSQL) { }

        public Docentes_PosgradoBD(SqlConnection cnSQL, SqlTransaction trSQL): base(cnSQL, trSQL) {}

        /// <summary>
        /// Returns the EXCLUSION text for an identifier, or an empty string when no row matches. It
        /// uses ConexionActiva and TransaccionActiva without opening them, so it must run while a
        /// connection is already open, as it is inside Obtener_Docentes_Posgrado.
        /// </summary>
        public string validar(string num)
        {
            string Exclusion = "";
            DataSet ds = new DataSet();
            string consulta = " SELECT * FROM cesc.EXCEP_PUBLIC_PRIVORIX_CE where ID = @num;";
            using (var cmd = new SqlCommand(consulta, ConexionActiva, TransaccionActiva))
            {
                cmd.Parameters.AddWithValue("@num", (object)num ?? DBNull.Value);
                new SqlDataAdapter(cmd).Fill(ds);
            }
            int count = ds.Tables[0].Rows.Count;


            if (count > 0)
            {
                // With several matching rows, each iteration overwrites the previous value, so the
                // last row returned wins.
                for (int i = 0; i < count; ++i)
                {
                    Exclusion = ds.Tables[0].Rows[i]["EXCLUSION"].ToString();
                }
            }
            return Exclusion;

        }

        /// <summary>
        /// Returns either an empty list (on SqlException) or a list with exactly one
        /// Docentes_Posgrado, even when the program has no staff.
        /// </summary>
        public List<Docentes_Posgrado> Obtener_Docentes_Posgrado(string ID)
        {
            Docentes_Posgrado docente;
            
            List<Docentes_Posgrado> lstDocente = new List<Docentes_Posgrado>();
            // Only active employees still in the program, with no exit date, are returned, ordered
            // by name, so entries in the delimited strings come out in name order. LLGGAACC joins
            // each person's distinct research line names with '/' and strips the leading slash, so
            // lines X and Y give 'X/Y'. NIVEL_SNI comes through left joins, so it is null when no
            // record with INDICADOR and SNI equal to 1 exists, and ToString then yields empty
            // text.
            String query = @"
                            SELECT
                            ISNULL(E.APELLIDO_PATERNO,'') + ' ' + ISNULL(E.APELLIDO_MATERNO,'')+ ' '+E.NOMBRE as Nombre
                            ,E.CORREO as Correo
                            , P.CVE_PROGRAMA
                            ,E.NUM_EMPLEADO as numero
                            , (SELECT(stuff((SELECT DISTINCT '/' + LGAC.NOMBRE_LINEA_GEN_AP_CON 
                            FROM  pinv.DET_SOLICITUDES_NAB_LGAC_AUX_PINV ELGAC
                            JOIN pinv.LINEAS_GEN_AP_CON_PINV LGAC ON ELGAC.ID_LINEA_GEN_AP_CON = LGAC.ID_LINEA_GEN_AP_CON
                            WHERE NAB.ID_SOLICITUD_NAB = ELGAC.ID_SOLICITUD_NAB AND E.NUM_EMPLEADO = ELGAC.NUM_EMPLEADO
                            FOR XML PATH ('')),1,1,''))) AS LLGGAACC
                            ,CASE WHEN DNAB.CVE_TIPO_PARTICIPACION_NAB = 'TCOM' THEN 'Tiempo Completo' 
                            WHEN DNAB.CVE_TIPO_PARTICIPACION_NAB = 'TIPI' THEN 'Tiempo Parcial'
                            ELSE 'Sin participación'
                            END AS TIPO_PARTICIPACION
                            ,N.DESC_NIV_PROF AS NIVEL_SNI
                            FROM rhum.V_RHUM_NOMBRE_EMPLEADO E
                            JOIN pinv.DET_SOLICITUDES_NAB_DOCENTES_PINV DNAB ON E.NUM_EMPLEADO = DNAB.NUM_EMPLEADO 
                            JOIN pinv.SOLICITUDES_NAB_PINV NAB ON DNAB.ID_SOLICITUD_NAB = NAB.ID_SOLICITUD_NAB 
                            JOIN cesc.PROGRAMAS_CE P ON NAB.ID_PROGRAMA = P.ID_PROGRAMA
                            LEFT JOIN poa.DET_HIST_PROF_POA DP ON E.NUM_EMPLEADO = DP.NUM_EMPLEADO AND DP.INDICADOR = 1 AND DP.SNI = 1
                            LEFT JOIN poa.NIV_PROF_POA N ON DP.ID_NIVEL = N.ID_NIVEL_PROF 
                            WHERE E.ESTATUS_EMPLEADO = 'Activo' AND DNAB.FECHA_SALIDA_NAB IS NULL AND CVE_PROGRAMA = @ID order by nombre";
            DataSet ds = new DataSet();
            // A single record is reused for every row. Its string fields start as null, and
            // appending to null in C# yields just the appended text.
            docente = new Docentes_Posgrado();
            try
            {
                IniciarConexion();
                using (var cmd = new SqlCommand(query, ConexionActiva, TransaccionActiva))
                {
                    cmd.Parameters.AddWithValue("@ID", (object)ID ?? DBNull.Value);
                    new SqlDataAdapter(cmd).Fill(ds);
                }
                int count = ds.Tables[0].Rows.Count;

                // No staff: every field is set to empty text, and the list still gets this one
                // record.
                if (count < 1)
                {
                    docente.Nombre = "";
                    docente.Lgac = "";
                    docente.Sni = "";
                    docente.Correo = $"";
                    docente.Nombretp = "";
                    docente.Lgactp = "";
                    docente.Snitp = "";
                    docente.Correotp = "";

                    
                }
                else
                {

                    // i and j act as flags recording whether any full-time row or any other row
                    // was seen.
                    int i = 0;
                    int j = 0;
                    string exclusion="";
                    for (int p = 0; p < count; ++p)
                    {
                        // validar runs on the connection opened above, adding one extra query per
                        // row.
                        exclusion = validar(ds.Tables[0].Rows[p]["numero"].ToString());

                        // This is a case-sensitive substring test: any EXCLUSION value containing
                        // 'TO' blanks the e-mail in the DataTable row before it is copied below.
                        if (exclusion.Contains("TO"))
                        {
                            ds.Tables[0].Rows[p]["Correo"] = "";
                        }


                        docente.tipo = ds.Tables[0].Rows[p]["TIPO_PARTICIPACION"].ToString();
                        // Only the exact text 'Tiempo Completo' goes to the full-time fields;
                        // 'Tiempo Parcial' and 'Sin participación' both fall to the tp fields.
                        if(docente.tipo == "Tiempo Completo")
                        {
                            i = 1;
                            // Each value is followed by its separator, so two full-time rows A and
                            // B give Nombre 'A,B,' with a trailing comma. Lgac uses '@' instead
                            // because its own entries already contain '/'.
                            docente.Nombre += ds.Tables[0].Rows[p]["Nombre"].ToString();
                            docente.Nombre += ",";
                            docente.Lgac += ds.Tables[0].Rows[p]["LLGGAACC"].ToString();
                            docente.Lgac += "@";
                            docente.Sni += ds.Tables[0].Rows[p]["NIVEL_SNI"].ToString();
                            docente.Sni += ",";
                            docente.Correo += ds.Tables[0].Rows[p]["Correo"].ToString();
                            docente.Correo += ",";
                        }
                        else
                        {
                            j = 1;
                            docente.Nombretp += ds.Tables[0].Rows[p]["Nombre"].ToString();
                            docente.Nombretp += ",";
                            docente.Lgactp += ds.Tables[0].Rows[p]["LLGGAACC"].ToString();
                            docente.Lgactp += "@";
                            docente.Snitp += ds.Tables[0].Rows[p]["NIVEL_SNI"].ToString();
                            docente.Snitp += ",";
                            docente.Correotp += ds.Tables[0].Rows[p]["Correo"].ToString();
                            docente.Correotp += ",";
                        }
                    }

                    // When a group got no rows, its name field becomes 'no existe', while its
                    // Lgac, Sni and Correo fields stay null.
                    if (i == 0)
                    {
                        docente.Nombre = "no existe";
                    }
                    if (j == 0)
                    {
                        docente.Nombretp = "no existe";
                    }

                }
                lstDocente.Add(docente);
                TerminarConexion();
            }
            catch (SqlException ex)
            {
                // Only SqlException is handled here; other exception types propagate without
                // TerminarConexion being called.
                TerminarConexion();
                lstDocente = new List<Docentes_Posgrado>();
            }
            return lstDocente;
        }

    }
}
