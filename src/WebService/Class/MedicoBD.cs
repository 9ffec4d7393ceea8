/*
 * Reads every specialty and extension pairing from the two nuevo_catalogo tables and returns one
 * Medico per row. Casing is left to Service.Medicos.
 */
using AccesoDatos;
using System.Collections.Generic;

namespace Portal_Institucional.Class
{ 
    public class MedicoBD
    { 
        public List<Medico> Obtener_Medicos()
        {
            List<Medico> medicos = new List<Medico>();
            Medico medico;
            // The INNER JOIN drops extensions whose ept_id has no specialty type, and specialty
            // types with no extension.
            string sql = "SELECT ept.ept_especialidad, nce.nce_nombre, nce.nce_ubicacion, nce.nce_direccion, nce.nce_consultorio, nce.nce_telefonos FROM nuevo_catalogo_especialidadtipo ept INNER JOIN nuevo_catalogo_extension nce ON ept.ept_id = nce.ept_id";
            DataClass accesodata = new DataClass();
            DataTable lst_medico = accesodata.EjecutarConsulta(sql);
            lst_medico.MoveFirst();
            while (!lst_medico.Eof())
            {
                medico = new Medico();
                // Each column maps by name to one Medico property; ept_especialidad fills
                // Espacialidad.
                medico.Espacialidad = lst_medico.Value("ept_especialidad");
                medico.Nombre = lst_medico.Value("nce_nombre");
                medico.Ubicacion = lst_medico.Value("nce_ubicacion");
                medico.Direccion = lst_medico.Value("nce_direccion");
                medico.Consultorio = lst_medico.Value("nce_consultorio");
                medico.Telefono = lst_medico.Value("nce_telefonos");
                medicos.Add(medico);
                lst_medico.MoveNext();
            }
            return medicos;
        }
    }
}
