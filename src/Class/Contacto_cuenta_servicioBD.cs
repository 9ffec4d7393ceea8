/*
 * Builds a contact card for a web service account in two steps. getur selects the account's
 * parameter row, and its ID_UR then drives datos, a top 1 lookup of the responsible unit and its
 * head. Obtener_Contacto_cuenta_servicio runs both queries on one connection and merges them into
 * one object. If either lookup finds nothing, the result is an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class Contacto_cuenta_servicioBD : ControladorConexion
    {
        #region Constructores
        public Contacto_cuenta_servicioBD() : base() { }
        public Contacto_cuenta_servicioBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Contacto_cuenta_servicioBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion

        public string getur(string cuenta)
        {
            // ID_PARAMETRO is compared as quoted text, so cuenta need not be numeric.
            // ValorSQL.Texto doubles any single quote inside it.
            string Consulta = "\r\n" +
                                    "                                    select  \r\n" +
                                    "                                    EMAIL, ID_UR, NOMBRE_ALTERNATIVO,\r\n" +
                                    "                                    FACEBOOK, INSTAGRAM, YOUTUBE, LINKEDIN,\r\n" +
                                    "                                    TIKTOK, WHATSAPP, X, WORDPRES, HORARIO_ATENCION\r\n" +
                                    "                                    FROM cesc.ENC_PARAMETROS_OFERTAWEB\r\n" +
                                    "                                    WHERE ID_PARAMETRO = '"+ ValorSQL.Texto(cuenta) + "'";
            return Consulta;
        }
        public string datos(string id)
        {
            // The extensions table joins on the unit's EXTENSION_1. top 1 keeps a single row when
            // that join or the employee join produces several.
            string Consulta2 = "\r\n" +
                            "                            select top 1 DESC_UR, PREFIJO_TITULO, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, CORREO, TELEFONO_1, EXTENSION_1, DIRECCION, COLONIA, ID_PBX\r\n" +
                            "                            from poa.UNIDADES_RESPONSABLES_POA\r\n" +
                            "                            LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON poa.UNIDADES_RESPONSABLES_POA.NUM_EMPLEADO = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO\r\n" +
                            "                            left join sii.UBICACIONES_SII ub on poa.UNIDADES_RESPONSABLES_POA.ID_UBICACION = ub.ID_UBICACION\r\n" +
                            "                            left join sii.DIRECCIONES_UBICS_SII dr on ub.ID_DIRECCION=dr.ID_DIRECCION\r\n" +
                            "                            LEFT JOIN SIANA.EXTENSIONES_SIANA ON poa.UNIDADES_RESPONSABLES_POA.EXTENSION_1 = SIANA.EXTENSIONES_SIANA.EXTENSION\r\n" +
                            "                            WHERE poa.UNIDADES_RESPONSABLES_POA.ID_UR = " + ValorSQL.Numero(id) + "";
            return Consulta2;
        }
        public List<Contacto_cuenta_servicio> Obtener_Contacto_cuenta_servicio(string cuenta)
        {
            Contacto_cuenta_servicio datos;
            List<Contacto_cuenta_servicio> lista = new List<Contacto_cuenta_servicio>();
            string consulta = this.getur(cuenta);
            DataSet dt = new DataSet();
            DataSet all = new DataSet();
            //Consulta a BD y llenado de objeto
            try
            {

                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                // Both readers share the connection opened just above. The second query runs only
                // after the first result has been read.
                ObtenerDatosSQL obtenerDatos2 = new ObtenerDatosSQL(ConexionActiva);

                dt = obtenerDatos.ObtenerDatosDS(consulta);
                // If the account has no parameter row, the method stops here, and finally still
                // closes the connection.
                if (dt.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }

                datos = new Contacto_cuenta_servicio();
                datos.Correo = dt.Tables[0].Rows[0]["EMAIL"].ToString();
                datos.Id_ur = dt.Tables[0].Rows[0]["ID_UR"].ToString();
                // The unit id from the first result becomes the numeric filter of the second
                // query. A blank or non-numeric ID_UR leaves that filter with no operand.
                string consulta2 =  this.datos(datos.Id_ur);
                all = obtenerDatos2.ObtenerDatosDS(consulta2);
                if (all.Tables[0].Rows.Count == 0)
                {
                    // If no unit row is found, the method also returns an empty list, even though
                    // the parameter row was found.
                    return lista;
                }
                // NOMBRE_ALTERNATIVO wins when it has text. An empty or database-null value, which
                // ToString turns into an empty string, falls back to the unit's DESC_UR.
                if (dt.Tables[0].Rows[0]["NOMBRE_ALTERNATIVO"].ToString() == null || dt.Tables[0].Rows[0]["NOMBRE_ALTERNATIVO"].ToString()=="")
                {
                    datos.Nombre = all.Tables[0].Rows[0]["DESC_UR"].ToString();
                }
                else
                {
                    datos.Nombre  = dt.Tables[0].Rows[0]["NOMBRE_ALTERNATIVO"].ToString();
                }
                
                // The social-media fields and office hours come from the parameter row, not from
                // the unit row.
                datos.facebook = dt.Tables[0].Rows[0]["FACEBOOK"].ToString();
                datos.instagram = dt.Tables[0].Rows[0]["INSTAGRAM"].ToString();
                datos.youtube = dt.Tables[0].Rows[0]["YOUTUBE"].ToString();
                datos.linkedin = dt.Tables[0].Rows[0]["LINKEDIN"].ToString();
                datos.tiktok = dt.Tables[0].Rows[0]["TIKTOK"].ToString();
                datos.whatsapp = dt.Tables[0].Rows[0]["WHATSAPP"].ToString();
                datos.x = dt.Tables[0].Rows[0]["X"].ToString();
                datos.wordpress = dt.Tables[0].Rows[0]["WORDPRES"].ToString();
                datos.horario_atencion = dt.Tables[0].Rows[0]["HORARIO_ATENCION"].ToString();

                // Only the title and names are copied from the unit row; Desc_ur, Tel, Ext and the
                // address fields stay unassigned.
                datos.Prefijo = all.Tables[0].Rows[0]["PREFIJO_TITULO"].ToString();
                datos.Nombre_responsable = all.Tables[0].Rows[0]["NOMBRE"].ToString();
                datos.AP = all.Tables[0].Rows[0]["APELLIDO_PATERNO"].ToString();
                datos.AM = all.Tables[0].Rows[0]["APELLIDO_MATERNO"].ToString();

                lista.Add(datos);

            }
            catch (SqlException s)
            {
                //En caso de que falle la consulta
                this.TerminarConexion();
                // A SqlException discards partial results and returns an empty list, which looks
                // the same as no match.
                lista = new List<Contacto_cuenta_servicio>();
            }
            finally
            {
                this.TerminarConexion();
            }
            return lista;
        }

    }
}
