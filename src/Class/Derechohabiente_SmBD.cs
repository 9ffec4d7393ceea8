/*
 * Looks up the name and medical service of each employee whose mail equals a user ID with a fixed
 * domain appended, returning one Derechohabiente_Sm per matching row.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using AccesoABD;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Summary description for Derechohabiente_SmBD
    /// </summary>
    public class Derechohabiente_SmBD : ControladorConexion
    {
        public Derechohabiente_SmBD() : base()
        {
        }
        public Derechohabiente_SmBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }
        public Derechohabiente_SmBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }


        /// <summary>
        /// Obtiene el nombre y el servicio médico en base al id ligado a la cuenta del usuario logeado.
        /// </summary>
        /// <returns></returns>
        public List<Derechohabiente_Sm> Obtener_Derechohabiente_Sm(string ID)
        {
            Derechohabiente_Sm ObjDerechohabiente;
            // The list can hold several entries when several employee rows share the same mail. It
            // is empty both when nothing matches and when the query fails.
            List<Derechohabiente_Sm> LstDerechohabiente = new List<Derechohabiente_Sm>();
            string SQL = @"
                                      SELECT NOMBRE, SERVICIO_MEDICO
                                      FROM rhum.V_RHUM_NOMBRE_EMPLEADO
                                      where correo = @CORREO";

            SqlParameter[] ParametrosSQL = new SqlParameter[1];
            // The ID travels as a parameter rather than being spliced into the SQL text; for
            // example 'abc' is compared with 'abc' followed by the fixed domain suffix.
            ParametrosSQL[0] = new SqlParameter("CORREO", ID + "@privorix.mx");

            DataSet DS = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                DS = OD.ObtenerDatosDS(SQL, ParametrosSQL);

                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    ObjDerechohabiente = new Derechohabiente_Sm();
                    ObjDerechohabiente.Nombre = DR["NOMBRE"].ToString();
                    ObjDerechohabiente.Servicio = DR["SERVICIO_MEDICO"].ToString();


                    LstDerechohabiente.Add(ObjDerechohabiente);
                }

                TerminarConexion();
            }
            catch (SqlException Ex)
            {

                TerminarConexion();
                // Any SqlException yields an empty list and drops any rows already read.
                LstDerechohabiente = new List<Derechohabiente_Sm>();

            }
            return LstDerechohabiente;
        }
    }
}
