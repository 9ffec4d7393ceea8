/*
 * Resolves the contact for an academic program through a chain of three lookups. The program key
 * gives ID_PROGRAMA, getur takes the most recent EJERCICIO row for that program to get ID_UR, and
 * datos fetches the unit and its head. Obtener_Contacto_nombre runs the chain on one connection
 * and returns an empty list at the first step without rows. ciudad is a separate helper that
 * reuses whatever connection is already active.
 */
using AccesoABD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
namespace Portal_Institucional.Class
{
    public class Contacto_nombreBD : ControladorConexion
    {
        #region Constructores
        public Contacto_nombreBD() : base() { }
        public Contacto_nombreBD(SqlConnection cnSQL) : base(cnSQL) { }
        public Contacto_nombreBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL) { }
        #endregion

        public string getur(string idprograma)
        {
            // ORDER BY EJERCICIO DESC with top 1 picks the unit assigned in the latest exercise;
            // earlier assignments are ignored.
            string Consulta = "select top 1 EJERCICIO, ID_UR from cesc.PROGRAMAS_UR_CE WHERE ID_PROGRAMA = "+ValorSQL.Numero(idprograma)+" ORDER BY EJERCICIO DESC";
            return Consulta;
        }
        public string datos(string id)
        {
            // This is the same unit lookup as in Contacto_cuenta_servicioBD: one row for the unit,
            // joined to its head, location, address and extension.
            string Consulta2 = "\r\n" +
                            "                            select top 1 DESC_UR, PREFIJO_TITULO, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, CORREO, TELEFONO_1, EXTENSION_1, DIRECCION, COLONIA, ID_PBX\r\n" +
                            "                            from poa.UNIDADES_RESPONSABLES_POA\r\n" +
                            "                            LEFT JOIN rhum.V_RHUM_NOMBRE_EMPLEADO ON poa.UNIDADES_RESPONSABLES_POA.NUM_EMPLEADO = rhum.V_RHUM_NOMBRE_EMPLEADO.NUM_EMPLEADO\r\n" +
                            "                            left join sii.UBICACIONES_SII ub on poa.UNIDADES_RESPONSABLES_POA.ID_UBICACION = ub.ID_UBICACION\r\n" +
                            "                            left join sii.DIRECCIONES_UBICS_SII dr on ub.ID_DIRECCION=dr.ID_DIRECCION\r\n" +
                            "                            LEFT JOIN SIANA.EXTENSIONES_SIANA ON poa.UNIDADES_RESPONSABLES_POA.EXTENSION_1 = SIANA.EXTENSIONES_SIANA.EXTENSION\r\n" +
                            "                            WHERE poa.UNIDADES_RESPONSABLES_POA.ID_UR = "+ValorSQL.Numero(id)+"";
            return Consulta2;
        }
        /// <summary>
        /// ciudad does not call IniciarConexion, so the caller must already have opened the
        /// connection. It returns the ID_PBX of the matching extension id, or an empty string when
        /// none matches.
        /// </summary>
        public string ciudad(string ext)
        {
            string id_pbx = "";
            DataSet datos2 = new DataSet();
            ObtenerDatosSQL obtenerDatos2 = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
            string Consulta = "select ID_PBX from SIANA.EXTENSIONES_SIANA where ID_EXTENSION = "+ValorSQL.Numero(ext)+" ";
            datos2 = obtenerDatos2.ObtenerDatosDS(Consulta);
            int cantidad = datos2.Tables[0].Rows.Count;
            if (cantidad > 0)
            {
                id_pbx = datos2.Tables[0].Rows[0]["ID_PBX"].ToString();
            }
                
            return id_pbx;
        }

        //Metodo para obtener todos los registros que tenemos de la Ur Y Nombre de Persona
        public List<Contacto_nombre> Obtener_Contacto_nombre(string nombre)
        {

            // nombre is matched as the numeric CVE_PROGRAMA through ValorSQL.Numero, so text that
            // does not parse leaves the comparison with no operand.
            Contacto_nombre datos;
            List<Contacto_nombre> lista = new List<Contacto_nombre>();
            string consultauno = "select ID_PROGRAMA from cesc.PROGRAMAS_CE where CVE_PROGRAMA = " + ValorSQL.Numero(nombre) + "";
            DataSet datoss = new DataSet();
            DataSet datoss2 = new DataSet();
            DataSet datoss3 = new DataSet();
            //Consulta a BD y llenado de objeto
            try
            {
                this.IniciarConexion();
                ObtenerDatosSQL obtenerDatos = new ObtenerDatosSQL(ConexionActiva);
                ObtenerDatosSQL obtenerDatos2 = new ObtenerDatosSQL(ConexionActiva);
                ObtenerDatosSQL obtenerDatos3 = new ObtenerDatosSQL(ConexionActiva);
                datoss = obtenerDatos.ObtenerDatosDS(consultauno);
                // Each of the three lookups returns the empty list when it finds no row, and
                // finally closes the connection on these early returns too.
                if (datoss.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }
                datos = new Contacto_nombre();
                datos.id_programa = datoss.Tables[0].Rows[0]["ID_PROGRAMA"].ToString();
                string consulta2 = this.getur(datos.id_programa);
                // getur runs on obtenerDatos3 and datos on obtenerDatos2. The order that matters
                // is the data dependency: program id, then unit id, then contact.
                datoss3 = obtenerDatos3.ObtenerDatosDS(consulta2);
                if (datoss3.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }
                datos.id_ur = datoss3.Tables[0].Rows[0]["ID_UR"].ToString();
                string consulta3 = this.datos(datos.id_ur);
                datoss2 = obtenerDatos2.ObtenerDatosDS(consulta3);
                if (datoss2.Tables[0].Rows.Count == 0)
                {
                    return lista;
                }



                datos.Desc_ur = datoss2.Tables[0].Rows[0]["DESC_UR"].ToString();
                datos.Prefijo = datoss2.Tables[0].Rows[0]["PREFIJO_TITULO"].ToString();
                datos.Nombre = datoss2.Tables[0].Rows[0]["NOMBRE"].ToString();
                datos.AP = datoss2.Tables[0].Rows[0]["APELLIDO_PATERNO"].ToString();
                datos.AM = datoss2.Tables[0].Rows[0]["APELLIDO_MATERNO"].ToString();
                datos.Correo = datoss2.Tables[0].Rows[0]["CORREO"].ToString();
                datos.Tel = datoss2.Tables[0].Rows[0]["TELEFONO_1"].ToString();
                datos.Ext = datoss2.Tables[0].Rows[0]["EXTENSION_1"].ToString();
                // Addresses containing "Referenciado" are blanked. This query has no COALESCE, but
                // a null DIRECCION still reaches Contains as an empty string, because a database
                // null converts to an empty string.
                if(datoss2.Tables[0].Rows[0]["DIRECCION"].ToString().Contains("Referenciado"))
                {
                    datos.Direccion = "";
                }
                else
                {
                    datos.Direccion = datoss2.Tables[0].Rows[0]["DIRECCION"].ToString();
                }
                
                datos.Colonia = datoss2.Tables[0].Rows[0]["COLONIA"].ToString();
                // Ciudad stores the PBX id from the extension join. It is empty when the unit's
                // extension has no directory entry.
                datos.Ciudad = datoss2.Tables[0].Rows[0]["ID_PBX"].ToString();
                lista.Add(datos);


            }
            catch (SqlException s)
            {
                //En caso de que falle la consulta
                this.TerminarConexion();
                // A SqlException discards the partial object and returns an empty list.
                lista = new List<Contacto_nombre>();
            }
            finally
            {
                this.TerminarConexion();
            }
            return lista;

        }
    }
}
