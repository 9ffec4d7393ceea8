using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AccesoDatos;

namespace Portal_Institucional.Class
{
    public class DirectorioBD
    {
        public List<Directorio_Dependencia> Obtener_Directorio_Dependencias()
        {
            List<Directorio_Dependencia> dependencias_directorio = new List<Directorio_Dependencia>();
            Directorio_Dependencia dependencia_directorio;
            // Only top-level entries (padre = 0), ordered by name.
            var sql = "SELECT id, nombre FROM portal_clasificaciones WHERE padre = 0 ORDER BY nombre";
            DataClass accesodata = new DataClass();
            DataTable lst_directorio = accesodata.EjecutarConsulta(sql);
            lst_directorio.MoveFirst();

            while (!lst_directorio.Eof())
            {
                dependencia_directorio = new Directorio_Dependencia();
                dependencia_directorio.Id_UR = lst_directorio.Value("id");
                dependencia_directorio.Desc_UR = lst_directorio.Value("nombre");
                dependencias_directorio.Add(dependencia_directorio);
                lst_directorio.MoveNext();
            }

            return dependencias_directorio;
        }
        public string Obtener_Directorio_Dependencias_Detalle(int id)
        {
            // Builds an HTML table; a null result yields an empty table, and stored values are
            // inserted as they are.
            string sql = "SELECT nombre, correo, direccion, pagina_web, telefono_directo, extensiones, google_maps, img_ruta, img_ruta FROM portal_clasificaciones WHERE id = " + id;
            string detalle = "<table style='width: 100%;'>";
            DataClass accesodata = new DataClass();
            DataTable lst_detalle = accesodata.EjecutarConsulta(sql);
            if (lst_detalle != null) {
                lst_detalle.MoveFirst();
                // The image row appears only when img_ruta is non-empty.
                if (lst_detalle.Value("img_ruta") != "")
                {
                    detalle += "<tr>";
                    detalle += "<td colspan='3' style='text-align:center;'><img src='/wp-content/uploads/directorio/" + lst_detalle.Value("img_ruta") + "' class='img-fluid' alt='" + lst_detalle.Value("nombre") + "'/></td>";
                    detalle += "</tr>";
                }
                detalle += "<tr>";
                detalle += "<td style='vertical-align: middle; width: 32px; padding: 5px 10px;'><i class='fa fa-2x fa-location-arrow' aria-hidden='true'></i></td>";
                detalle += "<td style='width:40px; padding: 5px 10px;'><b>Dirección:</b></td>";
                detalle += "<td style='padding: 5px 10px;'>" + lst_detalle.Value("direccion") + "</td>";
                detalle += "</tr>";
                detalle += "<tr>";
                detalle += "<td style='vertical-align: middle; width: 32px; padding: 5px 10px;'><i class='fa fa-2x fa-envelope' aria-hidden='true'></i></td>";
                detalle += "<td style='width:40px; padding: 5px 10px;'><b>Correo:</b></td>";
                detalle += "<td style='padding: 5px 10px;'>" + lst_detalle.Value("correo") + "</td>";
                detalle += "</tr>";
                
                detalle += "<tr>";
                detalle += "<td style='vertical-align: middle; width: 32px; padding: 5px 10px;'><i class='fa fa-2x fa-phone' aria-hidden='true'></i></td>";
                detalle += "<td style='width:40px; padding: 5px 10px;'><b>Tel:</b></td>";
                detalle += "<td style='padding: 5px 10px;'>" + lst_detalle.Value("telefono_directo") + "</td>";
                detalle += "</tr>";
                detalle += "<tr>";
                detalle += "<td style='vertical-align: middle; width: 32px; padding: 5px 10px;'><i class='fa fa-2x fa-globe' aria-hidden='true'></i></td>";
                detalle += "<td style='width:40px; padding: 5px 10px;'><b>Web:</b></td>";
                detalle += "<td style='padding: 5px 10px;'>" + lst_detalle.Value("pagina_web") + "</td>";
                detalle += "</tr>";
            }
            detalle += "</table>";
            return detalle;
        }

        public List<Directorio_Persona> Obtener_Directorio_Persona()
        {
            List<Directorio_Persona> personas = new List<Directorio_Persona>();
            Directorio_Persona persona;
            // Ordered by dependency id, then name, so people in one dependency stay together.
            var sql = "SELECT dp.nombre, pc.nombre as desc_ur, dep, e_mail, Ubicacion_PBX FROM directorio_personas dp inner join portal_clasificaciones pc on dp.ur = pc.id ORDER BY ur, nombre ASC";

            DataClass accesodata = new DataClass();
            DataTable lst_directorio = accesodata.EjecutarConsulta(sql);
            if (lst_directorio != null)
            {
                lst_directorio.MoveFirst();

                while (!lst_directorio.Eof())
                {
                    persona = new Directorio_Persona();
                    persona.Nombre = lst_directorio.Value("nombre");
                    persona.Desc_UR = lst_directorio.Value("desc_ur");
                    persona.Extension = lst_directorio.Value("dep");
                    persona.Correo = lst_directorio.Value("e_mail");
                    persona.Ubicacion_PBX = lst_directorio.Value("Ubicacion_PBX");
                    personas.Add(persona);
                    lst_directorio.MoveNext();
                }
            }

            return personas;
        }
    }
}
