/*
 * Queries curriculum-design data through the ControladorConexion base, in the same shape as
 * Perfil_egresoBD but for entry-profile columns. publicado and publicado2 match a program key
 * against designs with PUBLICADO_OFERTA_EDUCATIVA = 1 and return, from the first match, the flag
 * or the ID_PROGRAMA as text, else an empty string. Obtener_Perfil_ingreso reads four profile
 * columns of one design id into a Perfil_ingreso, marking empty ones with placeholder text when
 * tipo is "1".
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;

namespace Portal_Institucional.Class
{
    public class Perfil_ingresoBD : ControladorConexion
    {
        public Perfil_ingresoBD() { }
        public Perfil_ingresoBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Perfil_ingresoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        /// <summary>
        /// Runs on the base's current ConexionActiva and TransaccionActiva without calling
        /// IniciarConexion; an empty return means no published design carries this key.
        /// </summary>
        public string publicado(string clave)
        {
            string query = "";
            string id_publicado = "";
            System.Data.DataSet dsPublicado = new DataSet();
            // Rows are not ordered, so when several published designs share a key, the one read
            // from row 0 is not fixed.
            query = "  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA" +
                                " FROM cesc.PROGRAMAS_CE" +
                                " INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA" +
                                " WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            SqlCommand cmdPublicado = new SqlCommand(query, ConexionActiva, TransaccionActiva);
            cmdPublicado.Parameters.AddWithValue("@clave", clave);
            new SqlDataAdapter(cmdPublicado).Fill(dsPublicado);
            int filas_publicado = dsPublicado.Tables[0].Rows.Count;
            if (filas_publicado > 0)
            {
                id_publicado += dsPublicado.Tables[0].Rows[0]["PUBLICADO_OFERTA_EDUCATIVA"].ToString();
            }
            return id_publicado;
        }
        /// <summary>
        /// Differs from publicado only in the column returned: ID_PROGRAMA of the first matching
        /// row.
        /// </summary>
        public string publicado2(string clave)
        {
            string query = "";
            string id_publicado = "";
            System.Data.DataSet dsPublicado = new DataSet();
            query = "  SELECT cesc.PROGRAMAS_CE.ID_PROGRAMA,cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_DISENO_CURRICULAR, cesc.ENCABEZADO_DISENO_CURRICULAR_CE.PUBLICADO_OFERTA_EDUCATIVA" +
                                " FROM cesc.PROGRAMAS_CE" +
                                " INNER JOIN cesc.ENCABEZADO_DISENO_CURRICULAR_CE ON cesc.ENCABEZADO_DISENO_CURRICULAR_CE.ID_PROGRAMA = cesc.PROGRAMAS_CE.ID_PROGRAMA" +
                                " WHERE CVE_PROGRAMA = @clave and PUBLICADO_OFERTA_EDUCATIVA = 1";
            SqlCommand cmdPublicado = new SqlCommand(query, ConexionActiva, TransaccionActiva);
            cmdPublicado.Parameters.AddWithValue("@clave", clave);
            new SqlDataAdapter(cmdPublicado).Fill(dsPublicado);
            int filas_publicado = dsPublicado.Tables[0].Rows.Count;
            if (filas_publicado > 0)
            {
                id_publicado += dsPublicado.Tables[0].Rows[0]["ID_PROGRAMA"].ToString();
            }
            return id_publicado;
        }
        /// <summary>
        /// Returns a list with one Perfil_ingreso for design ID, or an empty list when no row
        /// matches or a SqlException is thrown.
        /// </summary>
        public List<Perfil_ingreso> Obtener_Perfil_ingreso(string ID,string tipo, string clave)
        {
            Perfil_ingreso elTipo;
            List<Perfil_ingreso> losTipos = new List<Perfil_ingreso>();
            string consulta_sql = "";
            // The query text is identical for tipo "0" and "1"; other values leave it empty. tipo
            // matters again when empty fields are filled.
            if (tipo == "0")
            {
                consulta_sql = "SELECT enc.DESC_PERFIL_INGRESO ingreso, DESC_PERFIL_CONOCIMIENTOS conocimiento, DESC_PERFIL_HABILIDADES hab, DESC_PERFIL_ACTITUDES act FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE  enc.ID_DISENO_CURRICULAR = @id ";
            }
            else if (tipo == "1")
            {
                consulta_sql = "SELECT enc.DESC_PERFIL_INGRESO ingreso, DESC_PERFIL_CONOCIMIENTOS conocimiento, DESC_PERFIL_HABILIDADES hab, DESC_PERFIL_ACTITUDES act FROM cesc.ENCABEZADO_DISENO_CURRICULAR_CE enc WHERE  enc.ID_DISENO_CURRICULAR = @id ";
            }
            DataSet Ds_Tipos = new DataSet();
            try
            {
                IniciarConexion();
                // No transaction is attached here, while the publicado queries pass
                // TransaccionActiva.
                SqlCommand cmdTipos = new SqlCommand(consulta_sql, ConexionActiva);
                cmdTipos.Parameters.AddWithValue("@id", ID);
                new SqlDataAdapter(cmdTipos).Fill(Ds_Tipos);
                if (Ds_Tipos.Tables[0].Rows.Count == 0)
                {
                    // Returning inside try still runs finally, so the connection is ended on an
                    // empty result.
                    return losTipos;
                }
                elTipo = new Perfil_ingreso();
                // DBNull.ToString() returns "", so a NULL column lands in this branch too.
                // Example: a NULL ingreso with tipo "1" sets Descripcion to "Falta Perfil de
                // Ingreso", with tipo "0" to ""; conocimiento, hab and act follow the same rule.
                if (Ds_Tipos.Tables[0].Rows[0]["ingreso"].ToString() == "")
                    {
                    if (tipo == "1")
                    {
                        elTipo.Descripcion = "Falta Perfil de Ingreso";
                    }
                    else
                    {
                        elTipo.Descripcion = "";
                    }
                    
                }
                else
                {
                    elTipo.Descripcion = Ds_Tipos.Tables[0].Rows[0]["ingreso"].ToString();
                }
                if (Ds_Tipos.Tables[0].Rows[0]["conocimiento"].ToString() == "")
                {
                    if (tipo == "1")
                    {
                        elTipo.conocimientos = "Falta Conocimientos";
                    }
                    else
                    {
                        elTipo.conocimientos = "";
                    }
                }
                else
                {
                    elTipo.conocimientos = Ds_Tipos.Tables[0].Rows[0]["conocimiento"].ToString();
                }
                if (Ds_Tipos.Tables[0].Rows[0]["hab"].ToString() == "")
                {
                    if (tipo == "1")
                    {
                        elTipo.habilidades = "Falta Habilidades";
                    }
                    else
                    {
                        elTipo.habilidades = "";
                    }
                }
                else
                {
                    elTipo.habilidades = Ds_Tipos.Tables[0].Rows[0]["hab"].ToString();
                }
                if (Ds_Tipos.Tables[0].Rows[0]["act"].ToString() == "")
                {
                    if (tipo == "1")
                    {
                        elTipo.actitudes = "Falta Actitudes";
                    }
                    else
                    {
                        elTipo.actitudes = "";
                    }
                }
                else
                {
                    elTipo.actitudes = Ds_Tipos.Tables[0].Rows[0]["act"].ToString();
                }
                // Only row 0 is used, so at most one profile is returned.
                losTipos.Add(elTipo);
            }
            catch (SqlException Ex)
            {
                // TerminarConexion is called here and once more by finally; the SQL error is
                // swallowed and an empty list returned.
                TerminarConexion();
                losTipos = new List<Perfil_ingreso>();
            }
            finally
            {
                TerminarConexion();
            }
            return losTipos;
        }
    }
  
}
