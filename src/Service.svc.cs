/*
 * Implements the IService operations. Each public method creates a new data-access object from
 * Portal_Institucional.Class, calls it once and reshapes the result. Results come back as HTML
 * fragments built by string concatenation, as delimited strings such as 'a,b' or '&'-joined
 * fields, or as lists of fixed-width string arrays for tables. The store methods receive one
 * packed string and split it on '?', ',', '&', ']' and '}', so they depend on the exact delimiters
 * the data classes write. No state is kept between calls, so the methods can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Portal_Institucional.Class;

namespace Portal_Institucional
{
    public partial class Service : IService
    {
        /// <summary>
        /// Builds the product view as two Bootstrap columns: thumbnails and a main image on the
        /// left; title, price and the color, size and gender choices on the right. Every value
        /// comes from splitting the single string returned by Detalle_tiendaBD on different
        /// delimiters, so the positions read below must match how that string is assembled.
        /// </summary>
        public string Detalle_tienda(string ID)
        {
            string html = "";
            Detalle_tiendaBD tienda = new Detalle_tiendaBD();
            string datos = tienda.Obtener_Productos(ID);
            // Entry 1 of the '?' split is either the not-found marker or a backslash path for the
            // main image. Entries 2 up to the second-to-last feed the thumbnails.
            string[] secciones = datos.Split('?');
            // Entries 1 to 4 of the comma split give the title, the price, and the color and
            // gender that start out active.
            string[] campos = datos.Split(',');
            string titulo = campos[1];
            // Each option list is the text between the first and second occurrence of its
            // delimiter, split on commas: '&' for colors, ']' for sizes, '}' for genders. If a
            // delimiter is absent, index 1 does not exist and IndexOutOfRangeException is thrown.
            string[] colores = datos.Split('&')[1].Split(',');
            string[] tallas = datos.Split(']')[1].Split(',');
            string[] generos = datos.Split('}')[1].Split(',');

            // Strips HOMBRE and MUJER wherever they occur in the title; any spaces around them
            // remain.
            titulo = titulo.Replace("HOMBRE", "").Replace("MUJER", "");

            html += "<div class='col-md-7 col-sm-6' style='display: flex;'>";
            html += "<div class='col-sm-3'>";
            // With the not-found marker, the thumbnail column and the main area both show the same
            // placeholder picture.
            if (secciones[1].Contains("no encontrado"))
            {
                html += "<img src='https://www.guarconsa.com/assets/images/image-not-found.png' style='width: 80%;'>";
                html += "</div>";
                html += "<div class='col-sm-9' id='imagen_producto'>";
                html += "<img src='https://www.guarconsa.com/assets/images/image-not-found.png' style='width: 80%;'>";
            }
            else
            {
                // Only backslash segments 3, 4 and 5 go into the image URL, so a\b\c\d\e\f.jpg
                // becomes d/e/f.jpg. A path with fewer than six segments throws
                // IndexOutOfRangeException.
                string[] ruta_principal = secciones[1].Split('\\');
                int numero_imagen = 1;
                // The loop stops before the last section. With five sections, only entries 2 and 3
                // become thumbnails.
                for (int i = 2; i <= secciones.Length - 2; i++)
                {
                    string[] ruta = secciones[i].Split('\\');
                    // Thumbnails are numbered img_1, img_2, … and pass that id to cambia_img when
                    // clicked.
                    html += "<img src = 'https://imagenes.portal-escolar.example/tienda/" + ruta[3] + "/" + ruta[4] + "/" + ruta[5] + "' style='width: 80%;display: block;margin: 0 auto;margin-bottom: 8%;cursor: pointer;' id='img_" + numero_imagen + "' onclick='cambia_img(this.id)'>";
                    numero_imagen++;
                }
                html += "</div>";
                html += "<div class='col-sm-9' id='imagen_producto'>";
                // The main image uses the section 1 path. That path is not among the thumbnails
                // unless a later section repeats it.
                html += "<img src='https://imagenes.portal-escolar.example/tienda/" + ruta_principal[3] + "/" + ruta_principal[4] + "/" + ruta_principal[5] + "' style='width: 100%;' id='img_principal'>";
            }
            html += "</div>";
            html += "</div>";

            html += "<div class='col-md-5 col-sm-6'>";
            html += "<nav aria-label='breadcrumb'>";
            html += "<ol class='breadcrumb'>";
            html += "<li class='breadcrumb-item'>ROPA</li>";
            html += "<li class='breadcrumb-item'>" + titulo + "</li>";
            html += "</ol>";
            html += "</nav>";
            html += "<p class='titulo5'>" + titulo + "</p>";
            // campos[2] is written after the dollar sign exactly as received, with no number
            // formatting.
            html += "<p style='font-size: 20px;'>$" + campos[2] + "</p>";

            html += "<p style='margin-bottom:0;'>Colores disponibles</p>";
            html += "<div class='btn-group btn-group-toggle' data-toggle='buttons' style='width:100%;'>";
            // Stopping at Length - 2 drops the last comma piece, which is empty when the list ends
            // with a comma. For 'Rojo,Azul,' the buttons are Rojo and Azul.
            for (int i = 0; i <= colores.Length - 2; i++)
            {
                // A color button starts active when it equals campos[3] and, like the gender
                // buttons, calls redirecciona on click. Size buttons never start active and have
                // no click handler.
                html += Opcion_tienda(colores[i], campos[3] == colores[i], true);
            }
            html += "</div>";
            html += "<br><br><br>";

            html += "<p style='margin-bottom:0;'>Elige tu talla</p>";
            html += "<div class='btn-group btn-group-toggle' data-toggle='buttons' style='width:100%;'>";
            for (int i = 0; i <= tallas.Length - 2; i++)
            {
                html += Opcion_tienda(tallas[i], false, false);
            }
            html += "</div>";
            html += "<br><br><br>";

            html += "<p style='margin-bottom:0;'>Género</p>";
            html += "<div class='btn-group btn-group-toggle' data-toggle='buttons' style='width:100%;'>";
            for (int i = 0; i <= generos.Length - 2; i++)
            {
                // The gender button whose text equals campos[4] starts active.
                html += Opcion_tienda(generos[i], campos[4] == generos[i], true);
            }
            html += "</div>";
            html += "<br><br>";
            html += "<p><u>DEVOLUCIONES</u><br> Únicamente al momento de recoger su compra</p>";
            html += "</div>";
            return html;
        }

        /// <summary>
        /// Returns one Bootstrap toggle label that wraps a radio input followed by texto. activo
        /// adds the active class, and redirecciona adds onclick='redirecciona(this)'.
        /// </summary>
        private string Opcion_tienda(string texto, bool activo, bool redirecciona)
        {
            string opcion = "<label class='btn btn-outline-secondary" + (activo ? " active" : "") + "' style='cursor: pointer;'" + (redirecciona ? " onclick='redirecciona(this)'" : "") + ">";
            opcion += "<input type='radio' name='options' id='option1' autocomplete='off'>" + texto;
            opcion += "</label>";
            return opcion;
        }

        /// <summary>
        /// Returns table rows: a CATEGORIAS header, then one link row per '&amp;' piece of the form
        /// name,id,key. Each link puts the id and key in the query string and shows the name as its
        /// text.
        /// </summary>
        public string Categorias_tienda(string ID)
        {
            string html = "";
            Categorias_tiendaBD categorias_bd = new Categorias_tiendaBD();
            string datos = categorias_bd.Obtener_Productos(ID);
            string[] categorias = datos.Split('&');
            html += "<tr>";
            html += "<td class='texto9'>CATEGORIAS</td>";
            html += "</tr>";
            // The loop stops before the last '&' piece, so three pieces render two rows.
            for (int i = 0; i <= categorias.Length - 2; i++)
            {
                string[] campos = categorias[i].Split(',');
                // Row ids are the loop index 0, 1, 2, …, which colori and colorf receive on mouse
                // over and mouse out.
                html += "<tr id='" + i + "' onmouseover='colori(this.id)' onmouseout='colorf(this.id)'><td><a href='https://www.portal-escolar.example/tiendaoficial/productos.html?" + campos[1] + ", " + campos[2] + "'>" + campos[0] + "</a></td></tr>";
            }
            return html;
        }

        /// <summary>
        /// Returns one image tag for a color: the placeholder when the lookup text contains 'no
        /// encontrado', otherwise the image whose path follows the first '?'.
        /// </summary>
        public string Colores_tienda(string ID)
        {
            string html = "";
            Colores_tiendaBD colores_bd = new Colores_tiendaBD();
            string datos = colores_bd.Obtener_Productos(ID);
            if (datos.Contains("no encontrado"))
            {
                html += "<img src='https://www.guarconsa.com/assets/images/image-not-found.png' style='width: 80%;'>";
            }
            else
            {
                // Builds the URL from backslash segments 3 to 5 of the path, as Detalle_tienda
                // does.
                string[] ruta = datos.Split('?')[1].Split('\\');
                html += "<img src='https://imagenes.portal-escolar.example/tienda/" + ruta[3] + "/" + ruta[4] + "/" + ruta[5] + "' style='width:100%;'>";
            }
            return html;
        }

        /// <summary>
        /// Runs the lookup for ID, then returns a fixed block: a protocol PDF link wrapped around
        /// its image, followed by the text 'web'.
        /// </summary>
        public string Derechohabiente_Sm(string ID)
        {
            string html = "";
            Derechohabiente_SmBD derechohabientes_bd = new Derechohabiente_SmBD();
            derechohabientes_bd.Obtener_Derechohabiente_Sm(ID);
            html += "<div>";
            html += "<a href='https://intranet.portal-escolar.example/sites/Empleados/Documents/PROTOCOLO.pdf' target='_blank'>";
            html += "<img src='https://intranet.portal-escolar.example/sites/Empleados/PublishingImages/Protocolo.png'>";
            html += "</a>";
            html += "</div>";
            html += "web";
            return html;
        }

        /// <summary>
        /// Each record becomes a six-column row: specialty as stored, then name, location, address,
        /// office and phone in title case.
        /// </summary>
        public List<string[]> Medicos()
        {
            List<string[]> filas = new List<string[]>();
            MedicoBD medicos_bd = new MedicoBD();
            List<Medico> medicos = medicos_bd.Obtener_Medicos();
            // A fixed en-US TextInfo makes the casing independent of the server culture.
            // ToTitleCase leaves all-capital words unchanged, so each value is lowercased first:
            // 'CALLE NORTE 12' becomes 'Calle Norte 12'. A null field throws
            // ArgumentNullException.
            TextInfo texto = new CultureInfo("en-US", false).TextInfo;
            foreach (Medico medico in medicos)
            {
                string[] fila = new string[6];
                fila[0] = medico.Espacialidad;
                fila[1] = texto.ToTitleCase(texto.ToLower(medico.Nombre));
                fila[2] = texto.ToTitleCase(texto.ToLower(medico.Ubicacion));
                fila[3] = texto.ToTitleCase(texto.ToLower(medico.Direccion));
                fila[4] = texto.ToTitleCase(texto.ToLower(medico.Consultorio));
                fila[5] = texto.ToTitleCase(texto.ToLower(medico.Telefono));
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// param is an institute code passed straight to ProyectoBD. Rows hold name, duration,
        /// responsible, area, fund and status.
        /// </summary>
        public List<string[]> Proyectos(string param)
        {
            List<string[]> filas = new List<string[]>();
            ProyectoBD proyectos_bd = new ProyectoBD();
            List<Proyecto> proyectos = proyectos_bd.Obtener_Proyectos(param);
            foreach (Proyecto proyecto in proyectos)
            {
                string[] fila = new string[6];
                fila[0] = proyecto.Nombre;
                fila[1] = proyecto.Duracion;
                fila[2] = proyecto.Responsable;
                fila[3] = proyecto.Area;
                fila[4] = proyecto.Fondo;
                fila[5] = proyecto.Estatus;
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// Row order is Nombre, Nivel_estudio, Nivel_sni, Lineas, Instituto, Usuario, which differs
        /// from the order in which the data class fills them.
        /// </summary>
        public List<string[]> Docentes_disenio_grafico()
        {
            List<string[]> filas = new List<string[]>();
            Docentes_disenio_graficoBD docentes_bd = new Docentes_disenio_graficoBD();
            List<Docentes_disenio_grafico> docentes = docentes_bd.Obtener_Proyectos();
            foreach (Docentes_disenio_grafico docente in docentes)
            {
                string[] fila = new string[6];
                fila[0] = docente.Nombre;
                fila[1] = docente.Nivel_estudio;
                fila[2] = docente.Nivel_sni;
                fila[3] = docente.Lineas;
                fila[4] = docente.Instituto;
                fila[5] = docente.Usuario;
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// Writes 'pf,spf' for each record, e.g. '40,12', with nothing between records. The
        /// aggregate query behind it has no GROUP BY and yields a single row, so normally one pair
        /// is returned; with no records the result is empty.
        /// </summary>
        public string Numero_proyectos()
        {
            string resultado = "";
            Numero_proyectosBD proyectos_bd = new Numero_proyectosBD();
            List<Numero_proyectos> proyectos = proyectos_bd.Obtener_Productos();
            foreach (Numero_proyectos cantidad in proyectos)
            {
                resultado += cantidad.proyectos_financiados;
                resultado += ",";
                resultado += cantidad.proyectos_sin_financiamiento;
            }
            return resultado;
        }

        /// <summary>
        /// Rows are title, type, student, director, program and Uri. A record whose Uri equals ""
        /// is left out; a null Uri is not equal to "" and is kept.
        /// </summary>
        public List<string[]> Productos_posgrado()
        {
            List<string[]> filas = new List<string[]>();
            Productos_PosgradoBD productos_bd = new Productos_PosgradoBD();
            List<Productos_Posgrado> productos = productos_bd.Obtener_Productos_Posgrado();
            foreach (Productos_Posgrado producto in productos)
            {
                string[] fila = new string[6];
                fila[0] = producto.Titulo;
                fila[1] = producto.Tipo;
                fila[2] = producto.Estudiante;
                fila[3] = producto.Director;
                fila[4] = producto.Programa;
                fila[5] = producto.Uri;
                if (producto.Uri != "")
                {
                    filas.Add(fila);
                }
            }
            return filas;
        }

        /// <summary>
        /// Builds three Bootstrap cards for the Tesis, Tesina and Trabajo recepcional counts. If
        /// several records come back, the loop keeps only the last one's values.
        /// </summary>
        public string Productos_posgrado_estadisticas()
        {
            string html = "";
            Productos_posgrado_estadisticasBD estadisticas_bd = new Productos_posgrado_estadisticasBD();
            List<Productos_posgrado_estadisticas> estadisticas = estadisticas_bd.Obtener_Productos_posgrado_estadisticas();
            string tesis = "";
            string tesinas = "";
            string trabajos = "";
            foreach (Productos_posgrado_estadisticas estadistica in estadisticas)
            {
                tesis = estadistica.numero_tesis;
                tesinas = estadistica.numero_tesinas;
                trabajos = estadistica.numero_trabajos;
            }
            // The thesis count is lowered by 7 before display, so 20 becomes 13. If no record was
            // read, tesis is still empty and Convert.ToInt32 throws FormatException.
            tesis = (Convert.ToInt32(tesis) - 7).ToString();

            html += "<div class='card border-right'>";
            html += "<div class='card-body' align='center'>";
            html += "<p class='card-title titulo_esta'>Tesis</p><br>";
            html += "<p class='card-text titulo6'>" + tesis + "</p><br>";
            html += "</div>";
            html += "</div>";
            html += "<div class='card border-right'>";
            html += "<div class='card-body' align='center'>";
            html += "<p class='card-title titulo_esta'>Tesina</p><br>";
            html += "<p class='card-text titulo6'>" + tesinas + "</p><br>";
            html += "</div>";
            html += "</div>";
            html += "<div class='card'>";
            html += "<div class='card-body' align='center'>";
            html += "<p class='card-title titulo_esta'>Trabajo recepcional</p><br>";
            html += "<p class='card-text titulo6'>" + trabajos + "</p><br>";
            html += "</div>";
            html += "</div>";
            return html;
        }

        /// <summary>
        /// Returns the same counts, with the same reduction by 7, as
        /// 'tesis,tesinas,trabajos,total'. For 20, 4 and 6 the result is '13,4,6,23'.
        /// </summary>
        public string Productos_posgrado_estadisticas2()
        {
            Productos_posgrado_estadisticasBD estadisticas_bd = new Productos_posgrado_estadisticasBD();
            List<Productos_posgrado_estadisticas> estadisticas = estadisticas_bd.Obtener_Productos_posgrado_estadisticas();
            string tesis = "";
            string tesinas = "";
            string trabajos = "";
            foreach (Productos_posgrado_estadisticas estadistica in estadisticas)
            {
                tesis = estadistica.numero_tesis;
                tesinas = estadistica.numero_tesinas;
                trabajos = estadistica.numero_trabajos;
            }
            tesis = (Convert.ToInt32(tesis) - 7).ToString();
            // The total uses the already reduced thesis count. Empty tesinas or trabajos throw
            // FormatException; null values count as 0.
            int total = 0;
            total += Convert.ToInt32(tesis);
            total += Convert.ToInt32(tesinas);
            total += Convert.ToInt32(trabajos);
            return tesis + "," + tesinas + "," + trabajos + "," + total.ToString();
        }

        /// <summary>
        /// Rows hold the institute, Nombre_Cuerpo_Academico, Nombre and the level code kept in
        /// Estatus.
        /// </summary>
        public List<string[]> Cuerpos_Academicos()
        {
            List<string[]> filas = new List<string[]>();
            Cuerpo_AcademicoBD cuerpos_bd = new Cuerpo_AcademicoBD();
            List<Cuerpo_Academico> cuerpos = cuerpos_bd.Obtener_Cuerpos_Academicos();
            foreach (Cuerpo_Academico cuerpo in cuerpos)
            {
                string[] fila = new string[4];
                fila[0] = cuerpo.Instituto;
                fila[1] = cuerpo.Nombre_Cuerpo_Academico;
                fila[2] = cuerpo.Nombre;
                fila[3] = cuerpo.Estatus;
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// Returns the DirectorioBD records unchanged.
        /// </summary>
        public List<Directorio_Dependencia> Directorio_Dependencias()
        {
            DirectorioBD directorio_bd = new DirectorioBD();
            return directorio_bd.Obtener_Directorio_Dependencias();
        }

        /// <summary>
        /// Non-numeric ID throws FormatException in Convert.ToInt32; null becomes 0.
        /// </summary>
        public string Directorio_Dependencias_Detalle(string ID)
        {
            return new DirectorioBD().Obtener_Directorio_Dependencias_Detalle(Convert.ToInt32(ID));
        }

        /// <summary>
        /// Rows hold name, unit, extension, a mailto link showing the address, and a campus name
        /// derived from Ubicacion_PBX.
        /// </summary>
        public List<string[]> Directorio_Personas()
        {
            List<string[]> filas = new List<string[]>();
            DirectorioBD directorio_bd = new DirectorioBD();
            List<Directorio_Persona> personas = directorio_bd.Obtener_Directorio_Persona();
            foreach (Directorio_Persona persona in personas)
            {
                string[] fila = new string[5];
                fila[0] = persona.Nombre;
                fila[1] = persona.Desc_UR;
                fila[2] = persona.Extension;
                fila[3] = "<a style='color: #007bff;' href='mailto:" + persona.Correo + "'> " + persona.Correo + "</a>";
                // '8' maps to Nuevo Casas Grandes and '9' to Cuauhtémoc. Any other value,
                // including null or empty, falls through to Juárez.
                if (persona.Ubicacion_PBX == "8")
                {
                    fila[4] = "Nuevo Casas Grandes";
                }
                else if (persona.Ubicacion_PBX == "9")
                {
                    fila[4] = "Cuauhtémoc";
                }
                else
                {
                    fila[4] = "Juárez";
                }
                filas.Add(fila);
            }
            return filas;
        }

        /// <summary>
        /// Builds four card bodies: the description, then Conocimientos, Habilidades and Actitudes
        /// y Valores. Each section concatenates one field from every record in order, so with two
        /// records both descriptions sit together in the first section.
        /// </summary>
        public string Perfil_ingreso(string id, string tipo, string clave)
        {
            string html = "";
            Perfil_ingresoBD perfil_bd = new Perfil_ingresoBD();
            List<Perfil_ingreso> perfiles = perfil_bd.Obtener_Perfil_ingreso(id, tipo, clave);

            html += "<div class='card-body texto_lic'><br>";
            html += "<p class='text-justify'>";
            foreach (Perfil_ingreso perfil in perfiles)
            {
                html += perfil.Descripcion;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Conocimientos </p>";
            foreach (Perfil_ingreso perfil in perfiles)
            {
                html += perfil.conocimientos;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Habilidades </p>";
            foreach (Perfil_ingreso perfil in perfiles)
            {
                html += perfil.habilidades;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Actitudes y Valores </p>";
            foreach (Perfil_ingreso perfil in perfiles)
            {
                html += perfil.actitudes;
            }
            html += "</p>";
            html += "</div>";
            // Newlines become <br> only after everything is concatenated. The markup itself has no
            // newlines, so only stored text is affected.
            return html.Replace("\n", "<br>");
        }

        /// <summary>
        /// Uses the same layout as Perfil_ingreso with a fifth section: Actitudes and Valores get
        /// separate headings, filled from actitudes and valores.
        /// </summary>
        public string perfil_egreso(string id, string tipo, string clave)
        {
            string html = "";
            Perfil_egresoBD perfil_bd = new Perfil_egresoBD();
            List<Perfil_egreso> perfiles = perfil_bd.Obtener_Perfil_egreso(id, tipo, clave);

            html += "<div class='card-body texto_lic'><br>";
            html += "<p class='text-justify'>";
            foreach (Perfil_egreso perfil in perfiles)
            {
                html += perfil.Descripcion;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Conocimientos </p>";
            foreach (Perfil_egreso perfil in perfiles)
            {
                html += perfil.conocimientos;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Habilidades </p>";
            foreach (Perfil_egreso perfil in perfiles)
            {
                html += perfil.habilidades;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Actitudes</p>";
            foreach (Perfil_egreso perfil in perfiles)
            {
                html += perfil.actitudes;
            }
            html += "</p>";
            html += "</div>";

            html += "<div class='card-body texto_lic'>";
            html += "<p class='text-justify'>";
            html += "<p class='texto5'>Valores</p>";
            foreach (Perfil_egreso perfil in perfiles)
            {
                html += perfil.valores;
            }
            html += "</p>";
            html += "</div>";
            return html.Replace("\n", "<br>");
        }

        /// <summary>
        /// All descriptions go into one justified paragraph. Newlines are converted before the
        /// closing tags are added, which gives the same output as converting at the end.
        /// </summary>
        public string Vinculacion(string id, string tipo, string clave)
        {
            string html = "";
            VinculacionBD vinculacion_bd = new VinculacionBD();
            List<Vinculacion> vinculaciones = vinculacion_bd.Obtener_Vinculacion(id, tipo, clave);
            html += "<div class='card-body texto_lic'><br>";
            html += "<p class='text-justify'>";
            foreach (Vinculacion vinculacion in vinculaciones)
            {
                html += vinculacion.Descripcion;
            }
            html = html.Replace("\n", "<br>");
            html += "</p>";
            html += "</div>";
            return html;
        }

        /// <summary>
        /// Each record writes four headed paragraphs (Misión, Visión, Objetivo General, Objetivos
        /// Específicos), so two records repeat the block. Newlines in the stored text become
        /// &lt;br&gt;.
        /// </summary>
        public string Objetivo(string id, string tipo, string clave)
        {
            string html = "";
            ObjetivoBD objetivo_bd = new ObjetivoBD();
            List<Objetivo> objetivos = objetivo_bd.Obtener_Objetivo(id, tipo, clave);
            foreach (Objetivo objetivo in objetivos)
            {
                html += "<b class='texto5'>Misión</b>";
                html += "<p class='text-justify'>" + objetivo.Descripcion_mision + "</p>";
                html += "<b class='texto5'>Visión</b>";
                html += "<p class='text-justify'>" + objetivo.Descripcion_vision + "</p>";
                html += "<b class='texto5'>Objetivo General</b>";
                html += "<p class='text-justify'>" + objetivo.Descripcion + "</p>";
                html += "<b class='texto5'>Objetivos Específicos</b>";
                html += "<p class='text-justify'>" + objetivo.Descripcion_especifico + "</p>";
            }
            return html.Replace("\n", "<br>");
        }

        /// <summary>
        /// Joins each record's fields with '&amp;' in this order: name, campus, modalidad,
        /// duration, credits, accreditation, orientation, publication, e.g.
        /// 'X&amp;Norte&amp;Presencial&amp;4&amp;300&amp;no tiene&amp;no tiene&amp;no tiene'.
        /// Campus, accreditation, orientation and publication become 'no tiene' when null or empty;
        /// the other fields are written as they are. Several records are appended with no separator
        /// between them.
        /// </summary>
        public string Informacion_General(string id, string tipo, string clave)
        {
            string resultado = "";
            Informacion_GeneralBD informacion_bd = new Informacion_GeneralBD();
            List<Informacion_General> informaciones = informacion_bd.Obtener_Informacion_General(id, tipo, clave);
            foreach (Informacion_General informacion in informaciones)
            {
                resultado += informacion.Nombre;
                resultado += "&";
                resultado += string.IsNullOrEmpty(informacion.Campus) ? "no tiene" : informacion.Campus;
                resultado += "&";
                string modalidad = informacion.Modalidad ?? "";
                // When the second-to-last character is a comma, the last two characters are
                // dropped, so 'Presencial, ' becomes 'Presencial'. Otherwise the value is appended
                // as is, and a null Modalidad appends nothing.
                if (modalidad.Length >= 2 && modalidad[modalidad.Length - 2] == ',')
                {
                    resultado += modalidad.Substring(0, modalidad.Length - 2);
                }
                else
                {
                    resultado += informacion.Modalidad;
                }
                resultado += "&";
                resultado += informacion.Duracion;
                resultado += "&";
                resultado += informacion.Creditos;
                resultado += "&";
                resultado += string.IsNullOrEmpty(informacion.Acreditacion) ? "no tiene" : informacion.Acreditacion;
                resultado += "&";
                resultado += string.IsNullOrEmpty(informacion.Orientacion) ? "no tiene" : informacion.Orientacion;
                resultado += "&";
                resultado += string.IsNullOrEmpty(informacion.Publicado) ? "no tiene" : informacion.Publicado;
            }
            return resultado;
        }
    }
}
