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

            string[] registros = new string[1];
            var date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var datenow = DateTime.Now;
            var subt = "";

            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = context2.Web.Lists.GetByTitle("AgendaPRIVORIX");
            var camlQuery2 = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery2);
            context2.Load(elementos);
            context2.ExecuteQuery();

            foreach (var item in elementos)
            {
                var start_date = Convert.ToDateTime(item["Fechadeinicio"]);
                var start_date_local = start_date.ToLocalTime();


                var end_date = Convert.ToDateTime(item["Fechadefin"]);
                var end_date_local = end_date.ToLocalTime();

                var initpub_date = Convert.ToDateTime(item["fechainiciodepublicacion"]);
                var initpub_date_local = initpub_date.ToLocalTime();

                var finpub_date = Convert.ToDateTime(item["fechafindepublicacion"]);
                var finpub_date_local = finpub_date.ToLocalTime();


                var img = "";

                if ((initpub_date.ToLocalTime() < datenow) && (finpub_date.ToLocalTime() > datenow))
                {
                    if (tipos == "todos")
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
                    }
                    else
                    {
                        var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeevento"];

                        subt = "";
                        foreach (var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                        {
                            subt += lv.LookupValue;
                            subt += ",";
                        }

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
            result.Add(registros);

            return result;
        }

        public string AdjuntosAgendaPRIVORIX(string id, string nombre)
        {
            

            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;


            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);

            var lista = context2.Web.Lists.GetByTitle("AgendaPRIVORIX");

            var targetItem = lista.GetItemById(id);

            context2.Load(targetItem, i => i.AttachmentFiles);

            Microsoft.SharePoint.Client.AttachmentCollection attachments = targetItem.AttachmentFiles;

            context2.Load(attachments);
            context2.ExecuteQuery();

            var imagenes = "";

            foreach (Microsoft.SharePoint.Client.Attachment c in attachments)
            {
                if (c.FileName.Contains("Reserved"))
                {

                }
                else
                {
                    string nom = c.FileName;
                    var imgurl = c.ServerRelativeUrl;

                    Microsoft.SharePoint.Client.FileInformation attas = Microsoft.SharePoint.Client.File.OpenBinaryDirect(context2, imgurl);
                    byte[] imagen;
                    using (System.IO.MemoryStream imgm = new System.IO.MemoryStream())
                    {
                        attas.Stream.CopyTo(imgm);
                        imagen = imgm.ToArray();
                    }
                    var imagenbase64 = Convert.ToBase64String(imagen);

                    if (c.FileName == nombre)
                    {
                        if (c.FileName.Contains(".pdf"))
                        {
                            imagenes += imagenbase64;
                        }
                        else if (c.FileName.Contains(".png"))
                        {
                            imagenes += "<embed src='data:image/png;base64,"+imagenbase64+"' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }
                        else if (c.FileName.Contains(".jpeg"))
                        {
                            imagenes += "<embed src='data:image/jpeg;base64," + imagenbase64 + "' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }
                        else if (c.FileName.Contains(".jpg"))
                        {
                            imagenes += "<embed src='data:image/jpg;base64," + imagenbase64 + "' style='width: 700px;eight: 700px;display: block;margin: 0 auto;'/>";
                        }

                        
                    }
                }
            }
            if ( imagenes == "")
            {
                imagenes = "no tengo";
            }

            return imagenes;
        }

        public string GetAdjuntosAgendaPRIVORIX(string id)
        {
            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;


            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);

            var lista = context2.Web.Lists.GetByTitle("AgendaPRIVORIX");

            var targetItem = lista.GetItemById(id);

            context2.Load(targetItem, i => i.AttachmentFiles);

            Microsoft.SharePoint.Client.AttachmentCollection attachments = targetItem.AttachmentFiles;

            context2.Load(attachments);
            context2.ExecuteQuery();

            var ligas = "";

            foreach (Microsoft.SharePoint.Client.Attachment c in attachments)
            {
                if (c.FileName.Contains("Reserved"))
                {

                }
                else
                {
                    string nom = c.FileName;
                    ligas += "<a href='AgendaAdjuntos.html?"+WebUtility.HtmlEncode(id)+"?"+WebUtility.HtmlEncode(nom)+"' target='_blank'>" + WebUtility.HtmlEncode(nom) + "</a>";
                    ligas += "<br>";
                }
            }

            return ligas;
        }

        public string ConvocatoriasPRIVORIX(string tipos)
        {
            string[] registros = new string[1];
            var date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var datenow = DateTime.Now;
            var subt = "";

            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = context2.Web.Lists.GetByTitle("ConvocatoriasPRIVORIX");
            var camlQuery2 = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery2);
            context2.Load(elementos);
            context2.ExecuteQuery();

            foreach (var item in elementos)
            {
                var start_date = Convert.ToDateTime(item["Fechadeinicio"]);
                var start_date_local = start_date.ToLocalTime();

                var initpub_date = Convert.ToDateTime(item["Fechadeiniciodepublicacion"]);
                var initpub_date_local = initpub_date.ToLocalTime();

                var finpub_date = Convert.ToDateTime(item["Fechadefindepublicacion"]);
                var finpub_date_local = finpub_date.ToLocalTime();


                
                if ((initpub_date.ToLocalTime() < datenow) && (finpub_date.ToLocalTime() > datenow))
                {
                    if (tipos == "todos")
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

            return registros[0] ?? "";
        }

        public string AgendaPRIVORIXConecta(string tipos)
        {


            var datenow = DateTime.Now;

            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = context2.Web.Lists.GetByTitle("AgendaPRIVORIX");
            var camlQuery2 = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery2);
            context2.Load(elementos);
            context2.ExecuteQuery();

            var datos_convocatorias = "";
            int contadcarrusel, a = 0;
            contadcarrusel = 1;

            foreach (var item in elementos)
            {




                var finpub_date = Convert.ToDateTime(item["fechafindepublicacion"]);


                if (finpub_date.ToLocalTime() > datenow )
                {
                    
                    var subt = "";
                    var subtipos = (Microsoft.SharePoint.Client.FieldLookupValue[])item["Subtipodeevento"];

                    foreach (var lv in subtipos ?? new Microsoft.SharePoint.Client.FieldLookupValue[0])
                    {
                        subt += lv.LookupValue;
                        subt += ",";
                    }

                    var titulo = WebUtility.HtmlEncode(Convert.ToString(item["Title"]));
                    var imagen = WebUtility.HtmlEncode(Convert.ToString(item["imagen"]));

                    if (a == 0)
                    {
                        if (tipos == "todos")
                        {
                            datos_convocatorias += "<div id='aa";
                            datos_convocatorias += contadcarrusel;
                            datos_convocatorias += "' class='ver' style='width: 100%;'>";

                            datos_convocatorias += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                            datos_convocatorias += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                            datos_convocatorias += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                            datos_convocatorias += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                            datos_convocatorias += "</a>";

                            datos_convocatorias += "</label>";
                            datos_convocatorias += "</div>";

                            datos_convocatorias += "<div style='width: 100%;'>";
                            datos_convocatorias += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                            datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                            datos_convocatorias += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                            datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                            datos_convocatorias += "</div>";
                            datos_convocatorias += "</div>";
                            datos_convocatorias += "</div>";
                        }
                        else
                        {

                            if (subt.Contains(tipos))
                            {
                                datos_convocatorias += "<div id='aa";
                                datos_convocatorias += contadcarrusel;
                                datos_convocatorias += "' class='ocultar' style='width: 100%;'>";

                                datos_convocatorias += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                                datos_convocatorias += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                                datos_convocatorias += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                                datos_convocatorias += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                                datos_convocatorias += "</a>";

                                datos_convocatorias += "</label>";
                                datos_convocatorias += "</div>";

                                datos_convocatorias += "<div style='width: 100%;'>";
                                datos_convocatorias += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                                datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                                datos_convocatorias += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                                datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                                datos_convocatorias += "</div>";
                                datos_convocatorias += "</div>";
                                datos_convocatorias += "</div>";
                            }
                        }
                    }
                    else
                    {
                        if (tipos == "todos")
                        {
                            datos_convocatorias += "<div id='aa";
                            datos_convocatorias += contadcarrusel;
                            datos_convocatorias += "' class='ver' style='width: 100%;'>";

                            datos_convocatorias += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                            datos_convocatorias += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                            datos_convocatorias += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                            datos_convocatorias += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                            datos_convocatorias += "</a>";

                            datos_convocatorias += "</label>";
                            datos_convocatorias += "</div>";

                            datos_convocatorias += "<div style='width: 100%;'>";
                            datos_convocatorias += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                            datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                            datos_convocatorias += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                            datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                            datos_convocatorias += "</div>";
                            datos_convocatorias += "</div>";
                            datos_convocatorias += "</div>";
                        }
                        else
                        {

                            if (subt.Contains(tipos))
                            {
                                datos_convocatorias += "<div id='aa";
                                datos_convocatorias += contadcarrusel;
                                datos_convocatorias += "' class='ocultar' style='width: 100%;'>";

                                datos_convocatorias += "<div id='popagendadiv' style='overflow: hidden; height: 210px;'>";
                                datos_convocatorias += "<label id='popagendalabel' style='cursor: pointer;height: 210px; width: 100%;'>";

                                datos_convocatorias += "<a href='https://www.campus.example/agenda/detalle.html?id=" + item.Id + "' target='_blank' data-interception='off'>";
                                datos_convocatorias += "<img src='" + imagen + "' width='100%' style='height: 150%;'>";
                                datos_convocatorias += "</a>";

                                datos_convocatorias += "</label>";
                                datos_convocatorias += "</div>";

                                datos_convocatorias += "<div style='width: 100%;'>";
                                datos_convocatorias += "<div class='row row_de_la_agenda' style='width: 100%;margin: 0;'>";


                                datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-left' style='font-size:40px; color: #c6c6c6; cursor: pointer;margin-left: 15%;margin-top: 8%;' onclick='cambiareversa2_agenda()'></i></div>";
                                datos_convocatorias += "<div class='col-md-10 col-sm-10 col-10' style='padding:0%;'><label class='texto_carrusel truncated' style='margin:0 !important;margin-top:1% !important;'>" + titulo + "</label></div>";
                                datos_convocatorias += "<div class='col-md-1 col-sm-1 col-1' style='padding:0%;'><i class='fa fa-angle-right' style='font-size:40px; cursor: pointer; color: #c6c6c6;float: right;margin-top: 8%;margin-right: 15%;'onclick='cambia2_agenda()'></i></div>";
                                datos_convocatorias += "</div>";
                                datos_convocatorias += "</div>";
                                datos_convocatorias += "</div>";
                            }
                        }
                    }



                    contadcarrusel = contadcarrusel + 1;

                    a = a + 1;
                }

            }

            return datos_convocatorias;
        }

        public string AgendaPRIVORIXConectaTitulos()
        {


            var datenow = DateTime.Now;

            var context2 = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/Conecta/");
            context2.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            var secureString = new SecureString();
            foreach (var ch in "<password>")
            {
                secureString.AppendChar(ch);
            }
            context2.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", secureString);


            var lista = context2.Web.Lists.GetByTitle("AgendaPRIVORIX");
            var camlQuery2 = new Microsoft.SharePoint.Client.CamlQuery();
            var elementos = lista.GetItems(camlQuery2);
            context2.Load(elementos);
            context2.ExecuteQuery();

            var datos_convocatorias = "";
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
                    

                        datos_convocatorias += "<a href='#titulo_encabezado_agenda' id='agenda_responsive_";
                        datos_convocatorias += contadrespo2;
                        datos_convocatorias += "' class='color_liga' style='cursor: pointer;text-decoration: none;' onclick='setdatosagenda(";
                        datos_convocatorias += item.Id;
                        datos_convocatorias += ", ";
                        datos_convocatorias += contadrespo2;
                        datos_convocatorias += ")'>";
                        datos_convocatorias += WebUtility.HtmlEncode(Convert.ToString(item["Title"]));
                        datos_convocatorias += "</a><a href='#titulo_encabezado_agenda' id='cerrar_agenda_";
                        datos_convocatorias += contadrespo2;
                        datos_convocatorias += "' style='color: red;float: right;margin-top: -2%;cursor: pointer;display: none;border: solid #d9d9d9 1px;padding: 1%;border-radius: .25rem;' onclick='cerraragenda(";
                        datos_convocatorias += contadrespo2;
                        datos_convocatorias += ")'>Cerrar</a>";
                        datos_convocatorias += "<br>";
 
                        datos_convocatorias += "<hr class='espacio_linea'>";
                    


                    contadrespo2 = contadrespo2 + 1;
                }

            }

            return datos_convocatorias;
        }

        // '?' separa los campos y '#' los registros de la agenda y las convocatorias: en un texto van como referencias HTML.
        private static string SinSeparadores(object valor)
        {
            return Convert.ToString(valor).Replace("?", "&quest;").Replace("#", "&num;");
        }
    }
}
