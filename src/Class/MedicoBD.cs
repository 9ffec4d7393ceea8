/*
 * Loads the doctors that are active and marked visible on the monitor, with specialty, clinic and
 * phone, into a list of Medico objects. Medico only carries strings. MedicoBD takes its connection
 * and optional transaction from ControladorConexion and hands both to ObtenerDatosSQL, which
 * returns the result as a DataSet. Obtener_Medicos opens the connection, maps every row and closes
 * it. On a SqlException it closes the connection and returns an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccesoABD;
using System.Data;

namespace Portal_Institucional.Class
{
    public class Medico
    {
        public String Espacialidad { get; set; }

        public String Nombre { get; set; }

        public String Ubicacion { get; set; }

        public String Direccion { get; set; }

        public String Consultorio { get; set; }

        public String Telefono { get; set; }

        public Medico()
        {
        }
    }


    public class MedicoBD : ControladorConexion
    {

        public MedicoBD()
            : base()
        {

        }

        public MedicoBD(SqlConnection cnSQL)
            : base(cnSQL)
        {

        }

        public MedicoBD(SqlConnection cnSQL, SqlTransaction trSQL)
            : base(cnSQL, trSQL)
        {

        }

        public List<Medico> Obtener_Medicos()
        {
            Medico medico;
            List<Medico> medicos = new List<Medico>{ };
            // Each name part is wrapped in ISNULL, so a missing surname leaves a blank instead of
            // turning the whole concatenation NULL. Clinics named PARTICULAR take the doctor's own
            // address and others take the clinic's. The blank phone mask becomes an empty string,
            // and ' Y ' is lowered to ' y ' in specialty names. Rows come grouped by specialty,
            // then by surnames.
            string consulta = @"
                                 SELECT ( ISNULL( MED.APELLIDO_PATERNO,'') + ' ' + ISNULL(MED.APELLIDO_MATERNO,'') + ' '+ ISNULL( MED.NOMBRE,'') ) AS NOMBRE_COMPLETO,
                                            CLI.ID_CLINICA,
                                            CASE WHEN CLI.ID_CLINICA > 0 THEN  (NOMBRE_CLINICA)
                                                 ELSE ''
                                            END  AS NOMBRE_CLINICA,
                                            CASE WHEN NOMBRE_CLINICA ='PARTICULAR' THEN MED.DIRECCION_CLINICA_PART
                                                 ELSE CLI.DIRECCION
                                            END AS DIRECCION,
                                            DIRECCION_CLINICA_PART,
                                            CONSULTORIO,
                                            TELEFONO_1,
                                            CASE WHEN TELEFONO_1 = '(   )    -  -' THEN ''
                                                 ELSE TELEFONO_1  END
                                            AS TELEFONOS,
                                            MED.ID_ESPECIALIDAD_MEDICA,
                                            REPLACE ( (DESC_ESPECIALIDAD) , ' Y ', ' y ') AS DESC_ESPECIALIDAD ,
                                            NOTAS_HORARIO
                                FROM SM.MEDICOS_SM MED
                                            LEFT JOIN SM.CLINICAS_SM CLI on CLI.ID_CLINICA = MED.ID_CLINICA
                                            LEFT JOIN SM.ESPECIALIDADES_MEDICAS_SM ESP on ESP.ID_ESPECIALIDAD_MEDICA=MED.ID_ESPECIALIDAD_MEDICA
                                WHERE ACTIVO= 1
                                           AND VISIBLE_MONITOR = 1
                                ORDER BY DESC_ESPECIALIDAD, MED.APELLIDO_PATERNO, APELLIDO_MATERNO;
                               
                              ";
            DataSet ds = new DataSet();

            try
            {
                IniciarConexion();
                ObtenerDatosSQL oDatos = new ObtenerDatosSQL(ConexionActiva, TransaccionActiva);
                ds = oDatos.ObtenerDatosDS(consulta);
                // Only the first result table is read, and each row yields one Medico. Ubicacion
                // receives the computed DIRECCION column and Direccion receives the clinic name.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    medico = new Medico();
                    medico.Espacialidad = row["DESC_ESPECIALIDAD"].ToString();
                    medico.Nombre = row["NOMBRE_COMPLETO"].ToString();
                    medico.Ubicacion = row["DIRECCION"].ToString();
                    medico.Direccion = row["NOMBRE_CLINICA"].ToString();
                    medico.Consultorio = row["CONSULTORIO"].ToString();
                    medico.Telefono = row["TELEFONOS"].ToString();
                    medicos.Add(medico);
                }
                TerminarConexion();
            }
            catch (SqlException ex)
            {
                TerminarConexion();
                // A fresh list replaces any rows mapped before the failure, so callers get either
                // every doctor or none.
                medicos = new List<Medico>();
            }

            return medicos;
        }

    }

}
