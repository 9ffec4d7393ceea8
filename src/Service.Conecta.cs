/*
 * Builds HTML fragments and JSON text for the Conecta portal pages of the Service class.
 * horario_alumnos turns the rows from horario_alumnosBD into a student schedule grouped by
 * subject. susau_campanias, susau_campanias_detalle, Avisos_Conecta, Agenda_Eventos and
 * Agenda_Eventos_Titulos load a Solr select response as XML from the repository base URL in
 * AppSettings["UrlRepositorio"], read each result doc into an Evento and concatenate markup from
 * those objects. The calendar, question bank and services methods return JSON files from the
 * application base directory with line breaks removed. No method keeps state between calls, so
 * each can be called on its own in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Portal_Institucional.Class;

namespace Portal_Institucional
{
    public partial class Service : IService
    {
        /// <summary>
        /// Returns one HTML block per subject for the given matricula: subject name, an optional
        /// Campus Virtual link, a line per distinct day with its start and end time, and finally
        /// the location followed by an hr. Grouping compares each row with its neighbours in the
        /// list, so the rows of one subject must arrive next to each other; if a subject shows up
        /// in two separate runs, each run gets its own header and location. An empty list yields an
        /// empty string.
        /// </summary>
        public string horario_alumnos(string matricula)
        {
            List<Class.horario_alumnos> lista = new List<Class.horario_alumnos>();
            string tabla = "";
            // idMateria of the subject whose block is currently open. It starts at 0, so the first
            // row opens a block unless its idMateria is 0.
            int cont_id_materia = 0;
            // Position of the current row in lista. The look-ahead to the next row and the
            // look-back to the previous row both use this index.
            int cont_lista = 0;
            horario_alumnosBD hobd = new horario_alumnosBD();
            // Whatever Obtener_horario_alumnos returns replaces the empty list created above, and
            // its order decides how the rows are grouped.
            lista = hobd.Obtener_horario_alumnos(matricula);
            foreach (var item in lista)
            {
                // Inicio and Fin are expected to look like "date time". Token 1 is the time, with
                // its last three characters cut off, so "01/01/1900 07:00:00" gives "07:00". A
                // value that has no space makes index 1 throw. Nothing here catches that, so the
                // call fails.
                string[] hora_inicio = item.Inicio.Split(' ');
                hora_inicio[1] = hora_inicio[1].Substring(0, hora_inicio[1].Length - 3);
                string[] hora_fin = item.Fin.Split(' ');
                hora_fin[1] = hora_fin[1].Substring(0, hora_fin[1].Length - 3);
                // Convert.ToInt32 throws on text that is not a number, and this line sits outside
                // any try block.
                int id_materia = Convert.ToInt32(item.idMateria);
                // A change of idMateria opens a new block with a full header. Further rows for the
                // same subject take the else branch and add only day lines.
                if (cont_id_materia != id_materia)
                {
                    // The Campus Virtual link is written only when Url holds text. Null and empty
                    // both give the header without a link.
                    if (item.Url == "" || item.Url == null)
                    {
                        // The match on Tipo is exact and case-sensitive, and only then is "(LAB)"
                        // put in front of the days. Every other Tipo is shown without a prefix.
                        if (item.Tipo == "Laboratorio")
                        {
                            tabla += @"
                                <label class='color_letra'>" + item.Materia + @"</label>
                                <br>
                                <label class='color_letra'>(LAB)" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>
                            ";
                        }
                        else
                        {
                            tabla += @"
                                <label class='color_letra'>" + item.Materia + @"</label>
                                <br>
                                <label class='color_letra'>" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>
                            ";
                        }
                    }
                    else
                    {
                        if (item.Tipo == "Laboratorio")
                        {
                            tabla += @"
                                <label class='color_letra'>" + item.Materia + @"</label>
                                <br>
                                <a href = '" + item.Url + @"' target='_blank'>Campus Virtual</a><br>
                                <label class='color_letra'>(LAB)" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>
                            ";
                        }
                        else
                        {
                            tabla += @"
                                <label class='color_letra'>" + item.Materia + @"</label>
                                <br>
                                <a href = '" + item.Url + @"' target='_blank'>Campus Virtual</a><br>
                                <label class='color_letra'>" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>
                            ";
                        }
                    }
                    // Record the open subject so the following rows with the same idMateria are
                    // treated as continuations.
                    cont_id_materia = id_materia;
                    // cont_lista never goes past lista.Count - 1 inside the loop, so this test
                    // passes for every row. For the last row, reading index cont_lista + 1 throws
                    // ArgumentOutOfRangeException, and the catch then closes the block.
                    if (cont_lista <= lista.Count - 1)
                    {
                        try
                        {
                            // Look ahead: when the next row belongs to another subject, this row
                            // is the last of its block, so the location and separator are written
                            // here.
                            if (cont_id_materia != Convert.ToInt32(lista[cont_lista + 1].idMateria))
                            {
                                tabla += "<label class='color_letra'>" + item.Ubicacion + "</label><br>";
                                tabla += "<hr class='espacio_linea'>";
                            }
                        }
                        catch (Exception)
                        {
                            // Reached when there is no next row, or when the next row's idMateria
                            // cannot be converted. In both cases the block is closed as if the
                            // subject ended here.
                            tabla += "<label class='color_letra'>" + item.Ubicacion + "</label><br>";
                            tabla += "<hr class='espacio_linea'>";
                        }
                    }
                }
                else
                {
                    // For a continuation row, a day line is added only when Dias differs from the
                    // previous row. For rows (5, "Lunes", 07:00-09:00) followed by (5, "Lunes",
                    // 11:00-13:00), only the 07:00-09:00 time is shown.
                    if (item.Dias != lista[cont_lista - 1].Dias)
                    {
                        if (item.Tipo == "Laboratorio")
                        {
                            tabla += "<label class='color_letra'>(LAB)" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>";
                        }
                        else
                        {
                            tabla += "<label class='color_letra'>" + item.Dias + ": &nbsp;</label><label class='color_letra'>" + hora_inicio[1] + "-" + hora_fin[1] + @"</label><br>";
                        }
                    }
                    // The same look-ahead as for a header row. A block with several rows closes on
                    // its last row, whether or not that row added a day line.
                    if (cont_lista <= lista.Count - 1)
                    {
                        try
                        {
                            if (cont_id_materia != Convert.ToInt32(lista[cont_lista + 1].idMateria))
                            {
                                tabla += "<label class='color_letra'>" + item.Ubicacion + "</label><br>";
                                tabla += "<hr class='espacio_linea'>";
                            }
                        }
                        catch (Exception)
                        {
                            tabla += "<label class='color_letra'>" + item.Ubicacion + "</label><br>";
                            tabla += "<hr class='espacio_linea'>";
                        }
                    }
                }
                // Advanced at the end of every iteration, so inside the loop body it always equals
                // the index of item.
                cont_lista++;
            }
            return tabla;
        }

        /// <summary>
        /// Returns a Bootstrap row of image links, one per "Campaña" item in the publication
        /// window, ordered by event start date. Each image links to the susau detail page with the
        /// item id in the query string.
        /// </summary>
        public string susau_campanias()
        {
            XmlDocument xDoc = new XmlDocument();
            string liga_handle = "https://repositorio.example/bitstream/handle/";
            string tipo = "Campaña";
            string salida = "";
            string nombre = "";
            List<Evento> contenido = new List<Evento>();
            // The filters ask for dc.type "Campaña", a publication start within [Fecha_Anterior TO
            // Fecha_Actual] and a publication end within [Fecha_Actual TO Fecha_Despues]. Results
            // are sorted by handle in descending order and capped at 1000 rows. If the load fails
            // or the response is not XML, XmlDocument.Load throws and this method does not catch
            // it.
            xDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + tipo + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000"); //Cargamos el reporte
            XmlElement root = xDoc.DocumentElement;
            string id = "";
            // A Solr XML response has a "result" element that holds one "doc" per item. Every
            // other child of the root, such as the response header, is skipped.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {
                    foreach (XmlNode nodo in node.ChildNodes)
                    {
                        if (nodo.Name == "doc")
                        {
                            Evento obj = new Evento();
                            // Cleared for each doc, so a doc without a URI or a file list gets an
                            // image path without them instead of the previous doc's values.
                            id = ""; nombre = "";
                            foreach (XmlNode hijos in nodo.ChildNodes)
                            {
                                // Each field element is identified by its first attribute, which
                                // is the field name Solr writes on it. A child with no attributes
                                // makes Attributes[0] throw.
                                switch (hijos.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        obj.titulo = hijos.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        obj.titulo_ingles = hijos.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        obj.descripcion = hijos.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        obj.descripcion_ingles = hijos.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        // Convert.ToDateTime parses with the current culture and
                                        // throws on text it cannot read, which ends the whole
                                        // method.
                                        obj.fecha_inicio = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        obj.fecha_fin = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.lugar":
                                        obj.lugar = hijos.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        obj.hora_inicio = hijos.InnerText;
                                        break;
                                    case "dc.horafin":
                                        obj.hora_fin = hijos.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        id = hijos.InnerText;
                                        id = id.Replace("http://repositorio.example/handle/", "");
                                        id = id.Replace("https://repositorio.example/handle/", "");
                                        obj.id = id.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        // Only the first listed file is taken, because the break
                                        // leaves the inner loop after one child. The outer break
                                        // ends the switch case.
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            nombre = hijo.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            obj.imagen = liga_handle + id + "/" + nombre;
                            contenido.Add(obj);
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so items with equal fecha_inicio keep the
            // handle-descending order that Solr returned.
            List<Evento> ordenado = contenido.OrderBy(o => o.fecha_inicio).ToList();
            salida += "<div class='row'>";
            foreach (var item in ordenado)
            {
                salida += "<div class='col-sm-6 padding-bottom'>";
                // The item id goes straight into the query string with nothing after "?", so the
                // detail page receives the bare number, for example "detalle.html?4321".
                salida += "<a href='https://www.universidad.example/VidaUniversitaria/susau/detalle.html?" + item.id + "'><img src='" + item.imagen + "' class='img_fluid'></a>";
                salida += "</div>";
            }
            salida += "</div>";
            return salida;
        }

        /// <summary>
        /// Fetches one repository item by its handle number and returns a Bootstrap carousel with
        /// one slide per file in the item's original bundle. Text fields are also parsed into data,
        /// but only the image paths reach the returned markup.
        /// </summary>
        public string susau_campanias_detalle(string handle)
        {
            Evento data = new Evento();
            string liga_handle = "https://repositorio.example/bitstream/handle/";
            List<string> nombre_eventos = new List<string>();
            List<string> descripcion = new List<string>();
            string salida = "";
            XmlDocument xDoc = new XmlDocument(); //Instanciamos el objeto XMLDocument
            // Searches for the full handle "123456789/<handle>" inside a quoted filter. The
            // caller's value passes through EscaparSolr before it is placed inside the quotes.
            xDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&fq=handle%3A%22123456789%2F" + EscaparSolr(handle) + "%22&wt=XML&indent=true");
            // This value is used for the image paths only when the response contains no
            // dc.identifier.uri. With "4321" it becomes "4321/123456789/4321".
            handle = handle + "/123456789/" + handle;
            XmlElement root = xDoc.DocumentElement;
            //Recorremos los nodos del elemento principal del documento
            data.liga_convocatria = "";
            // These link fields and fuente are set to empty strings before parsing. The switch
            // below never assigns them.
            data.liga_irsitio = "";
            data.liga_video = "";
            data.liga_masinfo = "";
            data.fuente = "";
            // If several docs come back, the scalar fields of data are overwritten by each later
            // doc, while file names and descriptions from all docs pile up in the same lists.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {
                    foreach (XmlNode nodo in node.ChildNodes)
                    {
                        if (nodo.Name == "doc")
                        {
                            foreach (XmlNode hijos in nodo.ChildNodes)
                            {
                                switch (hijos.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        data.titulo = hijos.InnerText;
                                        break;
                                    case "dc.type":
                                        data.tipo = hijos.InnerText;
                                        break;
                                    case "dc.subtipo":
                                        data.subtipo = hijos.InnerText;
                                        break;
                                    case "dc.description":
                                        data.descripcion_larga = hijos.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        // This overwrites the handle parameter with the part after
                                        // the repository prefix, for example "123456789/4321",
                                        // which is the segment the bitstream path needs. data.id
                                        // gets "4321".
                                        handle = hijos.InnerText;
                                        handle = handle.Replace("http://repositorio.example/handle/", "");
                                        handle = handle.Replace("https://repositorio.example/handle/", "");
                                        data.id = handle.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        // Unlike the list pages, every file name is kept here, one
                                        // carousel slide each, in the order the response lists
                                        // them.
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            nombre_eventos.Add(hijo.InnerText);
                                        }
                                        break;
                                    case "original_bundle_descriptions":
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            descripcion.Add(hijo.InnerText);
                                        }
                                        break;
                                    default:
                                        break;
                                }

                            }
                        }
                    }
                }
            }

            // cont1 numbers the indicators and cont2 numbers the slides. Both start at 0, so
            // indicator n targets slide n, and only index 0 is marked active.
            int cont1 = 0;
            int cont2 = 0;
            salida += "<div id='carouselExampleIndicators2' class='carousel slide' data-ride='carousel' style='background-color: grey'>";
            salida += "<ol class='carousel-indicators'>";
            // One indicator for each file name. For an empty file list, the carousel is produced
            // with no indicators and no slides.
            foreach (var item in nombre_eventos)
            {
                if (cont1 == 0)
                {
                    salida += "<li data-target='#carouselExampleIndicators2' data-slide-to='" + cont1 + "' class='active'></li>";
                }
                else
                {
                    salida += "<li data-target='#carouselExampleIndicators2' data-slide-to='" + cont1 + "'></li>";
                }
                cont1++;
            }
            salida += "</ol>";

            salida += "<div class='carousel-inner' role='listbox'>";
            foreach (var item in nombre_eventos)
            {
                // With handle "123456789/4321" and file "a.jpg", the slide source is
                // ".../bitstream/handle/123456789/4321/a.jpg". data.imagen is overwritten on each
                // pass and ends up holding the last slide.
                data.imagen = liga_handle + handle + "/" + item;
                if (cont2 == 0)
                {
                    salida += "<div class='carousel-item active'>";
                    salida += "<img src='" + data.imagen + "' class='d-block mx-auto img_slider'>";
                    salida += "</div>";
                }
                else
                {
                    salida += "<div class='carousel-item'>";
                    salida += "<img src='" + data.imagen + "' class='d-block mx-auto img_slider'>";
                    salida += "</div>";
                }
                cont2++;
            }
            salida += "</div>";

            // The prev and next controls point to the carousel id with
            // '#carouselExampleIndicators2', so that id has to stay the same as the outer div's id
            // above.
            salida += "<a class='carousel-control-prev' href='#carouselExampleIndicators2' role='button' data-slide='prev'>";
            salida += "<span class='carousel-control-prev-icon' aria-hidden='true'></span>";
            salida += "<span class='visually-hidden'>Previous</span>";
            salida += "</a>";
            salida += "<a class='carousel-control-next' href='#carouselExampleIndicators2' role='button' data-slide='next'>";
            salida += "<span class='carousel-control-next-icon' aria-hidden='true'></span>";
            salida += "<span class='visually-hidden'>Next</span>";
            salida += "</a>";
            salida += "</div>";
            return salida;
        }

        /// <summary>
        /// Returns hidden notice blocks for the "Avisos" items that are meant for one of the
        /// Conecta portals, ordered by event start date. Each title links to the notice's more-info
        /// URL when it has one, and otherwise to its first bundled file.
        /// </summary>
        public string Avisos_Conecta()
        {
            List<string[]> contenido = new List<string[]>();
            XmlDocument xDoc = new XmlDocument();
            string liga_handle = "https://repositorio.example/bitstream/handle/";
            string nombre = "";
            List<Evento> eventos = new List<Evento>();
            // This query has no date-window filter, no sort and no rows parameter, so how many
            // notices come back is up to the Solr server's default.
            xDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&fq=dc.type%3A%22Avisos%22&wt=xml&indent=true"); //Cargamos el reporte
            string salida = "";
            XmlElement root = xDoc.DocumentElement;
            string id = "";
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {
                    foreach (XmlNode nodo in node.ChildNodes)
                    {
                        if (nodo.Name == "doc")
                        {
                            Evento obj = new Evento();
                            // Cleared for each doc so one notice's URI or file name is not carried
                            // into the next notice's image path.
                            id = ""; nombre = "";
                            foreach (XmlNode hijos in nodo.ChildNodes)
                            {
                                switch (hijos.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        obj.titulo = hijos.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        obj.titulo_ingles = hijos.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        obj.descripcion = hijos.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        obj.descripcion_ingles = hijos.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        obj.fecha_inicio = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        obj.fecha_fin = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.lugar":
                                        obj.lugar = hijos.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        obj.hora_inicio = hijos.InnerText;
                                        break;
                                    case "dc.horafin":
                                        obj.hora_fin = hijos.InnerText;
                                        break;
                                    case "dc.portal":
                                        // dc.portal names the audiences the notice is for. The
                                        // filter below reads it from filtro.
                                        obj.filtro = hijos.InnerText;
                                        break;
                                    case "dc.liga.masinfo":
                                        obj.liga_masinfo = hijos.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        id = hijos.InnerText;
                                        id = id.Replace("http://repositorio.example/handle/", "");
                                        id = id.Replace("https://repositorio.example/handle/", "");
                                        obj.id = id.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            nombre = hijo.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            obj.imagen = liga_handle + id + "/" + nombre;
                            eventos.Add(obj);
                        }
                    }
                }
            }

            // Sorting uses event start dates, so notices without dc.fechaevento.inicio all get the
            // default value of fecha_inicio and sort together.
            List<Evento> ordenado = eventos.OrderBy(o => o.fecha_inicio).ToList();
            foreach (var item in ordenado)
            {
                // Keeps only notices whose dc.portal text contains one of the four Conecta
                // audience names, with an ordinal, case-sensitive match. Notices with no
                // dc.portal, or with any other text, are skipped by the continue.
                if (item.filtro != null && (item.filtro.Contains("Conecta móvil docentes") || item.filtro.Contains("Conecta alumnos") || item.filtro.Contains("Conecta administrativos") || item.filtro.Contains("Conecta docentes")))
                {

                }
                else
                {
                    continue;
                }

                // nombre here is the method-level variable from the last parsed doc, not a value
                // of this item, and it is only ever assigned strings. The branch therefore comes
                // down to whether the notice has a dc.liga.masinfo.
                if (item.liga_masinfo == null && nombre != null)
                {
                    string imagen = item.imagen;
                    // Every block starts with display: none and uses the title as its element id.
                    // The title and the description are written into the markup without HTML
                    // encoding.
                    salida += "<div id='" + item.titulo + "' style='display: none;'>";
                    salida += "<b><a href='" + imagen + "' style='font-size:16px;'>" + item.titulo + "</a></b>";
                    salida += "<br>";
                    salida += "<label class='color_notificacio'>" + item.descripcion + "</label>";
                    salida += "<br>";
                    salida += "<hr class='espacio_linea'>";
                    salida += "</div>";
                }
                else
                {
                    salida += "<div id='" + item.titulo + "' style='display: none;'>";
                    salida += "<b><a href='" + item.liga_masinfo + "' style='font-size:16px;'>" + item.titulo + "</a></b>";
                    salida += "<br>";
                    salida += "<label class='color_notificacio'>" + item.descripcion + "</label>";
                    salida += "<br>";
                    salida += "<hr class='espacio_linea'>";
                    salida += "</div>";
                }
            }
            return salida;
        }

        /// <summary>
        /// Returns calendar.json from the application base directory as one string. Only CRLF pairs
        /// are removed, so a file with bare LF line endings keeps them. A missing file makes the
        /// StreamReader constructor throw.
        /// </summary>
        public string Calendario_Conecta()
        {
            string lectura;
            string routePathJSON = AppDomain.CurrentDomain.BaseDirectory + "calendar.json";            
            using (StreamReader r = new StreamReader(routePathJSON))
            {
                lectura = r.ReadToEnd();
            }
            // Removing the line breaks turns the JSON into a single line. Breaks inside string
            // values are removed as well, which joins the text on either side.
            lectura = lectura.Replace("\r\n", "");
            return lectura;
        }

        /// <summary>
        /// Returns banco.json from the application base directory with every CR and LF character
        /// removed. Because they are removed separately, CRLF, LF-only and CR-only files all come
        /// out as one line.
        /// </summary>
        public string Banco_Preguntas()
        {
            string lectura;
            string routePathJSON = AppDomain.CurrentDomain.BaseDirectory + "banco.json";
            using (StreamReader r = new StreamReader(routePathJSON))
            {
                lectura = r.ReadToEnd();
            }
            // Two passes are used instead of a single "\r\n" replace, so line breaks are removed
            // whatever convention the file was saved with.
            lectura = lectura.Replace("\r", "");
            lectura = lectura.Replace("\n", "");
            return lectura;
        }

        /// <summary>
        /// Returns servicios.json from the application base directory. It is flattened the same way
        /// as the calendar, by removing CRLF pairs only.
        /// </summary>
        public string Servicios_Conecta()
        {
            string lectura;
            string routePathJSON = AppDomain.CurrentDomain.BaseDirectory + "servicios.json";
            using (StreamReader r = new StreamReader(routePathJSON))
            {
                lectura = r.ReadToEnd();
            }
            lectura = lectura.Replace("\r\n", "");
            return lectura;
        }

        /// <summary>
        /// Builds the event carousel for the agenda: one slide per "Eventos" item in the
        /// publication window, ordered by event start date. Only the first slide is visible, and
        /// every slide has the same left and right arrows calling the client-side agenda scripts.
        /// </summary>
        public string Agenda_Eventos()
        {
            XmlDocument xDoc = new XmlDocument(); //Instanciamos el objeto XMLDocument
            string liga_handle = "https://repositorio.example/bitstream/handle/";
            string tipo = "Eventos";
            string salida = "";
            string nombre = "";
            List<Evento> contenido = new List<Evento>();
            // Same filters, sort and row cap as the campaign query, with dc.type "Eventos".
            xDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + tipo + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000"); //Cargamos el reporte
            XmlElement root = xDoc.DocumentElement;
            string id = "";
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {
                    foreach (XmlNode nodo in node.ChildNodes)
                    {
                        if (nodo.Name == "doc")
                        {
                            Evento obj = new Evento();
                            id = ""; nombre = "";
                            foreach (XmlNode hijos in nodo.ChildNodes)
                            {
                                switch (hijos.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        obj.titulo = hijos.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        obj.titulo_ingles = hijos.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        obj.descripcion = hijos.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        obj.descripcion_ingles = hijos.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        obj.fecha_inicio = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        obj.fecha_fin = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.lugar":
                                        obj.lugar = hijos.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        obj.hora_inicio = hijos.InnerText;
                                        break;
                                    case "dc.horafin":
                                        obj.hora_fin = hijos.InnerText;
                                        break;
                                    case "dc.liga.masinfo":
                                        obj.liga_masinfo = hijos.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        id = hijos.InnerText;
                                        id = id.Replace("http://repositorio.example/handle/", "");
                                        id = id.Replace("https://repositorio.example/handle/", "");
                                        obj.id = id.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            nombre = hijo.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            obj.imagen = liga_handle + id + "/" + nombre;
                            contenido.Add(obj);
                        }
                    }
                }
            }

            // The same stable sort as in Agenda_Eventos_Titulos, so for the same repository
            // results both methods list the events in the same order.
            List<Evento> ordenado = contenido.OrderBy(o => o.fecha_inicio).ToList();

            // entro counts the slides already written, so only the first pass sees 0. cont numbers
            // the slide ids starting at 1.
            int entro = 0;
            int cont = 1;
            foreach (var item in ordenado)
            {

                // Three events give div ids 'aa1' with class 'ver', then 'aa2' and 'aa3' with
                // class 'ocultar'. After that the two branches write the same markup.
                if (entro == 0)
                {
                    // Only spaces are escaped in the image URL, for example "foto evento.jpg"
                    // becomes "foto%20evento.jpg". Other characters are left as they are.
                    item.imagen = item.imagen.Replace(" ", "%20");
                    salida += "<div id=" + "'aa" + cont + "'" + " class='ver' style='width: 100%;'>";
                    salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";                    
                    salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";
                    // The detail link passes the item number after the repository prefix, for
                    // example "detalle.html?id=4321", and opens in a new tab.
                    salida += "<a href='https://www.universidad.example/agenda/detalle.html?id=" + item.id + "' target='_blank' data-interception='off'>";
                    salida += "<img src='" + item.imagen + "' width='100%' style='height: 150%;'>";
                    salida += "</a>";
                    salida += "</label>";
                    salida += "</div>";                    
                    salida += "<div style='width: 100%;'>";
                    salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";
                    // The arrow handlers cambiareversa2_agenda and cambia2_agenda are emitted by
                    // name only. They switch between the 'aa' slides on the client side.
                    salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                    salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + item.titulo + "</label></div>";
                    salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                    salida += "</div>";
                    salida += "</div>";
                    salida += "</div>";
                }
                else
                {
                    item.imagen = item.imagen.Replace(" ", "%20");
                    salida += "<div id=" + "'aa" + cont + "'" + " class='ocultar' style='width: 100%;'>";
                    salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                    salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";
                    salida += "<a href='https://www.universidad.example/agenda/detalle.html?id=" + item.id + "' target='_blank' data-interception='off'>";
                    salida += "<img src='" + item.imagen + "' width='100%' style='height: 150%;'>";
                    salida += "</a>";
                    salida += "</label>";
                    salida += "</div>";                    
                    salida += "<div style='width: 100%;'>";
                    salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";
                    salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                    salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + item.titulo + "</label></div>";
                    salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                    salida += "</div>";
                    salida += "</div>";
                    salida += "</div>";
                }
                cont++;
                entro++;

            }
            return salida;
        }

        /// <summary>
        /// Returns the agenda as a list of title links, one per "Eventos" item, each followed by a
        /// hidden Cerrar link. Both links carry the same 1-based position as the matching 'aa'
        /// slide from Agenda_Eventos.
        /// </summary>
        public string Agenda_Eventos_Titulos()
        {
            XmlDocument xDoc = new XmlDocument(); //Instanciamos el objeto XMLDocument
            string liga_handle = "https://repositorio.example/bitstream/handle/";
            string tipo = "Eventos";
            string salida = "";
            string nombre = "";
            List<Evento> contenido = new List<Evento>();
            // Same query as Agenda_Eventos. The position numbers only line up with the slides when
            // both calls get the same results.
            xDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + tipo + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000"); //Cargamos el reporte
            XmlElement root = xDoc.DocumentElement;
            string id = "";
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {
                    foreach (XmlNode nodo in node.ChildNodes)
                    {
                        if (nodo.Name == "doc")
                        {
                            Evento obj = new Evento();
                            foreach (XmlNode hijos in nodo.ChildNodes)
                            {
                                switch (hijos.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        obj.titulo = hijos.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        obj.titulo_ingles = hijos.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        obj.descripcion = hijos.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        obj.descripcion_ingles = hijos.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        obj.fecha_inicio = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        obj.fecha_fin = Convert.ToDateTime(hijos.InnerText);
                                        break;
                                    case "dc.lugar":
                                        obj.lugar = hijos.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        obj.hora_inicio = hijos.InnerText;
                                        break;
                                    case "dc.horafin":
                                        obj.hora_fin = hijos.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        id = hijos.InnerText;
                                        id = id.Replace("http://repositorio.example/handle/", "");
                                        id = id.Replace("https://repositorio.example/handle/", "");
                                        obj.id = id.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        foreach (XmlNode hijo in hijos.ChildNodes)
                                        {
                                            nombre = hijo.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            obj.imagen = liga_handle + id + "/" + nombre;
                            contenido.Add(obj);
                        }
                    }
                }
            }

            // Sorting the same way as Agenda_Eventos keeps title n and slide 'aa' + n pointing at
            // the same event.
            List<Evento> ordenado = contenido.OrderBy(o => o.fecha_inicio).ToList();

            // Starts at 1 to match the slide numbering in Agenda_Eventos and the ids
            // agenda_responsive_n and cerrar_agenda_n.
            int cont = 1;
            foreach (var item in ordenado)
            {
                // item.id is written into the onclick call without quotes, so the id "4321" at
                // position 1 becomes setdatosagenda(4321, 1). An id that is not a number produces
                // a different JavaScript expression. The Cerrar link starts hidden and calls
                // cerraragenda with the same position.
                salida += "<a href='#titulo_encabezado_agenda' id='agenda_responsive_" + cont + "' class='color_liga' style='cursor: pointer;text-decoration: none;' onclick='setdatosagenda(" + item.id + ", " + cont + ")'>" +
                item.titulo + "</a>" +
                "<a href='#titulo_encabezado_agenda' id='cerrar_agenda_" + cont + "' style='color: red;float: right;margin-top: -2%;cursor: pointer;display: none;border: solid #d9d9d9 1px;padding: 1%;border-radius: .25rem;' onclick='cerraragenda(" + cont + ")'>Cerrar</a>";
                salida += "<br>";
                salida += "<hr class='espacio_linea'>";
                cont++;
            }
            return salida;
        }
    }
}
