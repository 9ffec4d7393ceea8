/*
 * Finds the contact behind a phone extension. Obtener_Contacto builds one query over the extension
 * directory joined to units, employees, locations and addresses, choosing the filter from the
 * shape of ID. It copies the first row into a single Contacto. The list is empty when nothing
 * matches or the query raises a SqlException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using AccesoABD;
using Newtonsoft.Json;

namespace Portal_Institucional.Class
{
    public class ContactoBD : ControladorConexion
    {
        #region Constructores
        public ContactoBD() : base() { }
        public ContactoBD(SqlConnection cnSQL) : base(cnSQL) { }
        public ContactoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion

        public List<Contacto> Obtener_Contacto(string ID)
        {
            Contacto datos;
            List<Contacto> lista = new List<Contacto>();
            string consultauno = "";
            // A five-character ID is split into one PBX character followed by a four-character
            // extension, so "21234" filters ID_PBX = 2 and EXTENSION = 1234. Any other length
            // matches the extension alone across every PBX. A null ID throws here, before the try.
            if (ID.Length == 5)
            {
                // Concatenating characters 1 to 4 drops the leading PBX character.
                var valor_1 = ID[1].ToString() + ID[2].ToString() + ID[3].ToString() + ID[4].ToString();
                consultauno = "select DESC_UR, PREFIJO_TITULO, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, CORREO, TELEFONO_1, EXTENSION_1, COALESCE(DIRECCION, '')as DIRECCION, COLONIA, ID_PBX\r\n" +
                                    "                                    FROM SIANA.EXTENSIONES_SIANA \r\n" +
                                    "                                    LEFT JOIN poa.UNIDADES_RESPONSABLES_POA ON SIANA.EXTENSIONES_SIANA.ID_UR = poa.UNIDADES_RESPONSABLES_POA.ID_UR\r\n" +
                                    "                                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON poa.UNIDADES_RESPONSABLES_POA.NUM_EMPLEADO = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO\r\n" +
                                    "                                    LEFT join sii.UBICACIONES_SII ub on poa.UNIDADES_RESPONSABLES_POA.ID_UBICACION = ub.ID_UBICACION\r\n" +
                                    "                                    LEFT join sii.DIRECCIONES_UBICS_SII dr on ub.ID_DIRECCION=dr.ID_DIRECCION\r\n" +
                                    "                                    where EXTENSION = "+ValorSQL.Numero(valor_1)+" and ID_PBX = "+ValorSQL.Numero(ID[0].ToString());
            }
            else
            {
                // Uses the same select and joins as the five-character case; only the WHERE clause
                // differs.
                consultauno = "select DESC_UR, PREFIJO_TITULO, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, CORREO, TELEFONO_1, EXTENSION_1, COALESCE(DIRECCION, '')as DIRECCION, COLONIA, ID_PBX\r\n" +
                "                                    FROM SIANA.EXTENSIONES_SIANA \r\n" +
                "                                    LEFT JOIN poa.UNIDADES_RESPONSABLES_POA ON SIANA.EXTENSIONES_SIANA.ID_UR = poa.UNIDADES_RESPONSABLES_POA.ID_UR\r\n" +
                "                                    LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON poa.UNIDADES_RESPONSABLES_POA.NUM_EMPLEADO = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO\r\n" +
                "                                    LEFT join sii.UBICACIONES_SII ub on poa.UNIDADES_RESPONSABLES_POA.ID_UBICACION = ub.ID_UBICACION\r\n" +
                "                                    LEFT join sii.DIRECCIONES_UBICS_SII dr on ub.ID_DIRECCION=dr.ID_DIRECCION\r\n" +
                "                                    where EXTENSION = " + ValorSQL.Numero(ID);
            }
            DataSet datoss = new DataSet();
            //Consulta a BD y llenado de objeto
            try
            {
                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                datoss = obtenerDatos.ObtenerDatosDS(consultauno);
                // When several rows match, only the first one returned is used.
                if (datoss.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }

                datos = new Contacto();
                datos.Desc_ur = datoss.Tables[0].Rows[0]["DESC_UR"].ToString();
                datos.Prefijo = datoss.Tables[0].Rows[0]["PREFIJO_TITULO"].ToString();
                datos.Nombre = datoss.Tables[0].Rows[0]["NOMBRE"].ToString();
                datos.AP = datoss.Tables[0].Rows[0]["APELLIDO_PATERNO"].ToString();
                datos.AM = datoss.Tables[0].Rows[0]["APELLIDO_MATERNO"].ToString();
                datos.Correo = datoss.Tables[0].Rows[0]["CORREO"].ToString();
                datos.Tel = datoss.Tables[0].Rows[0]["TELEFONO_1"].ToString();
                datos.Ext = datoss.Tables[0].Rows[0]["EXTENSION_1"].ToString();
                // COALESCE in the query turns a null address into an empty string. Any address
                // containing "Referenciado" is replaced by an empty string.
                if(datoss.Tables[0].Rows[0]["DIRECCION"].ToString().Contains("Referenciado"))
                {
                    datos.Direccion = "";
                }
                else
                {
                    datos.Direccion = datoss.Tables[0].Rows[0]["DIRECCION"].ToString();
                }
                
                datos.Colonia = datoss.Tables[0].Rows[0]["COLONIA"].ToString();
                // Ciudad receives the PBX identifier, not a city name from the address tables.
                datos.Ciudad = datoss.Tables[0].Rows[0]["ID_PBX"].ToString();
                lista.Add(datos);

            }
            catch (SqlException s)
            {
                //En caso de que falle la consulta
                this.TerminarConexion();
                // A query failure returns an empty list, the same as no match, so callers cannot
                // tell the two apart.
                lista = new List<Contacto>();
            }
            finally
            {
                // finally also runs on the early return above, so the connection is closed on
                // every path out of the try.
                this.TerminarConexion();
            }
            return lista;
        }

    }
}
