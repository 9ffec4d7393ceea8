/*
 * Reads the AgendaPRIVORIX and ConvocatoriasPRIVORIX lists of a SharePoint site through the client
 * object model and turns their items into strings for the web front end. Each public method opens
 * its own ClientContext with the same site and service credentials, queues what it needs, and runs
 * ExecuteQuery before walking the results in memory. AgendaPRIVORIX and ConvocatoriasPRIVORIX pack
 * items into one text in which '?' separates fields and '#' ends each record, and SinSeparadores
 * escapes those two characters inside free-text fields. The other methods build HTML fragments:
 * carousel slides, title links, attachment links, and one attachment as base64 or an embed tag.
 * These methods keep no state between calls.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq.Expressions;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;



namespace Portal_Institucional
{
    public partial class Service : IService
    {
        public List<string[]> AgendaPRIVORIX(string tipos)
        {
            List<string[]> result = new List<string[]>();

            // One slot is used as a growing string. It starts as null and stays null if no item
            // qualifies, so the caller can receive a one-element array whose element is null.
            string[] registros = new string[1];
            // This timestamp is taken once per call and written into every record, so all records
            // of one response share it.
            var date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var datenow = DateTime.Now;
            var subt = "";

            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            // SharePointOnlineCredentials takes a SecureString, so the literal is copied into one
            // a character at a time before the credentials are built.
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = contexto.Web.Lists.GetByTitle("AgendaPRIVORIX");
            // The query has no conditions. All date and subtype filtering happens in the loop
            // below.
            var camlQuery = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery);
            contexto.Load(elementos);
            // Nothing in elementos can be read before this round trip. A wrong list title or a
            // failed login surfaces here as an exception.
            contexto.ExecuteQuery();

            foreach (var item in elementos)
            {
                // Convert.ToDateTime turns a null field into DateTime.MinValue. A missing date
                // therefore does not throw, but it does take part in the comparisons below as a
                // very early date.
                var start_date = Convert.ToDateTime(item["Fechadeinicio"]);
                var start_date_local = start_date.ToLocalTime();


                var end_date = Convert.ToDateTime(item["Fechadefin"]);
                var end_date_local = end_date.ToLocalTime();

                var initpub_date = Convert.ToDateTime(item["fechainiciodepublicacion"]);
                var initpub_date_local = initpub_date.ToLocalTime();

                var finpub_date = Convert.ToDateTime(item["fechafindepublicacion"]);
                var finpub_date_local = finpub_date.ToLocalTime();


                var img = "";

                // Both bounds are strict and compared in server local time. Example: with a start
                // of 09:00 and an end of 18:00 today, the item is shown at 12:00 but not at
                // exactly 09:00 or 18:00. A missing end date (MinValue) always excludes the item.
                if ((initpub_date.ToLocalTime() < datenow) && (finpub_date.ToLocalTime() > datenow))
                {
                    if (tipos == "todos")
                    {
                        // Field order is start, end, publication start, publication end, stamp,
                        // title, description, place, id, image, url: eleven fields and ten '?'.
                        // The four DateTime values are formatted with the server's current
                        // culture, unlike the fixed-format stamp.
                        registros[0] += start_date_local;
                        registros[0] += "?";
                        registros[0] += end_date_local;
                        registros[0] += "?";
                        registros[0] += initpub_date_local;
                        registros[0] += "?";
                        registros[0] += finpub_date_local;
                        registros[0] += "?";

                        registros[0] += date;
                        registros[0] += "?";

                        // Title, description and place are free text, so any '?' or '#' in them is
                        // escaped to keep the record layout intact.
                        registros[0] += SinSeparadores(item["Title"]);
                        registros[0] += "?";

                        registros[0] += SinSeparadores(item["Descripcion"]);
                        registros[0] += "?";

                        registros[0] += SinSeparadores(item["Lugar"]);
                        registros[0] += "?";

                        registros[0] += item.Id;
                        registros[0] += "?";

                        img = Convert.ToString(item["imagen"]);
                        // The first and last characters are dropped. Example: "xabcx" becomes
                        // "abc". A value shorter than two characters, including a null field
                        // (which Convert.ToString makes ""), becomes "".
                        img = img.Length < 2 ? "" : img.Substring(1, img.Length - 2);
                        registros[0] += img;
                        registros[0] += "?";
                        // Url is the last field and is appended as stored, followed by the record
                        // terminator.
                        registros[0] += item["Url"];

                        registros[0] += "#";
                    }
                    else
                    {
                        // The field is expected to hold a lookup array. A null value is replaced
                        // by an empty array below, but a value of any other type makes this cast
                        // throw.
                        var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeevento"];

                        subt = "";
                        // The lookup values are joined with a trailing comma. Example: subtypes
                        // Taller and Curso give "Taller,Curso,".
                        foreach (var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                        {
                            subt += lv.LookupValue;
                            subt += ",";
                        }

                        // This is a case-sensitive substring test, not a match on whole values.
                        // With "Taller,Curso,", the tipos "Curso" and "urso" both match, while
                        // "curso" does not. An empty tipos matches every item, and a null tipos
                        // makes Contains throw.
                        if (subt.Contains(tipos))
                        {
                            registros[0] += start_date_local;
                            registros[0] += "?";
                            registros[0] += end_date_local;
                            registros[0] += "?";
                            registros[0] += initpub_date_local;
                            registros[0] += "?";
                            registros[0] += finpub_date_local;
                            registros[0] += "?";

                            registros[0] += date;
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Title"]);
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Descripcion"]);
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Lugar"]);
                            registros[0] += "?";

                            registros[0] += item.Id;
                            registros[0] += "?";

                            img = Convert.ToString(item["imagen"]);
                            img = img.Length < 2 ? "" : img.Substring(1, img.Length - 2);
                            registros[0] += img;
                            registros[0] += "?";
                            registros[0] += item["Url"];

                            registros[0] += "#";
                            subt = "";
                        }
                    }
                }
            }
            // The array is added only after the loop, so the list never has more than one entry.
            result.Add(registros);

            return result;
        }

        /// <summary>
        /// Returns a single attachment of agenda item id chosen by its exact file name. A PDF comes
        /// back as raw base64 and a PNG or JPEG as an HTML embed tag. When nothing matches, the
        /// text "no tengo" is returned.
        /// </summary>
        public string AdjuntosAgendaPRIVORIX(string id, string nombre)
        {
            

            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;


            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);

            var lista = contexto.Web.Lists.GetByTitle("AgendaPRIVORIX");

            // The item lookup only runs at ExecuteQuery, so an id that does not exist fails there
            // rather than here.
            var targetItem = lista.GetItemById(id);

            contexto.Load(targetItem, i => i.AttachmentFiles);

            Microsoft.SharePoint.Client.AttachmentCollection attachments = targetItem.AttachmentFiles;

            // Both loads are queued on the same context and answered by the single ExecuteQuery
            // that follows.
            contexto.Load(attachments);
            contexto.ExecuteQuery();

            var imagenes = "";

            foreach (Microsoft.SharePoint.Client.Attachment c in attachments)
            {
                // Attachments whose name contains "Reserved" (case-sensitive) are skipped. They
                // are neither downloaded nor returned.
                if (c.FileName.Contains("Reserved"))
                {

                }
                else
                {
                    string nom = c.FileName;
                    var imgurl = c.ServerRelativeUrl;

                    // Each remaining attachment is downloaded in full and converted to base64
                    // before its name is compared with nombre, so every non-skipped attachment
                    // costs one download.
                    Microsoft.SharePoint.Client.FileInformation attas = Microsoft.SharePoint.Client.File.OpenBinaryDirect(contexto, imgurl);
                    byte[] imagen;
                    using (System.IO.MemoryStream imgm = new System.IO.MemoryStream())
                    {
                        attas.Stream.CopyTo(imgm);
                        imagen = imgm.ToArray();
                    }
                    var imagenbase64 = Convert.ToBase64String(imagen);

                    // The comparison is exact and case-sensitive. When names repeat, each match is
                    // appended to imagenes.
                    if (c.FileName == nombre)
                    {
                        // The extension tests are substring checks, tried in this order. A name
                        // such as "a.pdf.png" takes the PDF branch, and names with other
                        // extensions or upper-case ones like ".PNG" add nothing.
                        if (c.FileName.Contains(".pdf"))
                        {
                            // A PDF is returned as bare base64 with no wrapper, so the caller has
                            // to tell it apart from the HTML returned for images.
                            imagenes += imagenbase64;
                        }
                        else if (c.FileName.Contains(".png"))
                        {
                            imagenes += "<embed src='data:image/png;base64,"+imagenbase64+"' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }
                        else if (c.FileName.Contains(".jpeg"))
                        {
                            // ".jpeg" is tested before ".jpg", and "foto.jpeg" does not contain
                            // ".jpg", so each JPEG spelling gets its own MIME type.
                            imagenes += "<embed src='data:image/jpeg;base64," + imagenbase64 + "' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }
                        else if (c.FileName.Contains(".jpg"))
                        {
                            imagenes += "<embed src='data:image/jpg;base64," + imagenbase64 + "' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }

                        
                    }
                }
            }
            // "no tengo" is the sentinel for no name match, skipped-only attachments, or an
            // unsupported extension.
            if ( imagenes == "")
            {
                imagenes = "no tengo";
            }

            return imagenes;
        }

        /// <summary>
        /// Lists the attachments of agenda item id as HTML links separated by &lt;br&gt;. Names
        /// containing "Reserved" are left out, and an item with no other attachments yields "".
        /// </summary>
        public string GetAdjuntosAgendaPRIVORIX(string id)
        {
            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;


            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);

            var lista = contexto.Web.Lists.GetByTitle("AgendaPRIVORIX");

            var targetItem = lista.GetItemById(id);

            contexto.Load(targetItem, i => i.AttachmentFiles);

            Microsoft.SharePoint.Client.AttachmentCollection attachments = targetItem.AttachmentFiles;

            contexto.Load(attachments);
            contexto.ExecuteQuery();

            var ligas = "";

            foreach (Microsoft.SharePoint.Client.Attachment c in attachments)
            {
                if (c.FileName.Contains("Reserved"))
                {

                }
                else
                {
                    string nom = c.FileName;
                    // The query string carries the id and the file name separated by '?', the two
                    // values AdjuntosAgendaPRIVORIX takes. Example: id 7 and "Guia.pdf" give
                    // "AgendaAdjuntos.html?7?Guia.pdf". HtmlEncode also escapes apostrophes, so
                    // the single-quoted attribute cannot be closed early.
                    ligas += "<a href='AgendaAdjuntos.html?"+WebUtility.HtmlEncode(id)+"?"+WebUtility.HtmlEncode(nom)+"' target='_blank'>" + WebUtility.HtmlEncode(nom) + "</a>";
                    ligas += "<br>";
                }
            }

            return ligas;
        }

        /// <summary>
        /// Same packing as AgendaPRIVORIX but over the ConvocatoriasPRIVORIX list. Items have no
        /// end date, the subtype field differs, and the packed text is returned directly as one
        /// string.
        /// </summary>
        public string ConvocatoriasPRIVORIX(string tipos)
        {
            string[] registros = new string[1];
            var date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var datenow = DateTime.Now;
            var subt = "";

            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = contexto.Web.Lists.GetByTitle("ConvocatoriasPRIVORIX");
            var camlQuery = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery);
            contexto.Load(elementos);
            contexto.ExecuteQuery();

            foreach (var item in elementos)
            {
                var start_date = Convert.ToDateTime(item["Fechadeinicio"]);
                var start_date_local = start_date.ToLocalTime();

                // The publication-date fields in this list have capitalised names that differ from
                // the agenda list's. A misspelt name reads as null and becomes MinValue.
                var initpub_date = Convert.ToDateTime(item["Fechadeiniciodepublicacion"]);
                var initpub_date_local = initpub_date.ToLocalTime();

                var finpub_date = Convert.ToDateTime(item["Fechadefindepublicacion"]);
                var finpub_date_local = finpub_date.ToLocalTime();


                
                if ((initpub_date.ToLocalTime() < datenow) && (finpub_date.ToLocalTime() > datenow))
                {
                    if (tipos == "todos")
                    {
                        // Each record has nine fields: start, publication start, publication end,
                        // stamp, title, description, place, id, image, joined by eight '?' and
                        // ended by '#'.
                        registros[0] += start_date_local;
                        registros[0] += "?";

                        registros[0] += initpub_date_local;
                        registros[0] += "?";

                        registros[0] += finpub_date_local;
                        registros[0] += "?";

                        registros[0] += date;
                        registros[0] += "?";

                        registros[0] += SinSeparadores(item["Title"]);
                        registros[0] += "?";

                        registros[0] += SinSeparadores(item["Descripcion"]);
                        registros[0] += "?";

                        registros[0] += SinSeparadores(item["Lugar"]);
                        registros[0] += "?";

                        registros[0] += item.Id;
                        registros[0] += "?";

                        // Imagen is appended as stored, without the first-and-last-character
                        // trimming that the agenda records apply.
                        registros[0] += item["Imagen"];

                        registros[0] += "#";


                    }
                    else
                    {
                        var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeconvocatoria"];

                        subt = "";
                        foreach(var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                        {
                            subt += lv.LookupValue;
                            subt += ",";
                        }

                        if (subt.Contains(tipos))
                        {
                            registros[0] += start_date_local;
                            registros[0] += "?";

                            registros[0] += initpub_date_local;
                            registros[0] += "?";

                            registros[0] += finpub_date_local;
                            registros[0] += "?";

                            registros[0] += date;
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Title"]);
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Descripcion"]);
                            registros[0] += "?";

                            registros[0] += SinSeparadores(item["Lugar"]);
                            registros[0] += "?";

                            registros[0] += item.Id;
                            registros[0] += "?";

                            registros[0] += item["Imagen"];

                            registros[0] += "#";

                            subt = "";

                            
                        }
                        
                    }


                }





            }

            // When no item qualifies, the slot is still null, and this turns it into an empty
            // string.
            return registros[0] ?? "";
        }

        /// <summary>
        /// Builds the carousel HTML for agenda items whose publication has not ended, one slide per
        /// item that passes the type test. Publication start is not checked here, so items not yet
        /// published are included.
        /// </summary>
        public string AgendaPRIVORIXConecta(string tipos)
        {


            var datenow = DateTime.Now;

            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = contexto.Web.Lists.GetByTitle("AgendaPRIVORIX");
            var camlQuery = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery);
            contexto.Load(elementos);
            contexto.ExecuteQuery();

            var salida = "";
            // contadcarrusel numbers the slide ids from 1. a counts the items that passed the date
            // test.
            int contadcarrusel, a = 0;
            contadcarrusel = 1;

            foreach (var item in elementos)
            {




                var finpub_date = Convert.ToDateTime(item["fechafindepublicacion"]);


                // This is the only date filter: the end of publication must still be in the
                // future, in server local time.
                if (finpub_date.ToLocalTime() > datenow )
                {
                    
                    var subt = "";
                    var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeevento"];

                    foreach (var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                    {
                        subt += lv.LookupValue;
                        subt += ",";
                    }

                    // Title and image URL are HTML-encoded because they are inserted into element
                    // content and a single-quoted src attribute.
                    var titulo = WebUtility.HtmlEncode(Convert.ToString(item["Title"]));
                    var imagen = WebUtility.HtmlEncode(Convert.ToString(item["imagen"]));

                    if (a == 0)
                    {
                        if (tipos == "todos")
                        {
                            salida += "<div id='aa";
                            salida += contadcarrusel;
                            salida += "' class='ver' style='width: 100%;'>";

                            salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                            salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                            // item.Id is an integer, so it goes into the link without encoding.
                            salida += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                            salida += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                            salida += "</a>";

                            salida += "</label>";
                            salida += "</div>";

                            salida += "<div style='width: 100%;'>";
                            salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                            salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                            salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                            salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                            salida += "</div>";
                            salida += "</div>";
                            salida += "</div>";
                        }
                        else
                        {

                            // Same case-sensitive substring test on the comma-joined subtypes as
                            // in AgendaPRIVORIX.
                            if (subt.Contains(tipos))
                            {
                                salida += "<div id='aa";
                                salida += contadcarrusel;
                                salida += "' class='ocultar' style='width: 100%;'>";

                                salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                                salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                                salida += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                                salida += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                                salida += "</a>";

                                salida += "</label>";
                                salida += "</div>";

                                salida += "<div style='width: 100%;'>";
                                salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                                salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                                salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                                salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                                salida += "</div>";
                                salida += "</div>";
                                salida += "</div>";
                            }
                        }
                    }
                    else
                    {
                        if (tipos == "todos")
                        {
                            salida += "<div id='aa";
                            salida += contadcarrusel;
                            salida += "' class='ver' style='width: 100%;'>";

                            salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                            salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                            salida += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                            salida += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                            salida += "</a>";

                            salida += "</label>";
                            salida += "</div>";

                            salida += "<div style='width: 100%;'>";
                            salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                            salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                            salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                            salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                            salida += "</div>";
                            salida += "</div>";
                            salida += "</div>";
                        }
                        else
                        {

                            if (subt.Contains(tipos))
                            {
                                salida += "<div id='aa";
                                salida += contadcarrusel;
                                salida += "' class='ocultar' style='width: 100%;'>";

                                salida += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                                salida += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                                salida += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                                salida += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                                salida += "</a>";

                                salida += "</label>";
                                salida += "</div>";

                                salida += "<div style='width: 100%;'>";
                                salida += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                                salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                                salida += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                                salida += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                                salida += "</div>";
                                salida += "</div>";
                                salida += "</div>";
                            }
                        }
                    }



                    // Both counters advance for every item inside the date window, whether or not
                    // its slide was written. Slide ids can therefore skip numbers: if the second
                    // item fails the subtype test, the ids run aa1, aa3.
                    contadcarrusel = contadcarrusel + 1;

                    a = a + 1;
                }

            }

            return salida;
        }

        /// <summary>
        /// Builds a list of title links for every agenda item whose publication has not ended, with
        /// no subtype filtering. Each title is paired with a hidden "Cerrar" link.
        /// </summary>
        public string AgendaPRIVORIXConectaTitulos()
        {


            var datenow = DateTime.Now;

            var contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = contexto.Web.Lists.GetByTitle("AgendaPRIVORIX");
            var camlQuery = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery);
            contexto.Load(elementos);
            contexto.ExecuteQuery();

            var salida = "";
            int contadrespo2;
            contadrespo2 = 1;

            foreach (var item in elementos)
            {




                var finpub_date = Convert.ToDateTime(item["fechafindepublicacion"]);


                if (finpub_date.ToLocalTime() > datenow)
                {

                    var subt = "";
                    var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeevento"];

                    foreach (var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                    {
                        subt += lv.LookupValue;
                        subt += ",";
                    }
                    

                        // Both links of an entry share the number N. The ids are
                        // agenda_responsive_N and cerrar_agenda_N, setdatosagenda gets the item id
                        // and N, and cerraragenda gets N.
                        salida += "<a href='#titulo_encabezado_agenda' id='agenda_responsive_";
                        salida += contadrespo2;
                        salida += "' class='color_liga' style='cursor: pointer;text-decoration: none;' onclick='setdatosagenda(";
                        salida += item.Id;
                        salida += ", ";
                        salida += contadrespo2;
                        salida += ")'>";
                        // The title is HTML-encoded because it becomes link text.
                        salida += WebUtility.HtmlEncode(Convert.ToString(item["Title"]));
                        salida += "</a><a href='#titulo_encabezado_agenda' id='cerrar_agenda_";
                        salida += contadrespo2;
                        salida += "' style='color: red;float: right;margin-top: -2%;cursor: pointer;display: none;border: solid #d9d9d9 1px;padding: 1%;border-radius: .25rem;' onclick='cerraragenda(";
                        salida += contadrespo2;
                        salida += ")'>Cerrar</a>";
                        salida += "<br>";
 
                        salida += "<hr class='espacio_linea'>";
                    


                    // The counter advances once per listed item, so N runs 1, 2, 3 without gaps
                    // here.
                    contadrespo2 = contadrespo2 + 1;
                }

            }

            return salida;
        }

        // '?' separa los campos y '#' los registros de la agenda y las convocatorias: en un texto van como referencias HTML.
        private static string SinSeparadores(object valor)
        {
            // Convert.ToString turns a null field into "", so missing fields pack as empty.
            // Example: "Foro? #2" becomes "Foro&quest; &num;2".
            return Convert.ToString(valor).Replace("?", "&quest;").Replace("#", "&num;");
        }
    }
}
