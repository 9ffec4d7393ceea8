/*
 * Reads items from the Solr search endpoint under the repository URL in the AppSettings and turns
 * them into HTML for a web page, in Spanish or English. Each public method does its own fetch,
 * parse and render: it loads the XML response, walks result/doc elements, copies the named fields
 * onto Evento objects and then builds markup from them. Comparte_historico gives one HTML row per
 * item, sorted by start date. Detalle_Comparte renders the detail view of a single handle with its
 * attachments, gallery, video and calendar link, and Destacados renders cards for items whose
 * publication window contains the current date. The methods share no state with each other except
 * configuration and the helpers EscaparSolr, CodificarHtml and the Fecha_* members, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.Net.Mail;
using Portal_Institucional.Class;
using System.Xml;
using Microsoft.SharePoint.Client;
using System.Security;
using Microsoft.IdentityModel.Clients.ActiveDirectory;



namespace Portal_Institucional
{
    public partial class Service : IService
    {
        /// <summary>
        /// Returns one HTML row per Solr document of the given type, and optionally subtype,
        /// ordered by event start date; each row is wrapped in a one-element string array, and an
        /// empty result gives an empty list.
        /// </summary>
        public List<string[]> Comparte_historico(string tipo, string subtipo, string idioma)
        {
            List<string[]> html = new List<string[]>();
            List<Evento> Eventos = new List<Evento>();

            // Image URLs are this base plus the item handle, a slash and a file name, so the base
            // must end with a slash.
            string Ruta_base_imagen = "https://repositorio.example/bitstream/handle/";
            // handle and image live outside the document loop, so a document without
            // dc.identifier.uri or original_bundle_filenames keeps the values set by the document
            // before it.
            string handle = "";
            string image = "";

            XmlDocument xmlDoc = new XmlDocument();

            if (subtipo.ToUpper() == "TODOS")
            {
                // URL-encoded query: q=*:* matches everything, results are sorted by lastModified
                // descending, fq restricts dc.type to the quoted, escaped tipo, and rows=1000 caps
                // how many documents come back.
                xmlDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=lastModified+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&wt=xml&indent=true&rows=1000");
            }
            else
            {
                // Adds a second fq on dc.subtipo, and Solr applies both filters together.
                xmlDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=lastModified+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.subtipo%3A%22" + EscaparSolr(subtipo) + "%22&wt=xml&indent=true&rows=1000");
            }
           
            System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;

            // The response root holds a responseHeader list and a result element, and only the
            // result element's doc children are read.
            foreach (XmlNode item in rootElement.ChildNodes)
            {
                if (item.Name == "result")
                {

                    foreach (XmlNode prop in item.ChildNodes)
                    {

                        if (prop.Name == "doc")
                        {
                            // A new Evento is made for each doc, so field values never leak
                            // between items, unlike handle and image.
                            Evento evento = new Evento();
                            foreach (XmlNode propiedad in prop.ChildNodes)
                            {
                                // Each field element in a Solr XML doc carries its field name as
                                // its first attribute, which is what the switch keys on, and
                                // fields not named in a case are skipped.
                                switch (propiedad.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        // If Solr returns a field as a multi-valued arr element,
                                        // InnerText joins all its values with no separator.
                                        evento.titulo = propiedad.InnerText;
                                        break;

                                    case "dc.titulo.ingles":
                                        evento.titulo_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.description.abstract":
                                        evento.descripcion = propiedad.InnerText;
                                        break;

                                    case "dc.descripcioncorta.ingles":
                                        evento.descripcion_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.fechaevento.inicio":
                                        // Convert.ToDateTime parses with the server's current
                                        // culture, and text it cannot parse throws, which ends the
                                        // whole call with an exception.
                                        evento.fecha_inicio = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.fechaevento.fin":
                                        evento.fecha_fin = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.lugar":
                                        evento.lugar = propiedad.InnerText;
                                        break;

                                    case "dc.horainicio":
                                        evento.hora_inicio = propiedad.InnerText;
                                        break;

                                    case "dc.horafin":
                                        evento.hora_fin = propiedad.InnerText;
                                        break;
                                    case "dc.minutoinicio":
                                        evento.minuto_inicio = propiedad.InnerText;
                                        break;

                                    case "dc.minutofin":
                                        evento.minuto_fin = propiedad.InnerText;
                                        break;

                                    case "dc.type":
                                        evento.tipo = propiedad.InnerText;
                                        break;

                                    case "dc.identifier.uri":

                                        handle = propiedad.InnerText;
                                        handle = handle.Replace("http://repositorio.example/handle/", "");
                                        handle = handle.Replace("https://repositorio.example/handle/", "");
                                        evento.id = handle.Replace("123456789/", "");
                                        break;

                                    case "original_bundle_filenames":
                                        // Only the first file name of the bundle is kept, since
                                        // the loop breaks after one child.
                                        foreach (XmlNode imagen in propiedad.ChildNodes)
                                        {
                                            image = imagen.InnerText;
                                            break;
                                        }
                                        break;
                                }



                            }
                            // Builds the displayed time. With hora_inicio "10", minuto_inicio
                            // "30", hora_fin "12" and minuto_fin "00" the result is "10:30 -
                            // 12:00"; with no hora_fin it is "10:30".
                            if (evento.hora_inicio != "") 
                            {
                                try
                                {
                                    // The parsed number is thrown away: the call only checks that
                                    // the hour is numeric, so text like "Por confirmar" throws
                                    // FormatException and falls into the catch, giving "Horario:
                                    // Por confirmar".
                                    Convert.ToInt32(evento.hora_inicio);
                                    evento.hora_completa = evento.hora_inicio + ":" + evento.minuto_inicio;
                                    evento.hora_completa += (evento.hora_fin == "") ? "" : " - " + evento.hora_fin + ":" + evento.minuto_fin;
                                }
                                catch
                                {
                                    evento.hora_completa = "Horario: " + evento.hora_inicio;
                                }
                            }
                            evento.imagen = Ruta_base_imagen + handle + "/" + image;
                            Eventos.Add(evento);
                        }
                    }
                }
            }
            // Solr returned the items newest-modified first, and this re-sorts them by start date
            // ascending; OrderBy is stable, so items with the same start date keep their
            // lastModified order.
            List<Evento> eventos_ordenados = Eventos.OrderBy(o => o.fecha_inicio).ToList();
            // es-MX gives Spanish month names and en-US English ones for the "dd MMMM yyyy" dates
            // below.
            CultureInfo ci = new CultureInfo("es-MX");
            CultureInfo ci2 = new CultureInfo("en-US");
            foreach (Evento item in eventos_ordenados)
            {
                string[] aux = new string[1];
                // Every row opens with the image column; the row and text column divs are closed
                // by the append at the end of each language branch.
                aux[0] = "<div class='row'><div class='col-sm-3' align='center'><img src='" + item.imagen + "'  alt='' class='img-fluid logo_tec'></div>";
                // Any idioma other than "ESPAÑOL", in any case, gets the English layout; a null
                // idioma throws.
                if (idioma.ToUpper() == "ESPAÑOL")
                {
                    aux[0] += "<div class='col-sm-9'><p class='texto_titulo'>" + item.titulo + "</p>";
                    // The tipo argument, not the item's own dc.type, decides whether the event
                    // layout with dates, time, place and calendar is used.
                    if (tipo == "Eventos")
                    {
                        // A one-day event shows a single date; otherwise the span reads "start  al
                        // end".
                        if (item.fecha_inicio == item.fecha_fin)
                        {
                            aux[0] += "<p><span class='texto_fecha'>" + item.fecha_inicio.ToString("dd MMMM yyyy", ci) + "<br>";
                        }
                        else
                        {
                            aux[0] += " <p><span class='texto_fecha'>" + item.fecha_inicio.ToString("dd MMMM yyyy", ci) + "  al " + item.fecha_fin.ToString("dd MMMM yyyy", ci) + "</span><br>";
                        }

                        // The detail link passes the short id, the number after "123456789/".
                        aux[0] += item.hora_completa + "<br>" + item.lugar + "</p><p class='texto-mas'><a href='detalle.html?id=" + item.id + "'>MAS INFORMACIÓN</a><span style= 'float: right' >";
                        // With no end hour, the start date and time are used for both the start
                        // and end arguments of buildICSEntry. The ?? "00" only replaces a null
                        // minute, so an empty minute string stays empty in the timestamp.
                        if (item.hora_fin == "")
                        {
                            // Curly quotes and colons in the title become spaces before it goes
                            // inside the script argument, so “Foro: IA” turns into " Foro  IA ".
                            // The last two arguments are always empty strings.
                            aux[0] += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                   "onclick='buildICSEntry(\"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':',' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                        }
                        else
                        {
                            // With an end hour, the end timestamp uses fecha_fin with hora_fin and
                            // minuto_fin, and both timestamps carry a fixed -07:00 offset.
                            aux[0] += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                       "onclick='buildICSEntry(\"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.fecha_fin.ToString("yyyy-MM-dd") + "T" + item.hora_fin + ":" + (item.minuto_fin ?? "00") + "-07:00\", \"" + item.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                        }
                    }
                    else
                    {
                        // Here the item's own dc.type picks the link: both "Convocatoria" and
                        // "Convocatorias" go to convocatorias/detalle.html, and every other type
                        // goes to detalle.html.
                        if (item.tipo == "Convocatoria" || item.tipo == "Convocatorias")
                        {
                            aux[0] += "<div class='col-sm-9'><p>" + item.descripcion + "</p><br><p class='texto-mas'><a href='convocatorias/detalle.html?id=" + item.id + "'>MAS INFORMACIÓN</a><span style= 'float: right' >";
                        }
                        else
                        {
                            aux[0] += "<div class='col-sm-9'><p>" + item.descripcion + "</p><br><p class='texto-mas'><a href='detalle.html?id=" + item.id + "'>MAS INFORMACIÓN</a><span style= 'float: right' >";

                        }
                    }

                    // Closes the paragraph, the text column and the row opened for this item.
                    aux[0] += "</p></div></div>";
                }
                else
                {
                    // The English layout does not check tipo, so every item shows dates, time,
                    // place and calendar; the calendar title still comes from the Spanish titulo.
                    aux[0] += "<div class='col-sm-9'><p class='texto_titulo'>" + item.titulo_ingles + "</p>";

                    if (item.fecha_inicio == item.fecha_fin)
                    {
                        aux[0] += "<p><span class='texto_fecha'>" + item.fecha_inicio.ToString("dd MMMM yyyy", ci2) + "<br>";
                    }
                    else
                    {
                        // The word "al" between the two dates is written in Spanish in this branch
                        // too.
                        aux[0] += "<p><span class='texto_fecha'>" + item.fecha_inicio.ToString("dd MMMM yyyy", ci2) + "  al " + item.fecha_fin.ToString("dd MMMM yyyy", ci2) + "</span><br>";
                    }

                    aux[0] += item.hora_completa + "<br>\r\n                            " +
                            item.lugar + "</p>\r\n                            " +
                            "<p class='texto-mas'><a href='detalle.html?id=" + item.id + "'>MORE INFORMATION</a><span style= 'float: right' >";
                    if (item.hora_fin == "")
                    {
                        aux[0] += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                               "onclick='buildICSEntry(\"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                    else
                    {
                        aux[0] += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                   "onclick='buildICSEntry(\"" + item.fecha_inicio.ToString("yyyy-MM-dd") + "T" + item.hora_inicio + ":" + (item.minuto_inicio ?? "00") + "-07:00\", \"" + item.fecha_fin.ToString("yyyy-MM-dd") + "T" + item.hora_fin + ":" + (item.minuto_fin ?? "00") + "-07:00\", \"" + item.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }


                    aux[0] += "</p></div></div>";
                }


                // Rows are added in the start-date order computed above.
                html.Add(aux);
            }

            return html;
        }

        /// <summary>
        /// Builds the detail view of one item as a single HTML string: a left image column, a right
        /// text column, and in Spanish a wide block with the long description, source, video and
        /// gallery.
        /// </summary>
        public string Detalle_Comparte(string handle, string idioma)
        {
            Evento evento = new Evento();

            string Ruta_base_imagen = "https://repositorio.example/bitstream/handle/";
            // downloads and downloads_descripcion are filled in the order Solr lists the bundle
            // files, and they are paired by position below.
            List<string> downloads = new List<string>();
            List<string> downloads_descripcion = new List<string>();
            List<Archivos_Evento> Lista_archivos = new List<Archivos_Evento>();

            string html = "";

            XmlDocument xmlDoc = new XmlDocument();
            // The handle argument is the short id; the query adds the "123456789/" prefix (%2F is
            // "/") and quotes the escaped value.
            xmlDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&fq=handle%3A%22123456789%2F" + EscaparSolr(handle) + "%22&wt=XML&indent=true");

            // Fallback path for image URLs if the document has no dc.identifier.uri; that case
            // overwrites it with the "123456789/NNN" form.
            handle = handle + "/123456789/" + handle;
            System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;
            // These links start as "" so the != "" tests below work when a field is absent;
            // liga_registrarse is not set here, which is why its test also checks for null.
            evento.liga_convocatria = "";
            evento.liga_irsitio = "";
            evento.liga_video = "";
            evento.liga_masinfo = "";
            evento.fuente = "";
            foreach (XmlNode item in rootElement.ChildNodes)
            {
                if (item.Name == "result")
                {
                    foreach (XmlNode prop in item.ChildNodes)
                    {
                        if (prop.Name == "doc")
                        {
                            foreach (XmlNode propiedad in prop.ChildNodes)
                            {
                                // Same field-name switch as Comparte_historico, with extra cases
                                // for subtype, long descriptions, links and source.
                                switch (propiedad.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        evento.titulo = propiedad.InnerText;
                                        break;

                                    case "dc.type":
                                        evento.tipo = propiedad.InnerText;
                                        break;

                                    case "dc.subtipo":
                                        evento.subtipo = propiedad.InnerText;
                                        break;

                                    case "dc.titulo.ingles":
                                        evento.titulo_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.description":
                                        evento.descripcion_larga = propiedad.InnerText;
                                        break;

                                    case "dc.description.abstract":
                                        evento.descripcion = propiedad.InnerText;
                                        break;

                                    case "dc.descripcion.ingles":
                                        evento.descripcion_larga_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.descripcioncorta.ingles":
                                        evento.descripcion_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.fechaevento.inicio":
                                        evento.fecha_inicio = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.fechaevento.fin":
                                        evento.fecha_fin = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.lugar":
                                        evento.lugar = propiedad.InnerText;
                                        break;

                                    case "dc.horainicio":
                                        evento.hora_inicio = propiedad.InnerText;
                                        break;

                                    case "dc.horafin":
                                        evento.hora_fin = propiedad.InnerText;
                                        break;
                                    case "dc.minutoinicio":
                                        evento.minuto_inicio = propiedad.InnerText;
                                        break;

                                    case "dc.minutofin":
                                        evento.minuto_fin = propiedad.InnerText;
                                        break;
                                    case "dc.liga.convocatoria":
                                        evento.liga_convocatria = propiedad.InnerText;
                                        break;

                                    case "dc.liga.irasitio":
                                        evento.liga_irsitio = propiedad.InnerText;
                                        break;

                                    case "dc.liga.masinfo":
                                        evento.liga_masinfo = propiedad.InnerText;
                                        break;

                                    case "dc.liga.registrarse":
                                        evento.liga_registrarse = propiedad.InnerText;
                                        break;

                                    case "dc.liga.video":
                                        evento.liga_video = propiedad.InnerText;
                                        break;

                                    case "dc.fuente":
                                        evento.fuente = propiedad.InnerText;
                                        break;

                                    case "dc.identifier.uri":

                                        handle = propiedad.InnerText;
                                        handle = handle.Replace("http://repositorio.example/handle/", "");
                                        handle = handle.Replace("https://repositorio.example/handle/", "");
                                        evento.id = handle.Replace("123456789/", "");
                                        break;


                                    case "original_bundle_filenames":
                                        // Unlike Comparte_historico, every file name of the bundle
                                        // is kept.
                                        foreach (XmlNode imagen in propiedad.ChildNodes)
                                        {
                                            downloads.Add(imagen.InnerText);
                                        }
                                        break;

                                    case "original_bundle_descriptions":
                                        // Descriptions are kept in their Solr order so they can be
                                        // matched to file names by position.
                                        foreach (XmlNode descripcion in propiedad.ChildNodes)
                                        {
                                            downloads_descripcion.Add(descripcion.InnerText);
                                        }
                                        break;

                                }

                            }
                            // Same time-text rule as Comparte_historico: a numeric hour gives "H:M
                            // - H:M" and anything else gives "Horario: " plus the raw text.
                            if (evento.hora_inicio != "")
                            {
                                try
                                {
                                    Convert.ToInt32(evento.hora_inicio);
                                    evento.hora_completa = evento.hora_inicio + ":" + evento.minuto_inicio;
                                    evento.hora_completa += (evento.hora_fin == "") ? "" : " - " + evento.hora_fin + ":" + evento.minuto_fin;
                                }
                                catch
                                {
                                    evento.hora_completa = "Horario: " + evento.hora_inicio;
                                }
                            }

                            // The first file becomes the main image and the rest become
                            // attachments. Each attachment takes the description one position
                            // earlier: files [a.jpg, b.pdf, c.png] with descriptions [d1, d2] give
                            // b.pdf→d1 and c.png→d2.
                            int cont = 0;
                            foreach (string dowload in downloads)
                            {
                                try
                                {
                                    if (cont == 0)
                                    {
                                        evento.imagen = Ruta_base_imagen + handle + "/" + dowload;
                                    }
                                    else
                                    {
                                        Archivos_Evento archivo = new Archivos_Evento();
                                        archivo.archivo = Ruta_base_imagen + handle + "/" + dowload;
                                        try
                                        {
                                            // A missing description throws
                                            // ArgumentOutOfRangeException, which is swallowed, so
                                            // that attachment keeps no description.
                                            archivo.descripcion = downloads_descripcion[cont - 1];
                                        }
                                        catch
                                        {

                                        }
                                        Lista_archivos.Add(archivo);
                                    }
                                }
                                catch
                                {

                                }
                                cont++;
                            }
                        }
                    }
                }
            }
            CultureInfo ci = new CultureInfo("es-MX");
            CultureInfo ci2 = new CultureInfo("en-US");

            // Opens the image column and the text column; the text column is closed by the
            // "</ul></div></div>" append in each language branch.
            html += "<div class='col-xl-6'> <img src='" + evento.imagen + "' alt='' style='width: 100%;'></div>" +
                    "<div class='col-xl-6'>";
            // Any idioma other than "ESPAÑOL", in any case, renders the shorter English view
            // below.
            if (idioma.ToUpper() == "ESPAÑOL")
            {
                html += "<p class='texto_titulo color_agenda_conecta' style='color: #114C91 !important;'>" + evento.titulo + "</p>";

                html += "<p class='color_letra'>" + evento.descripcion + "<br></p>";

                // && binds tighter than ||, so the convocatoria link shows whenever it is
                // non-empty and the type is "Convocatoria" or "Convocatorias".
                if (evento.liga_convocatria != "" && evento.tipo == "Convocatoria" || (evento.liga_convocatria != "" && evento.tipo == "Convocatorias") )
                {
                    html += "<a href='" + evento.liga_convocatria + "'>VER CONVOCATORIA</a>";
                }

                // The site link shows for types "Eventos", "Convocatoria" and "Noticias", but not
                // "Convocatorias".
                if (evento.liga_irsitio != "" && evento.tipo == "Eventos" || (evento.liga_irsitio != "" && evento.tipo == "Convocatoria") || evento.liga_irsitio != "" && evento.tipo == "Noticias")
                {
                    html += "<a href='" + evento.liga_irsitio + "'>IR A SITIO</a>";
                }

                // The registration link shows only for "Convocatorias" items that have no
                // convocatoria link and a non-null, non-empty registration link.
                if (evento.liga_registrarse != "" && (evento.liga_convocatria == "" && evento.tipo == "Convocatorias" && (evento.liga_registrarse != null)) )
                {
                    html += "<a href='" + evento.liga_registrarse + "'>IR A REGISTRO</a>";
                }

                // The more-information link shows for all four types: "Eventos", "Convocatoria",
                // "Convocatorias" and "Noticias".
                if (evento.liga_masinfo != "" && evento.tipo == "Eventos" || (evento.liga_masinfo != "" && evento.tipo == "Convocatoria") || (evento.liga_masinfo != "" && evento.tipo == "Convocatorias") || evento.liga_masinfo != "" && evento.tipo == "Noticias")
                {
                    html += "<br><a href='" + evento.liga_masinfo + "'>MÁS INFORMACIÓN</a>";
                }

                // Only items of type "Eventos" get the date, time, place and calendar block.
                if (evento.tipo == "Eventos")
                {
                    if (evento.fecha_inicio == evento.fecha_fin)
                    {
                        html +=  "<p class='color_letra'><span class='texto_fecha'>" + evento.fecha_inicio.ToString("dd MMMM yyyy", ci) + "</span><br>";
                    }
                    else
                    {
                        html +=  "<p class='color_letra'><span class='texto_fecha'>" + evento.fecha_inicio.ToString("dd MMMM yyyy", ci) + "  al " + evento.fecha_fin.ToString("dd MMMM yyyy", ci) + "</span><br>";
                    }

                    html +=   evento.hora_completa + "<br>\r\n                        " +
                            evento.lugar + "</p>\r\n                     " +
                         "<br>";
                    // Same calendar rule as the list view: with no end hour, the start timestamp
                    // is repeated as the end, with offset -07:00 and "00" only for a null minute.
                    if (evento.hora_fin == "")
                    {
                        html += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                       "onclick='buildICSEntry(\"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_inicio + ":" + (evento.minuto_inicio ?? "00") + "-07:00\", \"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_inicio + ":" + (evento.minuto_inicio ?? "00") + "-07:00\", \"" + evento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")' style='color: #114c91;width: 100%;'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                    else
                    {
                        html += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                   "onclick='buildICSEntry(\"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_inicio + ":" + (evento.minuto_inicio ?? "00") + "-07:00\", \"" + evento.fecha_fin.ToString("yyyy-MM-dd") + "T" + evento.hora_fin + ":" + (evento.minuto_fin ?? "00") + "-07:00\", \"" + evento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")' style='color: #114c91;width: 100%;'>&nbsp;Agrega a tu calendario</i></span>";
                    }

                }

                // The attachment list leaves out files whose URL contains ".jpg" or ".JPG"; other
                // cases such as ".Jpg" or ".jpeg" still show.
                if (Lista_archivos.Count > 0)
                {
                    html +=  "<br><br><div class='div_adjuntos'><ul class='ul_adjuntos'>";
                    foreach (Archivos_Evento item in Lista_archivos)
                    {
                        if (item.archivo.IndexOf(".jpg") != -1 || (item.archivo.IndexOf(".JPG") != -1))
                        {
                            continue;
                        }
                        else
                        {
                            html +=  "<li class='li_adjuntos'><a href='" + item.archivo + "'>" + item.descripcion + "</a></li>";
                        }

                    }
                }

                // Written even when there are no attachments; its last </div> closes the text
                // column opened before the language check.
                html +=  "</ul></div></div>";

                // The long description is inserted as it comes from the repository, so any markup
                // in it is rendered.
                html +=  "<div class='col-xl-12 text-justify color_letra'><br>" + evento.descripcion_larga;

                // The source line appears only when dc.fuente was present and non-empty.
                if (evento.fuente != "")
                {
                    html += "<br><br>";
                    html += "<div class='row'>";
                    html += "<div class='col-md-12' style='padding-left: 0px;'>";
                    html +=  "<p style='font-style: italic;'>Fuente: " + evento.fuente + "</p>";
                    html += "</div>";
                    html += "</div>";

                }

                // The video link is passed through CodificarHtml before it goes into the iframe
                // src attribute.
                if (evento.liga_video != "")
                {
                    html += "<div class='row' style='background: #114C91;'>";
                    html += "<div class='col-md-12 text-center'>";
                    html += "<p class='texto_titulo' style = 'font-size:24px; margin-bottom: 0rem; color:white !important;' >Galería</p>";
                    html += "</div>";
                    html += "</div><br>";
                    html += "<div class='row' style='height: 300px;'>";
                    html += "<div class='col-12 col-sm-12 col-md-12 col-lg-6 embed-responsive embed-responsive- 16by9' style='padding-left: 0px; max-width: 100%; width: 100%;'>";
                    html +=  "<iframe style='position: relative' width = '560' height='315' src='" + CodificarHtml(evento.liga_video) + "' frameborder='0' allow='accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture' allowfullscreen=''></iframe>";
                    html += "</div>";
                    html += "</div>";
                }

                // The gallery takes the same attachments but leaves out URLs containing ".pdf" or
                // ".PDF"; every other file, images or not, is written as an img tag.
                if (Lista_archivos.Count > 0)
                {
                    html +=  "<br><br>";
                    html += "<div class='row' style='background: #114C91;'>";
                    html += "<div class='col-md-12 text-center'>";
                    html += "<p class='texto_titulo' style = 'font-size:24px; margin-bottom: 0rem; color:white !important;' >Galería</p>";
                    html += "</div>";
                    html += "</div><br>";
                    html += "<div class='row' style='margin-bottom: 36%;'>";
                    foreach (Archivos_Evento item in Lista_archivos)
                    {
                        if (item.archivo.IndexOf(".pdf") != -1 || (item.archivo.IndexOf(".PDF") != -1))
                        {
                            continue;
                        }
                        else
                        {
                            html += "<div class='col-6 col-sm-6 col-md-6 col-lg-6' style='padding-left: 0px; max-width: 100%; width: 100%;'>";
                            html +=  "<img src='" + item.archivo + "' class='img-fluid' style='max-width: 100%;'>";
                            html += "</div>";
                        }
                    }
                    html += "</div>";
                }


                // Writes title, dates and hours joined by "&" into a hidden div with id inf_ag;
                // the dates use DateTime.ToString() with the server's current culture, so their
                // text depends on that setting.
                html +=  "<div id='inf_ag' style='display:none'>" + 
                        evento.titulo + "&" + evento.fecha_inicio + "&" + evento.fecha_fin + "&" + evento.hora_inicio + "&"
                        + evento.hora_fin + "</div>";

            }
            else
            {
                // The English view checks no type and shows no link buttons, source, video or
                // gallery: only the title, dates, time, place, both English descriptions, calendar
                // and attachments.
                html += "<p class='texto_titulo'>" + evento.titulo_ingles + "</p>";

                if (evento.fecha_inicio == evento.fecha_fin)
                {
                    html +=  "<p><span class='texto_fecha'>" + evento.fecha_inicio.ToString("dd MMMM yyyy", ci2) + "</span><br>";
                }
                else
                {
                    html +=  "<p><span class='texto_fecha'>" + evento.fecha_inicio.ToString("dd MMMM yyyy", ci2) + "  al " + evento.fecha_fin.ToString("dd MMMM yyyy", ci2) + "</span><br>";
                }

                // English short and long descriptions are placed one after the other in the same
                // paragraph.
                html +=  evento.hora_completa + "<br>\r\n                        " +
                        evento.lugar + "</p>\r\n\t                    " +
                       "<p>" + evento.descripcion_ingles + "<br>\r\n\t                    " +
                      "<br>\r\n                        " +
                       evento.descripcion_larga_ingles + "<br>\r\n                        " +
                       "<span style= 'float: right' >";
                // This branch appends ":00" seconds and a -06:00 offset and has no fallback for
                // missing minutes. With no end hour, the end timestamp uses the start date with
                // hora_fin and minuto_fin as they are.
                if (evento.hora_fin == "")
                {
                    html += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                   "onclick='buildICSEntry(\"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_inicio + ":" + evento.minuto_inicio + ":00-06:00\", \"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_fin + ":" + evento.minuto_fin + ":00-06:00\", \"" + evento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                }
                else
                {
                    html += "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                               "onclick='buildICSEntry(\"" + evento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + evento.hora_inicio + ":" + evento.minuto_inicio + ":00-06:00\", \"" + evento.fecha_fin.ToString("yyyy-MM-dd") + "T" + evento.hora_fin + ":" + evento.minuto_fin + ":00-06:00\", \"" + evento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ') + "\", \"" + "\", \"" + "\")'>&nbsp;Agrega a tu calendario</i></span>";
                }


                // Unlike the Spanish view, no file extension is filtered out here.
                if (Lista_archivos.Count > 0)
                {
                    html +=  "<br><br><div class='div_adjuntos'><ul class='ul_adjuntos'>";
                    foreach (Archivos_Evento item in Lista_archivos)
                    {
                        html += "<li class='li_adjuntos'><a href='" + item.archivo + "'>" + item.descripcion + "</a></li>";
                    }
                }

                html += "</ul></div></div>";
            }

            return html;
        }

        /// <summary>
        /// Loads up to 1000 documents from the UrlSolrPruebas endpoint, sorted by handle
        /// descending, and returns each dc.title wrapped in a paragraph.
        /// </summary>
        public string prueba_sorl()
        {
            // One Evento is reused for every document; only its titulo is written, right before it
            // is appended.
            Evento evento = new Evento();


            string html = "";

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlSolrPruebas"] + "/solr/search/select?q=*%3A*&sort=handle%20desc&wt=xml&indent=true&rows=1000");
            System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;

            foreach (XmlNode item in rootElement.ChildNodes)
            {
                if (item.Name == "result")
                {

                    foreach (XmlNode prop in item.ChildNodes)
                    {

                        if (prop.Name == "doc")
                        {
                            foreach (XmlNode propiedad in prop.ChildNodes)
                            {
                                switch (propiedad.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        evento.titulo = propiedad.InnerText;
                                        html += "<p>" + evento.titulo + "</p>";
                                        break;

                                    
                                }

                            }
                          
                        }
                    }
                }
            }

            return html;
        }

        /// <summary>
        /// Returns card HTML for each item of the given type whose publication start is between
        /// Fecha_Anterior and Fecha_Actual and whose publication end is between Fecha_Actual and
        /// Fecha_Despues, in Solr's handle-descending order.
        /// </summary>
        public string Destacados(string tipo, string idioma)
        {
            Evento evento;

            List<Evento> Eventos = new List<Evento>();

            string Ruta_base_imagen = "https://repositorio.example/bitstream/handle/";
            string image = "";
            string handle = "";
            string html = "";

            XmlDocument xmlDoc = new XmlDocument();
            // %5B and %5D are "[" and "]", so each fq is an inclusive Solr range with "+TO+"
            // between its bounds; the bounds are put into the URL as they are.
            xmlDoc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000");
            System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;

            foreach (XmlNode item in rootElement.ChildNodes)
            {
                if (item.Name == "result")
                {

                    foreach (XmlNode prop in item.ChildNodes)
                    {
                        if (prop.Name == "doc")
                        {
                            // A new Evento for each doc; handle and image are outside the loop and
                            // carry over to a document that lacks those fields.
                            evento = new Evento();
                            foreach (XmlNode propiedad in prop.ChildNodes)
                            {
                                switch (propiedad.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        evento.titulo = propiedad.InnerText;
                                        break;

                                    case "dc.titulo.ingles":
                                        evento.titulo_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.description":
                                        evento.descripcion_larga = propiedad.InnerText;
                                        break;

                                    case "dc.description.abstract":
                                        evento.descripcion = propiedad.InnerText;
                                        break;

                                    case "dc.descripcion.ingles":
                                        evento.descripcion_larga_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.descripcioncorta.ingles":
                                        evento.descripcion_ingles = propiedad.InnerText;
                                        break;

                                    case "dc.fechaevento.inicio":
                                        evento.fecha_inicio = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.fechaevento.fin":
                                        evento.fecha_fin = Convert.ToDateTime(propiedad.InnerText);
                                        break;

                                    case "dc.lugar":
                                        evento.lugar = propiedad.InnerText;
                                        break;

                                    case "dc.horainicio":
                                        evento.hora_inicio = propiedad.InnerText;
                                        break;

                                    case "dc.horafin":
                                        evento.hora_fin = propiedad.InnerText;
                                        break;

                                    case "dc.identifier.uri":
                                        handle = propiedad.InnerText;
                                        handle = handle.Replace("http://repositorio.example/handle/", "");
                                        handle = handle.Replace("https://repositorio.example/handle/", "");
                                        evento.id = handle.Replace("123456789/", "");
                                        break;

                                    case "original_bundle_filenames":
                                        // Only the first file name of the bundle is kept for the
                                        // card image.
                                        foreach (XmlNode imagen in propiedad.ChildNodes)
                                        {
                                            image = imagen.InnerText;
                                            break;
                                        }
                                        break;
                                }

                            }
                            // The card time uses hours only, with no minutes and no numeric check:
                            // "10" and "12" give "10 - 12". The value is not shown in the cards
                            // below.
                            evento.hora_completa = evento.hora_inicio;
                            evento.hora_completa += (evento.hora_fin == "") ? "" : " - " + evento.hora_fin;
                            evento.imagen = Ruta_base_imagen + handle + "/" + image;
                            Eventos.Add(evento);
                        }
                    }
                }
            }


            // Cards keep Solr's order; nothing here sorts by date.
            foreach (Evento item in Eventos)
            {
                // Both languages build the same card linking to detail.html with the short id;
                // only the title field differs.
                if (idioma.ToUpper() == "ESPAÑOL")
                {
                    // Each card is a col-lg-3 column with the item image and its Spanish title
                    // over it.
                    html += "  <div class='col-lg-3'>\r\n" +
                                    "                                    <a href='detalle.html?id=" + item.id + "'>\r\n" +
                                        "                                        <div class='bg-img'>\r\n" +
                                           "                                            <img class='img_desta2' src='" + item.imagen + "'>\r\n" +
                                            "                                            <div class='padding opacity'>\r\n" +
                                                "                                                <p><span class='titulo_dest'>" + item.titulo + "</span></p>\r\n" +
                                            "                                            </div>\r\n" +
                                        "                                        </div>\r\n" +
                                    "                                    </a>\r\n" +
                                "                                </div>";
                }
                else
                {
                    // English card, identical apart from showing titulo_ingles.
                    html += "  <div class='col-lg-3'>\r\n" +
                                 "                                    <a href='detalle.html?id=" + item.id + "'>\r\n" +
                                     "                                        <div class='bg-img'>\r\n" +
                                        "                                            <img class='img_desta2' src='" + item.imagen + "'>\r\n" +
                                         "                                            <div class='padding opacity'>\r\n" +
                                             "                                                <p><span class='titulo_dest'>" + item.titulo_ingles + "</span></p>\r\n" +
                                         "                                            </div>\r\n" +
                                     "                                        </div>\r\n" +
                                 "                                    </a>\r\n" +
                             "                                </div>";
                }
            }

            // An empty string comes back when no item falls inside the publication window.
            return html;

        }

    }
}
