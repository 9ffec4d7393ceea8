/*
 * Turns repository records of events and calls (convocatorias) into HTML rows for the portal, in
 * Spanish or English. Comparte and Comparte_vencidas each load one Solr XML response from the
 * address in the UrlRepositorioPortal app setting. The query is filtered by type, an optional
 * subtype, and publication-date windows built from Fecha_Anterior, Fecha_Actual and Fecha_Despues.
 * Each method then maps every returned doc into an Evento, sorts by event start and renders one
 * markup string per item. The two methods differ in the publication-end window they request and in
 * a few rendering branches. Request and repository text reaches the URL, the HTML or the inline
 * onclick handlers only through the shared encoders EscaparSolr, CodificarHtml and CodificarJs.
 */
using Microsoft.SharePoint.Client;
using Microsoft.Identity.Client;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Portal_Institucional.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Xml;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace Portal_Institucional
{
    public partial class Service : IService
    {
        #region Eventos y Convocatorias Comparte
        /// <summary>
        /// Returns items whose publication start lies in [Fecha_Anterior, Fecha_Actual] and whose
        /// publication end lies in [Fecha_Actual, Fecha_Despues], both sent as inclusive Solr range
        /// filters. Each list entry is a one-element array holding the whole HTML row for one item,
        /// in ascending fecha_inicio order. subtipo and idioma must not be null, because ToUpper is
        /// called on them.
        /// </summary>
        public List<string[]> Comparte(string tipo, string subtipo, string idioma)
        {            
            List<string[]> lista_array = new List<string[]>();
            List<Evento> lista_eventos_temp = new List<Evento>();
            // Base for image links; the handle path of each item, prefix included, and its first
            // bundle file name are appended further down.
            string img = "https://repositorio.portal.example/bitstream/handle/";
            string id_temp = "";
            string nombre_imagen = "";

            XmlDocument rss = new XmlDocument();
            if (subtipo.ToUpper() == "TODOS")
            {
                // The query is URL-encoded inline: %3A is a colon, %22 a double quote, and %5B and
                // %5D are the range brackets. tipo sits inside the quotes, hence EscaparSolr.
                // XmlDocument.Load fetches the URL synchronously, and a network or XML error
                // throws out of the method.
                rss.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorioPortal"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000");
            }
            else
            {
                rss.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorioPortal"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.subtipo%3A%22" + EscaparSolr(subtipo) + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Actual + "+TO+" + Fecha_Despues + "%5D&wt=xml&indent=true&rows=1000");
            }
            
            // In Solr's XML response the matches sit under a result element, whose doc children
            // hold one element per stored field. The Name checks skip the other top-level nodes,
            // such as the response header.
            XmlElement root = rss.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {


                    foreach (XmlNode child in node.ChildNodes)
                    {

                        if (child.Name == "doc")
                        {
                            Evento evento_temporal = new Evento();
                            // Reset for every doc, so a record without a URI or bundle file does
                            // not reuse the previous record's values in its image link.
                            id_temp = ""; nombre_imagen = "";
                            foreach (XmlNode subchild in child.ChildNodes)
                            {
                                // Fields are told apart by their first attribute, which in Solr
                                // XML is name. Field names not listed here fall to default and are
                                // ignored.
                                switch (subchild.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        evento_temporal.titulo = subchild.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        evento_temporal.titulo_ingles = subchild.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        evento_temporal.descripcion = subchild.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        evento_temporal.descripcion_ingles = subchild.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        // Parsed with the current thread culture. Text it cannot
                                        // parse throws and aborts the whole call, not just this
                                        // item.
                                        evento_temporal.fecha_inicio = Convert.ToDateTime(subchild.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        evento_temporal.fecha_fin = Convert.ToDateTime(subchild.InnerText);
                                        break;
                                    case "dc.fechapublicacion.fin":
                                        // Kept as raw text. In this method only the
                                        // Convocatoria/Investigación branch shows it, unformatted,
                                        // as the closing date.
                                        evento_temporal.fecha_publicacion_fin_d = subchild.InnerText;
                                        break;
                                    case "dc.lugar":
                                        evento_temporal.lugar = subchild.InnerText;
                                        break;
                                    case "dc.liga.masinfo":
                                        evento_temporal.liga_masinfo = subchild.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        evento_temporal.hora_inicio = subchild.InnerText;
                                        break;
                                    case "dc.horafin":
                                        evento_temporal.hora_fin = subchild.InnerText;
                                        break;
                                    case "dc.minutoinicio":
                                        evento_temporal.minuto_inicio = subchild.InnerText;
                                        break;
                                    case "dc.minutofin":
                                        evento_temporal.minuto_fin = subchild.InnerText;
                                        break;
                                    case "dc.type":
                                        evento_temporal.tipo = subchild.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        id_temp = subchild.InnerText;
                                        id_temp = id_temp.Replace("http://repositorio.portal.example/handle/", "");
                                        id_temp = id_temp.Replace("https://repositorio.portal.example/handle/", "");
                                        evento_temporal.id = id_temp.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        // A multi-valued field arrives as an array of child
                                        // elements; the inner break keeps only the first file
                                        // name. An empty array leaves nombre_imagen empty, and the
                                        // image link then ends in a slash.
                                        foreach (XmlNode grandchild in subchild.ChildNodes)
                                        {
                                            nombre_imagen = grandchild.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Convert.ToInt32 only tests that the start hour is numeric; its
                            // result is discarded. With hours 10 and 12 and minutes 30 and 00 the
                            // text is 10:30 - 12:00; with no end hour it is just 10:30.
                            // Non-numeric text goes to the catch and shows as Horario: followed by
                            // that text.
                            if (evento_temporal.hora_inicio != "")
                            {
                                try
                                {
                                    Convert.ToInt32(evento_temporal.hora_inicio);
                                    evento_temporal.hora_completa = evento_temporal.hora_inicio + ":" + evento_temporal.minuto_inicio;
                                    evento_temporal.hora_completa += evento_temporal.hora_fin == "" ? "" : " - " + evento_temporal.hora_fin + ":" + evento_temporal.minuto_fin;
                                }
                                catch
                                {
                                    evento_temporal.hora_completa = "Horario: " + evento_temporal.hora_inicio;
                                }
                            }

                            evento_temporal.imagen = img + id_temp + "/" + nombre_imagen;
                            lista_eventos_temp.Add(evento_temporal);
                        }
                    }
                }

            }
            // Ascending by event start. OrderBy is stable, so items with equal starts keep the
            // handle-descending order that Solr returned.
            List<Evento> lista_eventos = lista_eventos_temp.OrderBy(o => o.fecha_inicio).ToList();            

            // es-MX supplies Spanish month names and en-US English ones; both are used with the
            // day, full month, year pattern dd MMMM yyyy.
            var cultureRFC = new System.Globalization.CultureInfo("es-MX");
            var cultureINT = new System.Globalization.CultureInfo("en-US");
            foreach (var elemento in lista_eventos)
            {
                // One slot per item; callers get the whole row as element 0.
                string[] temp = new string[1];

                // The image column comes first and is the same in both languages.
                temp[0] = "<div class='row'>" +
                    "<div class='col-sm-3' align='center'>" +
                    "<img src='" + CodificarHtml(elemento.imagen) + "'" +
                    "  alt='' class='img-fluid logo_tec'></div>";
                // ToUpper makes the test case-insensitive, but the Ñ must be present: ESPANOL, or
                // any other value, selects the English layout.
                if (idioma.ToUpper() == "ESPAÑOL")
                {

                #region Comparte Español

                temp[0] += "<div class='col-sm-9'>" +
                         "<p class='texto_titulo' style='color: #114C91 !important;'>" + CodificarHtml(elemento.titulo) + "</p>";

                // tipo here is the requested type, not the item's own. Only a request for exactly
                // Eventos (case-sensitive) shows dates, time, place and the calendar button; any
                // other request shows the description instead.
                if (tipo == "Eventos")
                {
                    // The comparison covers the full DateTime values, time included. Equal values
                    // print one date; otherwise the row shows start al end.
                    if (elemento.fecha_inicio == elemento.fecha_fin)//si la fecha de inicio y de fin del evento es la misma el mes y dia se pondra en ese formato
                    {
                        temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureRFC) + "<br>";
                    }
                    else// si no el mes y dia se pondra en este formato
                    {
                        temp[0] += " <p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureRFC) + "  al " +
                        elemento.fecha_fin.ToString("dd MMMM yyyy", cultureRFC) + "</span><br>";
                    }
                    // CodificarHtml turns a null into empty text, so an item with no hora_completa
                    // or lugar still renders without error.
                    temp[0] +=
                            CodificarHtml(elemento.hora_completa) + "<br>" +
                            CodificarHtml(elemento.lugar) + "</p>" +
                        "<p class='texto-mas'>" +
                        "<a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                        "<span style= 'float: right' >";

                    //Validador de si el evento dura todo el día o no
                    if (elemento.hora_fin == "")
                    {
                        // With no end hour, buildICSEntry gets the same timestamp as start and
                        // end: date, T, hour:minute and a fixed -07:00 offset, with a null minute
                        // defaulting to 00. Hours and minutes pass through CodificarJs because
                        // they are repository text inside a single-quoted onclick attribute. Curly
                        // quotes and colons in the title become spaces first, and the last two
                        // arguments are empty strings.
                        temp[0] +=
                            "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                            "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", " +
                            "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                            "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                    else
                    {
                        // With an end hour, the end timestamp uses the date of fecha_fin and the
                        // end hour and minute. For example, 10:30 to 12:00 gives ...T10:30-07:00
                        // and ...T12:00-07:00.
                        temp[0] +=
                            "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                            "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_fin.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_fin) + ":" + CodificarJs(elemento.minuto_fin ?? "00") + "-07:00\", " +
                            "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                            "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                }
                else
                {
                    // A request for Convocatoria with subtype exactly Investigación also shows the
                    // stored publication-end text as the closing date, and links into
                    // convocatorias/detalle.html.
                    if (tipo == "Convocatoria" && subtipo == "Investigación")
                    {
                        temp[0] +=
                        "<div class='col-sm-9'>" +
                         "<p>" + CodificarHtml(elemento.descripcion) + "</p>" +
                         "<p><b>Cierre de la Convocatoria: " + CodificarHtml(elemento.fecha_publicacion_fin_d) + "</b></p><br>" +
                    "<p class='texto-mas'>" +
                    "<a href='convocatorias/detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                    "<span style= 'float: right' >";
                    }
                    else
                    {
                        // For every other request the item's own dc.type picks the link:
                        // Convocatoria or Convocatorias go to convocatorias/detalle.html, and
                        // anything else goes to detalle.html.
                        if(elemento.tipo == "Convocatoria" || elemento.tipo == "Convocatorias")
                        {
                            temp[0] +=
                        "<div class='col-sm-9'>" +
                         "<p>" + CodificarHtml(elemento.descripcion) + "</p><br>" +
                    "<p class='texto-mas'>" +
                    "<a href='convocatorias/detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                    "<span style= 'float: right' >";
                        }
                        else
                        {
                            temp[0] +=
                        "<div class='col-sm-9'>" +
                         "<p>" + CodificarHtml(elemento.descripcion) + "</p><br>" +
                    "<p class='texto-mas'>" +
                    "<a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                    "<span style= 'float: right' >";
                        }
                        
                    }
                }
                // Closes the paragraph and the row; every Spanish branch ends with this.
                temp[0] +=
                "</p></div></div>";

                #endregion

                    }
                    else
                    {

                #region Comparte Inglés

                // The English layout always shows date, time, place and the calendar button,
                // whatever the tipo. It uses titulo_ingles for the heading and links to
                // detalle.html with MORE INFORMATION.
                temp[0] += "<div class='col-sm-9'>" +
                         "<p class='texto_titulo'>" + CodificarHtml(elemento.titulo_ingles) + "</p>";
                if (elemento.fecha_inicio == elemento.fecha_fin)//si la fecha de inicio y de fin del evento es la misma el mes y dia se pondra en ese formato
                {
                    // Month names come from en-US, while the range connector stays al.
                    temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureINT) + "<br>";
                }
                else// si no el mes y dia se pondra en este formato
                {
                    temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureINT) + "  al " +
                    elemento.fecha_fin.ToString("dd MMMM yyyy", cultureINT) + "</span><br>";
                }
                // The embedded \r\n and runs of spaces only shape the generated source; browsers
                // collapse them as whitespace.
                temp[0] +=
                        CodificarHtml(elemento.hora_completa) + "<br>\r\n" +
                        "                            " + CodificarHtml(elemento.lugar) + "</p>\r\n" +
                        "                            <p class='texto-mas'><a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MORE INFORMATION</a>" +
                        "<span style= 'float: right' >";
                //Validador de si el evento dura todo el día o no
                if (elemento.hora_fin == "")
                {
                    // Same calendar call as in the Spanish branch; its title argument comes from
                    // titulo, not titulo_ingles.
                    temp[0] +=
                    "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                    "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", " +
                    "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                    "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                }
                else
                {
                    temp[0] +=
                    "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                    "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_fin.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_fin) + ":" + CodificarJs(elemento.minuto_fin ?? "00") + "-07:00\", " +
                    "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                    "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                }
                temp[0] +=
                "</p></div></div>";

                #endregion
                    }
                    // Every doc that was parsed adds exactly one entry, whichever branch rendered
                    // it.
                    lista_array.Add(temp);
            }            
            return lista_array;
        }

        /// <summary>
        /// Same pipeline as Comparte, but the publication-end filter is [Fecha_Anterior,
        /// Fecha_Actual] instead of [Fecha_Actual, Fecha_Despues]. Rendering differs in three ways:
        /// the stored end text goes to fecha_publicacion_fin, the Spanish title has no inline
        /// colour, and there is no Investigación closing-date branch.
        /// </summary>
        public List<string[]> Comparte_vencidas(string tipo, string subtipo, string idioma)
        {            
            List<string[]> lista_array = new List<string[]>();
            List<Evento> lista_eventos_temp = new List<Evento>();
            string img = "https://repositorio.portal.example/bitstream/handle/";
            string id_temp = "";
            string nombre_imagen = "";


            XmlDocument rss = new XmlDocument();
            if (subtipo.ToUpper() == "TODOS")
            {
                // Only the last range differs from Comparte: the publication end must lie between
                // Fecha_Anterior and Fecha_Actual.
                rss.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorioPortal"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&wt=xml&indent=true&rows=1000");


            }
            else
            {
                rss.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorioPortal"] + "/solr/search/select?q=*%3A*&sort=handle+desc&fq=dc.type%3A%22" + EscaparSolr(tipo) + "%22&fq=dc.subtipo%3A%22" + EscaparSolr(subtipo) + "%22&fq=dc.fechapublicacion.inicio%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&fq=dc.fechapublicacion.fin%3A%5B" + Fecha_Anterior + "+TO+" + Fecha_Actual + "%5D&wt=xml&indent=true&rows=1000");


            }
            // Same traversal as Comparte: result, then doc, then one field element per name
            // attribute.
            XmlElement root = rss.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "result")
                {


                    foreach (XmlNode child in node.ChildNodes)
                    {

                        if (child.Name == "doc")
                        {
                            Evento evento_temporal = new Evento();
                            // Reset for every doc for the same reason as in Comparte.
                            id_temp = ""; nombre_imagen = "";
                            foreach (XmlNode subchild in child.ChildNodes)
                            {
                                switch (subchild.Attributes[0].Value)
                                {
                                    case "dc.title":
                                        evento_temporal.titulo = subchild.InnerText;
                                        break;
                                    case "dc.titulo.ingles":
                                        evento_temporal.titulo_ingles = subchild.InnerText;
                                        break;
                                    case "dc.description.abstract":
                                        evento_temporal.descripcion = subchild.InnerText;
                                        break;
                                    case "dc.descripcioncorta.ingles":
                                        evento_temporal.descripcion_ingles = subchild.InnerText;
                                        break;
                                    case "dc.fechaevento.inicio":
                                        // Unparseable date text throws here too, and no rows are
                                        // returned for the call.
                                        evento_temporal.fecha_inicio = Convert.ToDateTime(subchild.InnerText);
                                        break;
                                    case "dc.fechaevento.fin":
                                        evento_temporal.fecha_fin = Convert.ToDateTime(subchild.InnerText);
                                        break;
                                    case "dc.lugar":
                                        evento_temporal.lugar = subchild.InnerText;
                                        break;
                                    case "dc.horainicio":
                                        evento_temporal.hora_inicio = subchild.InnerText;
                                        break;
                                    case "dc.horafin":
                                        evento_temporal.hora_fin = subchild.InnerText;
                                        break;
                                    case "dc.minutoinicio":
                                        evento_temporal.minuto_inicio = subchild.InnerText;
                                        break;
                                    case "dc.minutofin":
                                        evento_temporal.minuto_fin = subchild.InnerText;
                                        break;
                                    case "dc.type":
                                        evento_temporal.tipo = subchild.InnerText;
                                        break;
                                    case "dc.fechapublicacion.fin":
                                        // Stored in fecha_publicacion_fin, not in the _d field
                                        // that Comparte fills.
                                        evento_temporal.fecha_publicacion_fin = subchild.InnerText;
                                        break;
                                    case "dc.identifier.uri":
                                        // Same handle stripping as Comparte: the id drops the
                                        // 123456789/ part, and id_temp keeps it for the image
                                        // path.
                                        id_temp = subchild.InnerText;
                                        id_temp = id_temp.Replace("http://repositorio.portal.example/handle/", "");
                                        id_temp = id_temp.Replace("https://repositorio.portal.example/handle/", "");
                                        evento_temporal.id = id_temp.Replace("123456789/", "");
                                        break;
                                    case "original_bundle_filenames":
                                        foreach (XmlNode grandchild in subchild.ChildNodes)
                                        {
                                            nombre_imagen = grandchild.InnerText;
                                            break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Same hour handling as Comparte: a numeric start hour gives H:M or
                            // H:M - H:M, and anything else gives Horario: plus the raw text.
                            if (evento_temporal.hora_inicio != "")
                            {
                                try
                                {
                                    Convert.ToInt32(evento_temporal.hora_inicio);
                                    evento_temporal.hora_completa = evento_temporal.hora_inicio + ":" + evento_temporal.minuto_inicio;
                                    evento_temporal.hora_completa += evento_temporal.hora_fin == "" ? "" : " - " + evento_temporal.hora_fin + ":" + evento_temporal.minuto_fin;
                                }
                                catch
                                {
                                    evento_temporal.hora_completa = "Horario: " + evento_temporal.hora_inicio;
                                }
                            }
                            evento_temporal.imagen = img + id_temp + "/" + nombre_imagen;
                            lista_eventos_temp.Add(evento_temporal);
                        }
                    }
                }

            }
            // Ascending by event start, ties kept in Solr order.
            List<Evento> lista_eventos = lista_eventos_temp.OrderBy(o => o.fecha_inicio).ToList();


            var cultureRFC = new System.Globalization.CultureInfo("es-MX");
            var cultureINT = new System.Globalization.CultureInfo("en-US");
            foreach (var elemento in lista_eventos)
            {
                string[] temp = new string[1];
                // temp[0] starts as null; C# string concatenation treats null as empty, so +=
                // yields the same image column as in Comparte.
                temp[0] += "<div class='row'>" +
                    "<div class='col-sm-3' align='center'>" +
                    "<img src='" + CodificarHtml(elemento.imagen) + "'" +
                    "  alt='' class='img-fluid logo_tec'></div>";

                // Same language test as Comparte: only ESPAÑOL after ToUpper selects Spanish.
                if (idioma.ToUpper() == "ESPAÑOL")
                {

                    #region Comparte Español

                    temp[0] += "<div class='col-sm-9'>" +
                             "<p class='texto_titulo'>" + CodificarHtml(elemento.titulo) + "</p>";

                    // Only a requested tipo of Eventos shows dates and the calendar button; other
                    // requests fall to the dc.type link choice below.
                    if (tipo == "Eventos")
                    {
                        if (elemento.fecha_inicio == elemento.fecha_fin)//si la fecha de inicio y de fin del evento es la misma el mes y dia se pondra en ese formato
                        {
                            temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureRFC) + "<br>";
                        }
                        else// si no el mes y dia se pondra en este formato
                        {
                            temp[0] += " <p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureRFC) + "  al " +
                            elemento.fecha_fin.ToString("dd MMMM yyyy", cultureRFC) + "</span><br>";
                        }
                        temp[0] +=
                                CodificarHtml(elemento.hora_completa) + "<br>" +
                                CodificarHtml(elemento.lugar) + "</p>" +
                            "<p class='texto-mas'>" +
                            "<a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                            "<span style= 'float: right' >";

                        //Validador de si el evento dura todo el día o no
                        if (elemento.hora_fin == "")
                        {
                            // Same-timestamp start and end when there is no end hour, with the
                            // fixed -07:00 offset.
                            temp[0] +=
                                "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", " +
                                "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                                "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                        }
                        else
                        {
                            temp[0] +=
                                "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                                "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_fin.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_fin) + ":" + CodificarJs(elemento.minuto_fin ?? "00") + "-07:00\", " +
                                "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                                "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                        }
                    }
                    else
                    {
                        // With no Investigación case, calls show only the description and link,
                        // without a closing date.
                        if (elemento.tipo == "Convocatoria" || elemento.tipo == "Convocatorias")
                        {
                            temp[0] +=
                        "<div class='col-sm-9'>" +
                         "<p>" + CodificarHtml(elemento.descripcion) + "</p><br>" +
                    "<p class='texto-mas'>" +
                    "<a href='convocatorias/detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                    "<span style= 'float: right' >";
                        }
                        else
                        {
                            temp[0] +=
                        "<div class='col-sm-9'>" +
                         "<p>" + CodificarHtml(elemento.descripcion) + "</p><br>" +
                    "<p class='texto-mas'>" +
                    "<a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MAS INFORMACIÓN</a>" +
                    "<span style= 'float: right' >";
                        }

                    }
                    // Closes the paragraph and row for every Spanish branch.
                    temp[0] +=
                    "</p></div></div>";

                    #endregion
                }
                else
                {

                    #region Comparte Inglés

                    // The English layout matches Comparte: always dated with the calendar button,
                    // heading from titulo_ingles, link to detalle.html.
                    temp[0] += "<div class='col-sm-9'>" +
                             "<p class='texto_titulo'>" + CodificarHtml(elemento.titulo_ingles) + "</p>";
                    if (elemento.fecha_inicio == elemento.fecha_fin)//si la fecha de inicio y de fin del evento es la misma el mes y dia se pondra en ese formato
                    {
                        temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureINT) + "<br>";
                    }
                    else// si no el mes y dia se pondra en este formato
                    {
                        temp[0] += "<p><span class='texto_fecha'>" + elemento.fecha_inicio.ToString("dd MMMM yyyy", cultureINT) + "  al " +
                        elemento.fecha_fin.ToString("dd MMMM yyyy", cultureINT) + "</span><br>";
                    }
                    temp[0] +=
                            CodificarHtml(elemento.hora_completa) + "<br>\r\n" +
                            "                            " + CodificarHtml(elemento.lugar) + "</p>\r\n" +
                            "                            <p class='texto-mas'><a href='detalle.html?id=" + CodificarHtml(elemento.id) + "'>MORE INFORMATION</a>" +
                            "<span style= 'float: right' >";
                    //Validador de si el evento dura todo el día o no
                    if (elemento.hora_fin == "")
                    {
                        // The title argument again comes from titulo, with curly quotes and colons
                        // turned into spaces before JS encoding.
                        temp[0] +=
                        "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                        "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", " +
                        "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                        "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                    else
                    {
                        temp[0] +=
                        "<i class='fa fa-calendar fa-lg' aria-hidden='true'" +
                        "onclick='buildICSEntry(\"" + elemento.fecha_inicio.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_inicio) + ":" + CodificarJs(elemento.minuto_inicio ?? "00") + "-07:00\", \"" + elemento.fecha_fin.ToString("yyyy-MM-dd") + "T" + CodificarJs(elemento.hora_fin) + ":" + CodificarJs(elemento.minuto_fin ?? "00") + "-07:00\", " +
                        "\"" + CodificarJs(elemento.titulo.Replace('“', ' ').Replace('”', ' ').Replace(':', ' ')) + "\", " +
                        "\"\", \"\")'>&nbsp;Agrega a tu calendario</i></span>";
                    }
                    temp[0] +=
                    "</p></div></div>";

                    #endregion
                }
                // One entry per parsed doc, as in Comparte.
                lista_array.Add(temp);
            }            
            return lista_array;
        }

        /// <summary>
        /// Prepares a value for a Solr quoted phrase inside a URL. Backslashes are doubled before
        /// quotes are escaped; in the other order, the backslash added before a quote would itself
        /// be doubled and the quote would end the phrase. The result is then percent-encoded, so
        /// a"b becomes a\"b and then a%5C%22b. A null gives an empty string, which makes the filter
        /// an empty phrase.
        /// </summary>
        private static string EscaparSolr(string valor)
        {
            if (valor == null)
            {
                return "";
            }
            return Uri.EscapeDataString(valor.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }

        /// <summary>
        /// HTML-encodes text for element content or single-quoted attributes; WebUtility.HtmlEncode
        /// also encodes the apostrophe, which the single-quoted src and href values depend on. A
        /// null becomes empty text.
        /// </summary>
        private static string CodificarHtml(string valor)
        {
            return System.Net.WebUtility.HtmlEncode(valor ?? "");
        }

        private static string CodificarJs(string valor)
        {
            if (valor == null)
            {
                return "";
            }
            var sb = new System.Text.StringBuilder(valor.Length);
            foreach (char c in valor)
            {
                if (char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '.' || c == ',')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                }
            }
            return System.Net.WebUtility.HtmlEncode(sb.ToString());
        }

        #endregion

    }
}
