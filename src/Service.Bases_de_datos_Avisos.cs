
/*
 * Reads SharePoint lists and turns their items into HTML fragments or delimited text for a web
 * portal. Each public method opens its own client context, authenticates, loads every item of one
 * list, and builds its output from that list alone, so no state is shared between calls. The three
 * list methods first pack each item's fields into one string, using '[' between fields and ']'
 * after each record. They then split that string back apart and wrap each record in table-row
 * markup. CodificarHtml keeps field values from adding stray delimiters, and Avisos_Portal calls
 * geturlavisosportal once for each notice it keeps.
 */
using MySql.Data.MySqlClient;

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security;


namespace Portal_Institucional
{
    public partial class Service : IService
    {

        /// <summary>
        /// Returns one single-element array per item of the list titled "Acceso libre", each
        /// holding a complete &lt;tr&gt; string. There is no filter, so every item becomes one row.
        /// </summary>
        public List<string[]> Bases_de_datos_privorix_libres()
        {
            string texto = "";
            string[] registros;
            // The client context is built fresh on every call, and nothing is cached between
            // requests.
            Microsoft.SharePoint.Client.ClientContext context = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/CSB/");
            context.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            // SharePointOnlineCredentials takes the password as a SecureString, so it is filled
            // one character at a time.
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            context.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List oList = context.Web.Lists.GetByTitle("Acceso libre");
            Microsoft.SharePoint.Client.ListItemCollection collListItem = oList.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            context.Load(collListItem);
            context.ExecuteQuery();
            List<string[]> lista = new List<string[]>();
            foreach (Microsoft.SharePoint.Client.ListItem oListItem in collListItem)
            {
                // Fields are joined with '[' and each record ends with ']'. For two items the text
                // becomes "T1[U1[D1[I1]T2[U2[D2[I2]". CodificarHtml turns a null field into "" and
                // escapes brackets, so a record always splits into exactly four parts.
                texto += CodificarHtml(oListItem["Title"]);
                texto += "[";
                texto += CodificarHtml(oListItem["URL"]);
                texto += "[";
                texto += CodificarHtml(oListItem["Descripcion"]);
                texto += "[";
                texto += CodificarHtml(oListItem["Imagen"]);
                texto += "]";
            }
            // The final ']' leaves an empty last element, for example ["T1[U1[D1[I1",
            // "T2[U2[D2[I2", ""]. This is why the loop stops at Length - 1. With an empty list,
            // Split returns [""], the loop never runs, and the result is an empty list.
            registros = texto.Split(']');
            for (int i = 0; i < registros.Length - 1; i++)
            {
                var registro = registros[i];
                // The parts come out in packing order: campos[0] Title, [1] URL, [2] Descripcion,
                // [3] Imagen. Both cell links use the URL, and the image file name is appended to
                // a fixed folder address.
                var campos = registro.Split('[');
                // The array has one element, and fila[0] starts as null. Appending to null with +=
                // in C# yields just the appended text, so the first append needs no
                // initialisation.
                var fila = new string[1];

                try
                {
                    fila[0] += "<tr>";
                    fila[0] += "<div style='width:15%;'><td><a href = '" + campos[1] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/accesolibre/" + campos[3] + "' style='width: 80%;'></a></td></div>";
                    fila[0] += "<td>";
                    fila[0] += "<div style='width:85%;'><a href= '" + campos[1] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br>";
                    fila[0] += "<span>" + campos[2] + "</span>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";
                    fila[0] += "</tr>";
                }
                catch (Exception)
                {
                    // If building the row throws, this builds the same row again with an empty
                    // image source.
                    fila[0] += "<tr>";
                    fila[0] += "<div style='width:15%;'><td><a href = '" + campos[1] + "' target='_blank'><img src=''></a></td></div>";
                    fila[0] += "<td>";
                    fila[0] += "<div style='width:85%;'><a href= '" + campos[1] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br>";
                    fila[0] += "<span>" + campos[2] + "</span>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";
                    fila[0] += "</tr>";
                }
                lista.Add(fila);
            }
            return lista;

        }

        public List<string[]> Bases_de_datos_privorix_revistas(string area)
        {
            string texto = "";
            string[] registros;
            Microsoft.SharePoint.Client.ClientContext context = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/CSB/");
            context.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            context.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List oList = context.Web.Lists.GetByTitle("ListaPublicacionesPeriodicas");
            Microsoft.SharePoint.Client.ListItemCollection collListItem = oList.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            context.Load(collListItem);
            context.ExecuteQuery();
            List<string[]> lista = new List<string[]>();
            foreach (Microsoft.SharePoint.Client.ListItem oListItem in collListItem)
            {
                if (area == "todos")
                {
                    // Only items whose field_7 text equals "Activo" exactly are kept, in both
                    // branches.
                    if (oListItem["field_7"].ToString() == "Activo")
                    {
                        texto += CodificarHtml(oListItem["Title"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_8"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_10"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_5"]);
                        texto += "]";
                    }

                }
                else
                {
                    // areas ends up holding the last lookup value of AreadeConocimiento that
                    // contains area as a substring, or "" if none does. The match is a substring
                    // test, so area "Salud" also matches a value such as "Salud Pública".
                    string areas = "";
                    Microsoft.SharePoint.Client.FieldLookupValue[] tcols = (Microsoft.SharePoint.Client.FieldLookupValue[])oListItem["AreadeConocimiento"];
                    foreach (Microsoft.SharePoint.Client.FieldLookupValue tspf in tcols)
                    {
                        if (tspf.LookupValue.Contains(area)) areas = tspf.LookupValue;
                    }
                    if (oListItem["field_7"].ToString() == "Activo" && areas.Contains(area))
                    {
                        texto += CodificarHtml(oListItem["Title"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_8"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_10"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["field_5"]);
                        texto += "]";
                    }
                }

            }
            // The packing here puts Title, field_8, field_10 and field_5 into campos[0..3]. In the
            // cells, campos[3] is the link target, campos[2] is the image file name under a fixed
            // folder, campos[0] is the link text, and campos[1] is plain text below it.
            registros = texto.Split(']');
            for (int i = 0; i < registros.Length - 1; i++)
            {
                var registro = registros[i];
                var campos = registro.Split('[');
                var fila = new string[1];

                try
                {

                    // The first cell always uses record i. The three blocks that follow move i
                    // forward to fill up to three more cells in the same <tr>.
                    fila[0] += "<tr>";
                    fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                    // i is advanced inside the loop body, and the for loop's own i++ then moves
                    // past the last record used. For 6 records, Length is 7. Row one uses i = 0 to
                    // 3, then i++ gives 4. Row two uses 4 and 5, while 6 and 7 fail the bound
                    // check. The loop then stops at i = 8, leaving two rows.
                    i = i + 1;
                    // The bound check is the same Length - 1 limit as the loop condition. When the
                    // records run out, the remaining cells are simply left out of the row.
                    if (i < registros.Length - 1)
                    {
                        // A failure in this cell only replaces this cell with a version that has
                        // an empty image source. Cells already added to fila[0] are kept.
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    i = i+1;
                    if (i < registros.Length - 1)
                    {
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    i = i+1;
                    if (i < registros.Length - 1)
                    {
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    // After the cells, a fixed closing sequence is appended and the row is
                    // finished.
                    fila[0] += "<td>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";

                    fila[0] += "</tr>";
                }
                catch (Exception)
                {
                    // This path runs when the first cell throws. It writes that cell without an
                    // image, then goes through the same three follow-on cells as the try block.
                    fila[0] += "<tr>";
                    fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";
                    i = i + 1;
                    if (i < registros.Length - 1)
                    {
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    i = i + 1;
                    if (i < registros.Length - 1)
                    {
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    i = i + 1;
                    if (i < registros.Length - 1)
                    {
                        try
                        {
                            registro = registros[i];
                            campos = registro.Split('[');
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src='https://campus-my.sharepoint.example/personal/library_admin/Documents/Bivir/periodicas/" + campos[2] + "' style='width: 60%;'></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                        catch (Exception)
                        {
                            fila[0] += "<div style='width:25%;text-align: center;'><td><a href = '" + campos[3] + "' target='_blank'><img src=''></a><br><a href= '" + campos[3] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br><span>" + campos[1] + "</span></td></div>";

                        }
                    }
                    fila[0] += "<td>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";
                    fila[0] += "</tr>";
                }
                // Each fila holds one row of up to four cells, so the returned list has about a
                // quarter as many entries as there are matching records.
                lista.Add(fila);
            }
            return lista;

        }


        /// <summary>
        /// Returns one row per item of the list titled "Libros Electronicos". There is no
        /// active-status check, and the area value is matched against the Tipolibro lookup instead
        /// of AreadeConocimiento.
        /// </summary>
        public List<string[]> Bases_de_datos_privorix_libros(string area)
        {
            string texto = "";
            string[] registros;
            Microsoft.SharePoint.Client.ClientContext context = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/CSB/");
            context.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            context.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List oList = context.Web.Lists.GetByTitle("Libros Electronicos");
            Microsoft.SharePoint.Client.ListItemCollection collListItem = oList.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            context.Load(collListItem);
            context.ExecuteQuery();
            List<string[]> lista = new List<string[]>();
            foreach (Microsoft.SharePoint.Client.ListItem oListItem in collListItem)
            {
                if (area == "todos")
                {

                    // Five fields are packed here, so campos gets indexes 0 to 4, with campos[4]
                    // holding ISBN.
                    texto += CodificarHtml(oListItem["Title"]);
                    texto += "[";
                    texto += CodificarHtml(oListItem["URL"]);
                    texto += "[";
                    texto += CodificarHtml(oListItem["Descripci_x00f3_n"]);
                    texto += "[";
                    texto += CodificarHtml(oListItem["Imagen"]);
                    texto += "[";
                    texto += CodificarHtml(oListItem["ISBN"]);
                    texto += "]";

                }
                else
                {
                    string areas = "";
                    Microsoft.SharePoint.Client.FieldLookupValue[] tcols = (Microsoft.SharePoint.Client.FieldLookupValue[])oListItem["Tipolibro"];
                    foreach (Microsoft.SharePoint.Client.FieldLookupValue tspf in tcols)
                    {
                        if (tspf.LookupValue.Contains(area)) areas = tspf.LookupValue;
                    }
                    if (areas.Contains(area))
                    {
                        texto += CodificarHtml(oListItem["Title"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["URL"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["Descripci_x00f3_n"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["Imagen"]);
                        texto += "[";
                        texto += CodificarHtml(oListItem["ISBN"]);
                        texto += "]";
                    }
                }

            }
            registros = texto.Split(']');
            for (int i = 0; i < registros.Length - 1; i++)
            {
                var registro = registros[i];
                var campos = registro.Split('[');
                var fila = new string[1];

                try
                {
                    fila[0] += "<tr>";
                    // campos[3] is used as the complete image source with no folder prefix, unlike
                    // the other two list methods.
                    fila[0] += "<div style='width:20%;'><td><a href = '" + campos[1] + "' target='_blank'><img src='" + campos[3] + "'></a></td></div>";
                    fila[0] += "<td>";
                    fila[0] += "<div style='width:80%; padding-left:2%;'><a href= '" + campos[1] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br>";
                    fila[0] += "<span>" + campos[2] + "</span><br>";
                    fila[0] += "<br><span>" + campos[4] + "</span>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";
                    fila[0] += "</tr>";
                }
                catch (Exception)
                {
                    fila[0] += "<tr>";
                    // The fallback row uses an empty image source and shows the ISBN in bold,
                    // while the normal row shows it as plain text.
                    fila[0] += "<div style='width:20%;'><td><a href = '" + campos[1] + "' target='_blank'><img src=''></a></td></div>";
                    fila[0] += "<td>";
                    fila[0] += "<div style='width:80%; padding-left:2%;'><a href= '" + campos[1] + "' target='_blank'><span class='texto5'>" + campos[0] + "</span></a><br>";
                    fila[0] += "<span>" + campos[2] + "</span><br>";
                    fila[0] += "<br><b><span>" + campos[4] + "</span></b>";
                    fila[0] += "</div>";
                    fila[0] += "</td>";
                    fila[0] += "</tr>";
                }
                lista.Add(fila);
            }
            return lista;

        }

        /// <summary>
        /// Builds a dropdown menu whose entries are the titles of the list "Area de Conocimiento".
        /// </summary>
        public string get_area_de_conocimiento()
        {
            var texto = "";
            Microsoft.SharePoint.Client.ClientContext context = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/CSB/");
            context.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            context.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List oList = context.Web.Lists.GetByTitle("Area de Conocimiento");
            Microsoft.SharePoint.Client.ListItemCollection collListItem = oList.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            context.Load(collListItem);
            context.ExecuteQuery();
            // The classes and data-toggle attribute follow Bootstrap dropdown markup. The menu
            // only works on a page that loads Bootstrap's script.
            texto += "<div class='dropdown' style='float: right;'>";
            texto += "<button class='btn btn-secondary dropdown-toggle' type='button' id='dropdownMenuButton' data-toggle='dropdown' aria-haspopup='true' aria-expanded='false'>Área de Conocimiento</button>";
            texto += "<div id='drop' class='dropdown-menu' aria-labelledby='dropdownMenuButton'>";
            foreach (Microsoft.SharePoint.Client.ListItem oListItem in collListItem)
            {
                // Each title appears three times: as the element id, as the whole query string of
                // the link with no parameter name, and as the visible text. The title is
                // HTML-encoded rather than URL-encoded.
                texto += "<a id='"+CodificarHtml(oListItem["Title"])+ "' class='dropdown-item' href='https://www.campus.example/bibliotecas/BIVIR/revistas_periodicos.html?" + CodificarHtml(oListItem["Title"]) + "'>" + CodificarHtml(oListItem["Title"]) + "</a>";

            }

            texto += "</div>";
            texto += "</div>";
            return texto;
        }

        /// <summary>
        /// Builds a dropdown in the same way as get_area_de_conocimiento, but from the list "Tipos"
        /// and linking to the electronic books page.
        /// </summary>
        public string get_tipos_libro()
        {
            var texto = "";
            Microsoft.SharePoint.Client.ClientContext context = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/CSB/");
            context.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            context.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List oList = context.Web.Lists.GetByTitle("Tipos");
            Microsoft.SharePoint.Client.ListItemCollection collListItem = oList.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            context.Load(collListItem);
            context.ExecuteQuery();
            texto += "<div class='dropdown' style='float: right;'>";
            texto += "<button class='btn btn-secondary dropdown-toggle' type='button' id='dropdownMenuButton' data-toggle='dropdown' aria-haspopup='true' aria-expanded='false'>Tipos</button>";
            texto += "<div id='drop' class='dropdown-menu' aria-labelledby='dropdownMenuButton'>";
            foreach (Microsoft.SharePoint.Client.ListItem oListItem in collListItem)
            {
                // The fixed element ids 'dropdownMenuButton' and 'drop' here are the same as in
                // get_area_de_conocimiento.
                texto += "<a id='" + CodificarHtml(oListItem["Title"]) + "' class='dropdown-item' href='https://www.campus.example/bibliotecas/BIVIR/libros_electronicos.html?" + CodificarHtml(oListItem["Title"]) + "'>" + CodificarHtml(oListItem["Title"]) + "</a>";

            }

            texto += "</div>";
            texto += "</div>";
            return texto;
        }


        /// <summary>
        /// Returns the notices from the list "Avisos" on a different site that are tagged for one
        /// named portal, as a delimited string rather than HTML.
        /// </summary>
        public string Avisos_Portal()
        {
            var salida = "";
            string fechactual = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            String descripcion = "";
            String id = "";
            String urlimagenfinal = "";
            Microsoft.SharePoint.Client.ClientContext contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List listaaviso = contexto.Web.Lists.GetByTitle("Avisos");
            Microsoft.SharePoint.Client.ListItemCollection collListItemavisos = listaaviso.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            contexto.Load(collListItemavisos);
            contexto.ExecuteQuery();
            foreach (Microsoft.SharePoint.Client.ListItem oListItemav in collListItemavisos)
            {
                string valoresmultipes = "";
                // All Portal lookup values are joined with a trailing comma each, for example
                // "A,B,". The test below runs on this joined text.
                Microsoft.SharePoint.Client.FieldLookupValue[] tcoles = (Microsoft.SharePoint.Client.FieldLookupValue[])oListItemav["Portal"];
                foreach (Microsoft.SharePoint.Client.FieldLookupValue tspf in tcoles)
                {
                    valoresmultipes += tspf.LookupValue;
                    valoresmultipes += ",";

                }
                // Contains is a substring test on the joined text, so any portal value that
                // includes the tested name also matches.
                if (valoresmultipes.Contains("Portal PRIVORIX"))
                {
                    // Convert.ToDateTime returns DateTime.MinValue for a null field. ToLocalTime
                    // converts into the server's time zone and treats a value whose Kind is not
                    // Local as UTC.
                    DateTime temp = Convert.ToDateTime(oListItemav["Fechainicio"]);
                    DateTime dateAsLocalTime = temp.ToLocalTime();
                    DateTime temp2 = Convert.ToDateTime(oListItemav["Fechafin"]);
                    DateTime dateAsLocalTime2 = temp2.ToLocalTime();
                    // These += statements act as plain assignments because the variables are
                    // cleared at the end of every iteration. Title is used as is, without
                    // CodificarHtml.
                    descripcion += oListItemav["Title"];
                    id += oListItemav.Id;
                    // Each kept notice makes a separate SharePoint round trip through
                    // geturlavisosportal, so the cost grows with the number of matching notices.
                    urlimagenfinal = geturlavisosportal(id);
                    // Each record has six '?'-separated fields: start?end?now?title?id?url,
                    // followed by '['. A title or URL that itself contains '?' or '[' would change
                    // how a reader of this string splits it.
                    salida += dateAsLocalTime.ToString() + "?" + dateAsLocalTime2.ToString() + "?" + fechactual + "?" + descripcion + "?" + id + "?" + urlimagenfinal + "[";
                }

                // Clearing here runs for every item, kept or not, so values never carry over to
                // the next notice.
                descripcion = "";
                id = "";
                urlimagenfinal = "";
            }
            return salida;
        }


        /// <summary>
        /// Returns the URL of every item in "Recursos avisos" whose id_avisos_portal lookup has a
        /// shown value exactly equal to ids. It returns "" if none match.
        /// </summary>
        public String geturlavisosportal(String ids)
        {
            string salida = "";
            Microsoft.SharePoint.Client.ClientContext contexto = new Microsoft.SharePoint.Client.ClientContext("https://campus.sharepoint.example/sites/conecta/");
            contexto.AuthenticationMode = Microsoft.SharePoint.Client.ClientAuthenticationMode.Default;
            SecureString passWord = new SecureString();
            foreach (char caracter in "PASSWORD_PLACEHOLDER".ToCharArray())
            {
                passWord.AppendChar(caracter);
            }

            contexto.Credentials = new Microsoft.SharePoint.Client.SharePointOnlineCredentials("service.account@campus.example", passWord);
            Microsoft.SharePoint.Client.List listaaviso = contexto.Web.Lists.GetByTitle("Recursos avisos");
            Microsoft.SharePoint.Client.ListItemCollection collListItemavisos = listaaviso.GetItems(new Microsoft.SharePoint.Client.CamlQuery());
            contexto.Load(collListItemavisos);
            contexto.ExecuteQuery();
            foreach (Microsoft.SharePoint.Client.ListItem oListItemav in collListItemavisos)
            {
                try
                {
                    // Items whose lookup field cannot be cast to a lookup array throw
                    // InvalidCastException, which the empty catch swallows, so those items are
                    // skipped.
                    Microsoft.SharePoint.Client.FieldLookupValue[] tcoles = (Microsoft.SharePoint.Client.FieldLookupValue[])oListItemav["id_avisos_portal"];

                    foreach (Microsoft.SharePoint.Client.FieldLookupValue tspf in tcoles)
                    {

                        // This is an exact, case-sensitive string comparison, so the lookup's
                        // shown value must be the notice id written as text.
                        if (tspf.LookupValue == ids)
                        {
                            Microsoft.SharePoint.Client.FieldUrlValue tspff = (Microsoft.SharePoint.Client.FieldUrlValue)oListItemav["URL"];
                            String nombre = tspff.Url;
                            // Matching URLs are appended with no separator, so two matching
                            // resources produce two URLs run together.
                            salida += nombre;


                        }

                    }

                }
                catch (InvalidCastException)
                {
                }
            }
            return salida;
        }

        /// <summary>
        /// Prepares a list field for the '['/']' packing and for HTML output. It is shared by all
        /// three list methods and both dropdown builders.
        /// </summary>
        private static string CodificarHtml(object valor)
        {
            // Convert.ToString turns null into "". HtmlEncode escapes markup characters, and the
            // brackets are then replaced with numeric references that display the same in a
            // browser but can no longer act as delimiters. For example, "[x]" becomes
            // "&#91;x&#93;".
            return WebUtility.HtmlEncode(Convert.ToString(valor)).Replace("[", "&#91;").Replace("]", "&#93;");
        }

    }

}
