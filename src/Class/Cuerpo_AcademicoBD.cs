/*
 * Loads every academic body with its responsible employee's full name and a status label, and maps
 * each row to a Cuerpo_Academico. The single query runs between IniciarConexion and
 * TerminarConexion on the object's active connection and transaction. A SqlException is turned
 * into an empty list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using AccesoABD;

namespace Portal_Institucional.Class
{
    /// <summary>
    /// Summary description for Cuerpo_AcademicoBD
    /// </summary>
    public class Cuerpo_AcademicoBD : ControladorConexion
    {
        public Cuerpo_AcademicoBD() : base()
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON UNA CONEXIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        public Cuerpo_AcademicoBD(SqlConnection cnSQL) : base(cnSQL)
        {
        }

        /// <summary>
        /// CONSTRUCTOR CON CONEXIÓN SQL Y TRANSACCIÓN SQL
        /// </summary>
        /// <param name="cnSQL"></param>
        /// <param name="trSQL"></param>
        public Cuerpo_AcademicoBD(SqlConnection cnSQL, SqlTransaction trSQL) : base(cnSQL, trSQL)
        {
        }

        /// <summary>
        /// Obtiene los datos de los cuerpo_academico
        /// </summary>
        /// <returns></returns>
        public List<Cuerpo_Academico> Obtener_Cuerpos_Academicos()
        {
            Cuerpo_Academico ObjCuerpo_Academico;
            List<Cuerpo_Academico> LstCuerpo_Academico = new List<Cuerpo_Academico>(); ;
            // The inner join drops bodies whose responsible employee has no row in the employee
            // view, and the <> 0 test also excludes NULL ids. Status takes the first true flag in
            // the order consolidated, consolidating, forming, and is '' if none is set. The name
            // skips null or empty surnames: 'Ana', NULL, 'Ruiz' gives 'Ana Ruiz'. CONCAT treats a
            // NULL key or description as empty text.
            string SQL = @"SELECT
                                  CA.ID_CUERPO_ACADEMICO,
                                  CA.DES_INSTITUTO INSTITUTO,
                                  CONCAT(CA.CVE_CUERPO_ACADEMICO, ' - ', CA.DESC_CUERPO_ACADEMICO) NOMBRE_CUERPO_ACADEMICO,
                                  CA.NUM_EMPLEADO_RESPONSABLE NUM_EMPLEADO,
                                  (EMP.NOMBRE + CASE WHEN ISNULL(EMP.APELLIDO_PATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_PATERNO END + CASE WHEN ISNULL(EMP.APELLIDO_MATERNO, '') = '' THEN '' ELSE ' ' + EMP.APELLIDO_MATERNO END) NOMBRE,
                                  CASE WHEN CA.CONSOLIDADO = 1 THEN 'Consolidado' ELSE CASE WHEN CA.EN_CONSOLIDACION = 1 THEN 'En consolidacion' ELSE CASE WHEN CA.EN_FORMACION = 1 THEN 'En formación'ELSE '' END END END ESTATUS
                                FROM PINV.CUERPOS_ACADEMICOS_PINV CA
                                JOIN rhum.V_RHUM_NOMBRE_EMPLEADO EMP ON EMP.NUM_EMPLEADO = CA.NUM_EMPLEADO_RESPONSABLE
                                WHERE CA.ID_CUERPO_ACADEMICO <> 0";

            DataSet DS = new DataSet();
            try
            {
                IniciarConexion();
                ObtenerDatosSQL OD = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                DS = OD.ObtenerDatosDS(SQL);

                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    ObjCuerpo_Academico = new Cuerpo_Academico();
                    // Both ids are non-null because of the WHERE and the join, so Convert.ToInt32
                    // always receives a value. Exceptions other than SqlException are not caught
                    // here.
                    ObjCuerpo_Academico.Id_Cuerpo_Academico = Convert.ToInt32(DR["ID_CUERPO_ACADEMICO"]);
                    ObjCuerpo_Academico.Instituto = DR["INSTITUTO"].ToString();
                    ObjCuerpo_Academico.Nombre_Cuerpo_Academico = DR["NOMBRE_CUERPO_ACADEMICO"].ToString();
                    ObjCuerpo_Academico.Num_Empleado = Convert.ToInt32(DR["NUM_EMPLEADO"]);
                    ObjCuerpo_Academico.Nombre = DR["NOMBRE"].ToString();
                    ObjCuerpo_Academico.Estatus = DR["ESTATUS"].ToString();

                    LstCuerpo_Academico.Add(ObjCuerpo_Academico);
                }

                TerminarConexion();
            }
            catch (SqlException Ex)
            {

                TerminarConexion();
                // Rows already mapped are discarded, so to the caller a query failure looks the
                // same as no data.
                LstCuerpo_Academico = new List<Cuerpo_Academico>();

            }
            return LstCuerpo_Academico;
        }



    }
}
