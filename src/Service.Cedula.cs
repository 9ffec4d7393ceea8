/*
 * Builds the HTML for a researcher's profile card and for a product list on the portal. Cedula
 * reads one person's rows through CedulaBD, trims and splits the delimiter-joined fields into
 * parallel arrays, and appends rows for identity, awards, research lines, publications, projects
 * and graduate programs to one string. For each book, article, chapter and artistic entry it calls
 * busca_url, which turns a repository handle address into a DOI or stored URI by querying the Solr
 * search of the repository configured under "UrlRepositorio". Foto_Perfil reads an image value
 * from the employee service configured under "UrlEmpleados", and Tienda turns the product string
 * from TiendaBD into tiles. No state is kept between calls; each method works only on its argument
 * and the data it fetches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Portal_Institucional.Class;
using System.Xml;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace Portal_Institucional
{ 
    public partial class Service : IService
    {
        /// <summary>
        /// Returns the profile card as an HTML string, an empty string when CedulaBD yields no
        /// rows, or a fixed "not available" heading when the first-name slot equals "No
        /// autorizado". Each list field arrives as one string of items joined by '&amp;' ('\n' for
        /// research lines, '%' for artistic titles) plus one trailing character. Items with the
        /// same index in a title list, its date list and its URL list describe the same entry. A
        /// field holding "no tiene" plus that trailing character marks an empty section and
        /// suppresses it.
        /// </summary>
        public string Cedula(string ID)
        {
            List<Cedula> informacion = new List<Cedula>();
            // 47 slots, one for each row field at indices 0 to 46; later code reads some fields
            // back from here and others from the named locals set alongside.
            string[] informacion_personal = new string[47];
            string cadena = "";
            string linea = "";
            string proyecto = "";
            string proyecto_no = "";
            string proyecto_fecha_inicio = "";
            string proyecto_fecha_fin = "";
            string proyecto_no_fecha_inicio = "";
            string proyecto_no_fecha_fin = "";
            string libro = "";
            string libro_fecha = "";
            string articulo = "";
            string articulo_fecha = "";
            string capitulo = "";
            string capitulo_fecha = "";
            string software = "";
            string software_fecha = "";
            string patente = "";
            string patente_fecha = "";
            string docencia = "";
            string nivel_posgrado = "";
            string cuerpo_academico = "";
            string premios = "";
            string nucleo_academico = "";
            string linea_generacion = "";
            string desc_lineag = "";
            string nombre_cuerpo = "";
            string descripcion = "";
            string url_articulo = "";
            string url_capitulo = "";
            string url_libro = "";
            string url_software = "";
            string url_patente = "";
            string procedencia = "";
            string pa = "";
            string pa_url = "";
            string pa_fecha = "";
            string fo_ = "";
            CedulaBD cedula = new CedulaBD();
            informacion = cedula.Obtener_Cedula(ID);
            // With no rows there is nothing to trim or split, so this early return comes before
            // the Substring calls below, which would fail on the empty defaults.
            if (informacion.Count == 0)
            {
                return cadena;
            }


            // Every iteration overwrites the same slots and locals, so when several rows come back
            // only the last row's values are rendered.
            foreach (var c in informacion)
            {
                // Name parts, institute, department, ORCID and SNI go through CodificarHtml here;
                // list items go through it later, one by one, as they are written.
                informacion_personal[0] = CodificarHtml(c.NOMBRE);
                informacion_personal[1] = CodificarHtml(c.APELLIDO_PATERNO);
                informacion_personal[2] = CodificarHtml(c.APELLIDO_MATERNO);
                informacion_personal[3] = CodificarHtml(c.INSTITUTO);
                informacion_personal[4] = CodificarHtml(c.DEPARTAMENTO);
                informacion_personal[5] = c.CA;
                informacion_personal[6] = CodificarHtml(c.ORCID);
                informacion_personal[7] = CodificarHtml(c.SNI);
                informacion_personal[8] = c.PERFIL_PRODEP;
                informacion_personal[9] = c.ULTIMO_GRADO;
                informacion_personal[10] = c.EXTENSION;
                informacion_personal[11] = c.CORREO_ELECTRONICO;
                informacion_personal[12] = c.LINEAS;
                linea = informacion_personal[12];
                informacion_personal[13] = c.PROYECTOS_FINANCIADOS;
                proyecto = informacion_personal[13];
                informacion_personal[14] = c.PROYECTOS_NO_FINANCIADOS;
                proyecto_no = informacion_personal[14];
                informacion_personal[15] = c.FECHA_INICIO_PROYECTOS_FINANCIADOS;
                proyecto_fecha_inicio = informacion_personal[15];
                informacion_personal[16] = c.FECHA_FIN_PROYECTOS_FINANCIADOS;
                proyecto_fecha_fin = informacion_personal[16];
                informacion_personal[17] = c.FECHA_INICIO_PROYECTOS_NO_FINANCIADOS;
                proyecto_no_fecha_inicio = informacion_personal[17];
                informacion_personal[18] = c.FECHA_FIN_PROYECTOS_NO_FINANCIADOS;
                proyecto_no_fecha_fin = informacion_personal[18];
                informacion_personal[19] = c.LIBRO;
                informacion_personal[20] = c.LIBRO_FECHA;
                informacion_personal[21] = c.ARTICULOS;
                articulo = informacion_personal[21];
                informacion_personal[22] = c.FECHA_ARTICULOS;
                articulo_fecha = informacion_personal[22];
                informacion_personal[23] = c.CAPITULO_DE_LIBRO;
                capitulo = informacion_personal[23];
                informacion_personal[24] = c.FECHA_CAPITULO_DE_LIBRO;
                capitulo_fecha = informacion_personal[24];
                informacion_personal[25] = c.SOFTWARE;
                software = informacion_personal[25];
                informacion_personal[26] = c.FECHA_SOFTWARE;
                software_fecha = informacion_personal[26];
                informacion_personal[27] = c.PATENTE;
                patente = informacion_personal[27];
                informacion_personal[28] = c.FECHA_PATENTE;
                patente_fecha = informacion_personal[28];
                informacion_personal[29] = c.DOCENCIA;
                docencia = informacion_personal[29];
                informacion_personal[30] = c.DOCENCIA_NIVEL;
                nivel_posgrado = informacion_personal[30];
                informacion_personal[31] = c.CUERPO_ACADEMICO;
                cuerpo_academico = informacion_personal[31];
                informacion_personal[32] = c.PREMIOS;
                premios = informacion_personal[32];
                informacion_personal[33] = c.NUCLEO_ACADEMICO;
                nucleo_academico = informacion_personal[33];
                informacion_personal[34] = c.LINEA_DE_GENERACION;
                linea_generacion = informacion_personal[34];
                informacion_personal[35] = c.DESC_LINEA_DE_GENERACION;
                desc_lineag = informacion_personal[35];
                informacion_personal[36] = c.NOMBRE_CUERPO_ACADEMICO;
                nombre_cuerpo = informacion_personal[36];
                informacion_personal[37] = c.DESC_CUERPO_ACADEMICO;
                descripcion = informacion_personal[37];
                informacion_personal[38] = c.URL_ARTICULO;
                url_articulo = informacion_personal[38];
                informacion_personal[39] = c.URL_CAPITULO;
                url_capitulo = informacion_personal[39];
                informacion_personal[40] = c.URL_LIBRO;
                url_libro = informacion_personal[40];
                informacion_personal[41] = c.URL_SOFTWARE;
                url_software = informacion_personal[41];
                informacion_personal[42] = c.URL_PATENTE;
                url_patente = informacion_personal[42];
                informacion_personal[43] = c.ESCUELA_PROCEDENCIA;
                procedencia = informacion_personal[43];
                informacion_personal[44] = c.PRODUCCION_ARTISTICA_NOMBRE;
                pa = informacion_personal[44];
                informacion_personal[45] = c.PRODUCCION_ARTISTICA_URL;
                pa_url = informacion_personal[45];
                informacion_personal[46] = c.PRODUCCION_ARTISTICA_FECHA;
                pa_fecha = informacion_personal[46];
                // fo_ is only compared with "no foto" to decide whether the photo column is
                // emitted.
                fo_ = c.FO;
            }

            // Each field ends with one terminator character that is cut off before splitting, so
            // "a\nb\n" becomes "a\nb" and splits into two lines with no empty tail. An empty field
            // gives Substring(0, -1) and throws ArgumentOutOfRangeException, and a null field
            // throws NullReferenceException, so every field read here needs at least one
            // character. Because of this trim, the later tests against "no tiene" match only when
            // the raw field was "no tiene" followed by one character.
            linea = linea.Substring(0, (linea.Length - 1));
            string[] Linea_Investigacion = linea.Split('\n');
            // The counts come from the title arrays, while the matching date and URL arrays are
            // read with the same index, so they must hold at least as many items or the loops
            // throw IndexOutOfRangeException.
            int ml = Linea_Investigacion.Length;
            proyecto = proyecto.Substring(0, (proyecto.Length - 1));
            string[] Proyectos_Financiados = proyecto.Split('&');
            int mp = Proyectos_Financiados.Length;
            proyecto_no = proyecto_no.Substring(0, (proyecto_no.Length - 1));
            string[] Proyectos_No_Financiados = proyecto_no.Split('&');
            int mpn = Proyectos_No_Financiados.Length;
            proyecto_fecha_inicio = proyecto_fecha_inicio.Substring(0, (proyecto_fecha_inicio.Length - 1));
            string[] fechas_pi = proyecto_fecha_inicio.Split('&');
            proyecto_fecha_fin = proyecto_fecha_fin.Substring(0, (proyecto_fecha_fin.Length - 1));
            string[] fechas_pf = proyecto_fecha_fin.Split('&');
            proyecto_no_fecha_inicio = proyecto_no_fecha_inicio.Substring(0, (proyecto_no_fecha_inicio.Length - 1));
            string[] fecha_pni = proyecto_no_fecha_inicio.Split('&');
            proyecto_no_fecha_fin = proyecto_no_fecha_fin.Substring(0, (proyecto_no_fecha_fin.Length - 1));
            string[] fecha_pnf = proyecto_no_fecha_fin.Split('&');
            // libro and libro_fecha are read back from the array here because the row loop did not
            // copy them into their locals.
            libro = informacion_personal[19];
            libro = libro.Substring(0, (libro.Length - 1));
            string[] Lib = libro.Split('&');
            int ml1 = Lib.Length;
            libro_fecha = informacion_personal[20];
            libro_fecha = libro_fecha.Substring(0, (libro_fecha.Length - 1));
            string[] fl = libro_fecha.Split('&');
            articulo = articulo.Substring(0, (articulo.Length - 1));
            string[] art = articulo.Split('&');
            int ma = art.Length;
            articulo_fecha = articulo_fecha.Substring(0, (articulo_fecha.Length - 1));
            string[] af = articulo_fecha.Split('&');
            capitulo = capitulo.Substring(0, (capitulo.Length - 1));
            string[] cap = capitulo.Split('&');
            // mc is the last valid index rather than the count, which is why the chapter loop runs
            // with i <= mc; it covers the same items as the other loops.
            int mc = cap.Length - 1;
            capitulo_fecha = capitulo_fecha.Substring(0, (capitulo_fecha.Length - 1));
            string[] cf = capitulo_fecha.Split('&');
            software = software.Substring(0, (software.Length - 1));
            string[] soft = software.Split('&');
            int mso = soft.Length;
            software_fecha = software_fecha.Substring(0, (software_fecha.Length - 1));
            string[] sf = software_fecha.Split('&');
            patente = patente.Substring(0, (patente.Length - 1));
            string[] pat = patente.Split('&');
            int mpa = pat.Length;
            patente_fecha = patente_fecha.Substring(0, (patente_fecha.Length - 1));
            string[] pf = patente_fecha.Split('&');
            docencia = docencia.Substring(0, (docencia.Length - 1));
            nivel_posgrado = nivel_posgrado.Substring(0, (nivel_posgrado.Length - 1));
            premios = premios.Substring(0, (premios.Length - 1));
            string[] pre = premios.Split('&');
            int mpr = pre.Length;
            cuerpo_academico = cuerpo_academico.Substring(0, (cuerpo_academico.Length - 1));
            nombre_cuerpo = nombre_cuerpo.Substring(0, (nombre_cuerpo.Length - 1));
            descripcion = descripcion.Substring(0, (descripcion.Length - 1));
            nucleo_academico = nucleo_academico.Substring(0, (nucleo_academico.Length - 1));
            linea_generacion = linea_generacion.Substring(0, (linea_generacion.Length - 1));
            desc_lineag = desc_lineag.Substring(0, (desc_lineag.Length - 1));
            // academico and lginv are parallel: item i of lginv is a generation line for the
            // program named by item i of academico, and ml2 counts entries including repeated
            // program names.
            string[] academico = nucleo_academico.Split('&');
            string[] lginv = linea_generacion.Split('&');
            int ml2 = academico.Length;
            url_capitulo = url_capitulo.Substring(0, (url_capitulo.Length - 1));
            string[] uc = url_capitulo.Split('&');
            url_libro = url_libro.Substring(0, (url_libro.Length - 1));
            string[] ul = url_libro.Split('&');
            url_articulo = url_articulo.Substring(0, (url_articulo.Length - 1));
            string[] ua = url_articulo.Split('&');
            url_software = url_software.Substring(0, (url_software.Length - 1));
            string[] us = url_software.Split('&');
            url_patente = url_patente.Substring(0, (url_patente.Length - 1));
            string[] up = url_patente.Split('&');
            pa_fecha = pa_fecha.Substring(0, (pa_fecha.Length - 1));
            string[] panf = pa_fecha.Split('&');
            // The artistic titles in pa are not split here; they are split on '%' later, while
            // their URLs (uapa) and dates (panf) are split on '&', and the three are paired by
            // position.
            pa = pa.Substring(0, (pa.Length - 1));
            pa_url = pa_url.Substring(0, (pa_url.Length - 1));
            string[] uapa = pa_url.Split('&');

            string p = informacion_personal[8];
            // Indexing p[0] needs a non-empty PRODEP value; a value starting with uppercase 'S' is
            // shown as "SÍ", others stay unchanged and are hidden below only when exactly "No".
            if (p[0] == 'S')
            {
                informacion_personal[8] = "SÍ";
            }

            string g = informacion_personal[9];
            // Any 'd' or 'D' in the last-degree text selects "Doctorado"; everything else,
            // including an empty value, becomes "Maestría", so only these two labels can appear.
            if (g.Contains('d') || g.Contains('D'))
            {
                informacion_personal[9] = "Doctorado";
            }
            else
            {
                informacion_personal[9] = "Maestría";
            }

            cadena += "<div class='row'>";

            // The image element has no src here and is identified only by its id imgElem; it is
            // emitted only when the photo flag is not "no foto".
            if (fo_ != "no foto")
            {
                cadena += "<div class='col-md-3 border-right'>";
                cadena += "<img id='imgElem' style='max-width:140px; width:100%; '>";
                cadena += "</div>";
            }

            cadena += "<div class='col-md-9'>";
            cadena += "<p>";
            cadena += "<span class='titulo5'>" + informacion_personal[0] + " " + informacion_personal[1] + " " + informacion_personal[2] + "</span><br>";

            // The campus line appears only when the encoded institute text is longer than 12
            // characters; a 10-character value, for example, is left out.
            if (informacion_personal[3].Length > 12)
            {
                cadena += "<b>Campus:</b> " + informacion_personal[3] + "<br>";
            }

            // Department is hidden only when it equals the marker "No referenciado" exactly.
            if (informacion_personal[4] != "No referenciado")
            {
                cadena += "<b>Adscripción:</b> " + informacion_personal[4] + "<br>";
            }

            if (informacion_personal[6].Length > 0)
            {
                // Shown only for a non-empty ORCID; the identifier is appended to the public ORCID
                // profile address and also used as the link text.
                cadena += "<b>ORCID:</b>&nbsp<img src='/images/Investigacion/cedula/orcid.png' style='width:2.5%;margin-top:-0.5%;'> <a href='https://orcid.org/" + informacion_personal[6] + "' target='_blank'>" + informacion_personal[6] + "</a><br>";
            }

            if (informacion_personal[7].Length > 0)
            {
                cadena += "<b>Nivel SNI:</b> " + informacion_personal[7] + "<br>";
            }

            if (informacion_personal[8] != "No")
            {
                cadena += "<b>Perfil Prodep: </b>" + informacion_personal[8] + "<br>";
            }

            cadena += "<b>Último grado obtenido: </b>" + informacion_personal[9] + "<br>";

            if ((procedencia.Length > 0) && (procedencia != "NO REFERENCIADO"))
            {
            }

            cadena += " </p>";
            cadena += "<div class='row'>";

            // The phone line is picked by substring match on the institute text; the four checks
            // are independent, so a text containing none of the acronyms gets no phone line and
            // one containing several gets several.
            if (informacion_personal[3].Contains("IIT"))
            {
                cadena += "<div class='col-6'><img src='/images/Investigacion/cedula/Telefono@2x.png' style='max-width:10%' alt=''> (555) 010-0001\u00A0al 09</div>";
            }                
            if (informacion_personal[3].Contains("ICSA"))
            {
                cadena += "<div class='col-6'><img src='/images/Investigacion/cedula/Telefono@2x.png' style='max-width:10%' alt=''> (555) 010-0002 al 09</div>";
            }                
            if (informacion_personal[3].Contains("ICB"))
            {
                cadena += "<div class='col-6'><img src='/images/Investigacion/cedula/Telefono@2x.png' style='max-width:10%' alt=''> (555) 010-0003\u00A0al 09</div>";
            }                
            if (informacion_personal[3].Contains("IADA"))
            {
                cadena += "<div class='col-6'><img src='/images/Investigacion/cedula/Telefono@2x.png' style='max-width:10%' alt=''> (555) 010-0004\u00A0al 09</div>";
            }

            // The email line is written in every case, from slot 11 as stored.
            cadena += "<div class='col-6'><img src='/images/Investigacion/cedula/Correo@2x.png' style='max-width:10%' alt=''> <a href='mailto:" + informacion_personal[11] + "' target='_top'>" + informacion_personal[11] + "</a></div>";
            cadena += "</div>";

            cadena += " </div>";
            cadena += "</div>";
            cadena += "<br>";

            if (premios != "no tiene")
            {
                cadena += "<div class='row'>";
                cadena += "<div class='col-12 cabezal texto8' style='padding-top:0.3%; padding-bottom:0.3%;'><img src='/images/Investigacion/cedula/Premios@2x.png' style='max-width:2.5%' alt=''> <b> Premios</b></div>";
                cadena += "</div>";
                

                cadena += "<br>";
                cadena += "<div class='row'>";
                cadena += "<div class='col-md-12'>";
                cadena += "<ul style='list-style:disc'>";

                for (int i = 0; i < mpr; i++)
                {
                    // ToLower then ToUpper on an en-US TextInfo gives the item fully upper-cased
                    // under en-US rules, whatever the thread culture; the same pattern is applied
                    // to every list item below before CodificarHtml.
                    TextInfo Mayuspa = new CultureInfo("en-US", false).TextInfo;
                    string pa1 = pre[i];
                    pre[i] = CodificarHtml(Mayuspa.ToUpper(pa1.ToLower()));

                    cadena += "<li><span class='texto9'>" + pre[i] + "</span></li>";
                }

                cadena += "</ul>";
                cadena += "</div>";
                cadena += "</div>";
            }
            
            cadena += "<br>";
            if (linea != "no tiene")
            {
                cadena += "<div class='row'>";
                cadena += "<div class='col-12 cabezal texto8' style='padding-top:0.3%; padding-bottom:0.3%;'><b><img src='/images/Investigacion/cedula/LineasDeInv@2x.png' style='max-width:3%' alt=''> Líneas de Investigación</b></div>";
                cadena += "</div>";

                cadena += "<br>";
                cadena += "<div class='row'>";
                for (int i = 0; i < ml; i++)
                {
                    // Empty entries, which come from consecutive '\n' separators, are skipped;
                    // each non-empty line gets its own half-width column with a one-item list, so
                    // lines flow two per row on medium screens.
                    if (Linea_Investigacion[i] != "")
                    {

                        cadena += "<div class='col-md-6' style='padding-left: 16px !important;'>";
                        cadena += "<ul style = 'list-style:disc'>";
                        TextInfo Mayusli = new CultureInfo("en-US", false).TextInfo;
                        string li = Linea_Investigacion[i];
                        Linea_Investigacion[i] = CodificarHtml(Mayusli.ToUpper(li.ToLower()));
                        cadena += "<li><span class='texto9'>" + Linea_Investigacion[i] + "</li>";
                        cadena += "</ul>";
                        cadena += "</div>";
                    }
                }
                cadena += "</div>";
            }
            

            // The id 'produccion' lets the style rule appended further down hide this header row
            // when all five production fields are empty.
            cadena += "<div class='row' id='produccion'>";
            cadena += "<div class='col-12 cabezal texto8' style='padding-top:0.3%; padding-bottom:0.3%;'><img src='/images/Investigacion/cedula/ProdAcademica@2x.png' style='max-width:2.5%' alt=''> <b> Producción de Investigación</b></div>";
            cadena += "</div>";

            cadena += "<br>";
            cadena += "<div class='row'>";
            cadena += "<div class='col-md-12'>";

            if (libro != "no tiene")
            {
                cadena += "<span class='texto5' id='libros'>Libros</span>";
                cadena += "<ul style = 'list-style:none'>";
                int j = 1;
                int k = 0;
                for (int i = 0; i < ml1; i++)
                {
                    // busca_url may return the input unchanged, a resolved DOI or URI, or "no
                    // tiene"; only "no tiene" selects the branch that writes an empty href.
                    string url = ul[i];
                    ul[i] = busca_url(url);

                    if (ul[i] != "no tiene")
                    {
                        k++;
                        // The year is the third '/'-separated part of the text before the first
                        // space, so "d/m/y h" yields "y"; a date with fewer than two slashes
                        // throws IndexOutOfRangeException at pi[2].
                        string f = fl[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        TextInfo Mayusli = new CultureInfo("en-US", false).TextInfo;
                        string li = Lib[i];
                        Lib[i] = CodificarHtml(Mayusli.ToUpper(li.ToLower()));
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='" + ul[i] + "' style='margin-left: 1%;' target='_blank'>" + Lib[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    else
                    {
                        k++;
                        string f = fl[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        TextInfo Mayusli = new CultureInfo("en-US", false).TextInfo;
                        string li = Lib[i];
                        Lib[i] = CodificarHtml(Mayusli.ToUpper(li.ToLower()));
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='' style='margin-left: 1%;'>" + Lib[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    j++;
                }

                if (k == 0)
                {
                    cadena += "<style>span#libros.texto5{display: none;}</style>";
                }

                cadena += "</ul>";
            }

            if (articulo != "no tiene")
            {
                cadena += "<span class='texto5' id='articulo'>Artículos de Investigación</span>";
                cadena += "<ul style = 'list-style:none'>";
                int k = 0;
                int j = 1;
                // Articles follow the book pattern, except that the title is upper-cased and
                // encoded before the URL is resolved, and the no-URL branch keeps target='_blank'.
                for (int i = 0; i < ma; i++)
                {
                    TextInfo Mayusar = new CultureInfo("en-US", false).TextInfo;
                    string ar = art[i];
                    art[i] = CodificarHtml(Mayusar.ToUpper(ar.ToLower()));
                    string url = ua[i];
                    ua[i] = busca_url(url);

                    if (ua[i] != "no tiene")
                    {
                        k++;
                        string f = af[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='" + ua[i] + "' style='margin-left: 1%;' target='_blank'>" + art[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    else
                    {
                        k++;
                        string f = af[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='' style='margin-left: 1%;' target='_blank'>" + art[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    j++;
                }

                if (k == 0)
                {
                    cadena += "<style>span#articulo.texto5{display: none;}</style>";
                }

                cadena += "</ul>";
            }

            if (capitulo != "no tiene")
            {
                cadena += "<span class='texto5' id='capitulo'>Capítulos de Libro</span>";
                cadena += "<ul style = 'list-style:none'>";
                int j = 1;
                int k = 0;
                // Runs through index mc inclusive, so every chapter is written.
                for (int i = 0; i <= mc; i++)
                {
                    TextInfo Mayusca = new CultureInfo("en-US", false).TextInfo;
                    string car = cap[i];
                    cap[i] = CodificarHtml(Mayusca.ToUpper(car.ToLower()));
                    string url = uc[i];
                    uc[i] = busca_url(url);

                    if (uc[i] != "no tiene")
                    {
                        k++;
                        string f = cf[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='" + uc[i] + "' style='margin-left: 1%;' target='_blank'>" + cap[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    else
                    {
                        k++;
                        string f = cf[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + k + "@2x.png' style='max-width:2%' alt=''><a href='' style='margin-left: 1%;' target='_blank'>" + cap[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                    }
                    j++;
                }

                if (k == 0)
                {
                    cadena += "<style>span#capitulo.texto5{display: none;}</style>";
                }

                cadena += "</ul>";
            }

            if (software != "no tiene")
            {
                cadena += "<span class='texto5' id='software'>Software</span>";
                cadena += "<ul style = 'list-style:none'>";
                int j = 1;
                // Software entries are written as plain text, title followed by year in
                // parentheses; j numbers them from 1 for the icon image.
                for (int i = 0; i < mso; i++)
                {
                    string url = us[i];
                    us[i] = busca_url(url);

                    string f = sf[i];
                    string[] s = f.Split(' ');
                    string pi_ = s[0];
                    string[] pi = pi_.Split('/');
                    TextInfo Mayussof = new CultureInfo("en-US", false).TextInfo;
                    string li = soft[i];
                    soft[i] = CodificarHtml(Mayussof.ToUpper(li.ToLower()));
                    cadena += "<li><img src='/images/Investigacion/cedula/" + j + "@2x.png' style='max-width:2%' alt=''><span> " + soft[i] + "( " + pi[2] + " )</span></li>";
                    cadena += "<br>";
                    j++;
                }
                cadena += "</ul>";
            }

            if (patente != "no tiene")
            {
                cadena += "<span class='texto5' id='patente'>Patentes</span>";
                cadena += "<ul style = 'list-style:none'>";
                int j = 1;
                // Patents are plain text in the link colour, numbered by j from 1, each followed
                // by its year.
                for (int i = 0; i < mpa; i++)
                {
                    string url = up[i];
                    up[i] = busca_url(url);

                    string f = pf[i];
                    string[] s = f.Split(' ');
                    string pi_ = s[0];
                    string[] pi = pi_.Split('/');
                    TextInfo Mayuspat = new CultureInfo("en-US", false).TextInfo;
                    string pacap = pat[i];
                    pat[i] = CodificarHtml(Mayuspat.ToUpper(pacap.ToLower()));
                    cadena += "<li><img src='/images/Investigacion/cedula/" + j + "@2x.png' style='max-width:2%' alt=''><span style='color: #007bff;'> " + pat[i] + " </span><span>( " + pi[2] + " )</span></li>";
                    cadena += "<br>";
                    j++;
                }
                cadena += "</ul>";
            }

            // The header is hidden only when books, articles, chapters, software and patents are
            // all empty; artistic creation is written in the same column but does not count in
            // this test.
            if((libro == "no tiene") && (articulo == "no tiene") && (capitulo == "no tiene") && (software == "no tiene") && (patente == "no tiene"))
            {
                cadena += "<style>div#produccion.row{display: none;}</style>";
            }

            if (pa != "no tiene")
            {
                cadena += "<span class='texto5' id='prodccion_artistica'>Creación Artística</span>";
                cadena += "<ul style = 'list-style:none'>";
                int j = 1;
                // Titles are separated by '%' rather than '&', so al can have a different item
                // count from uapa and panf; al drives the loop, and each of its indices must also
                // exist in uapa and panf.
                string[] al = pa.Split('%');
                for (int i = 0; i <= al.Length-1; i++)
                {
                    TextInfo Mayuspat = new CultureInfo("en-US", false).TextInfo;
                    string pacap = al[i];
                    al[i] = CodificarHtml(Mayuspat.ToUpper(pacap.ToLower()));
                    string url = uapa[i];
                    uapa[i] = busca_url(url);

                    // Unlike the books section, an entry without a resolved URL is written as a
                    // coloured span, not an empty link.
                    if (uapa[i] != "no tiene")
                    {
                        string f = panf[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + j + "@2x.png' style='max-width:2%' alt=''><a href='" + uapa[i] + "' style='margin-left: 1%;' target='_blank'>" + al[i] + "</a><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                        j++;
                    }
                    else
                    {
                        string f = panf[i];
                        string[] s = f.Split(' ');
                        string pi_ = s[0];
                        string[] pi = pi_.Split('/');
                        cadena += "<li><img src='/images/Investigacion/cedula/" + j + "@2x.png' style='max-width:2%' alt=''><span style='margin-left: 1%;color: #007bff;'>" + al[i] + "</span><span> ( " + pi[2] + " )</span></li>";
                        cadena += "<br>";
                        j++;
                    }
                }
                cadena += "</ul>";
            }

            cadena += "</div>";
            cadena += "</div>";

            cadena += "<br>";
            // The block is written when either funded or unfunded projects exist; each subsection
            // below is then checked separately.
            if (proyecto != "no tiene" || proyecto_no != "no tiene")
            {
                cadena += "<div class='row'>";
                cadena += "<div class='col-12 cabezal texto8' style='padding-top:0.3%; padding-bottom:0.3%;'><img src='/images/Investigacion/cedula/ProyectosDeInv@2x.png' style='max-width:2.5%' alt=''> <b> Proyectos de Investigación</b></div>";
                cadena += "</div>";

                cadena += "<br>";
                cadena += "<div class='row'>";
                cadena += "<div class='col-md-12'>";
                if (proyecto != "no tiene")
                {
                    cadena += "<span class='texto5'>Proyectos Financiados</span>";
                    cadena += "<ul style='list-style:none'>";
                    for (int i = 0; i < mp; i++)
                    {
                        // Start and end years are each the third '/' part of the text before the
                        // first space, giving "( start - end )"; the i-th start and end dates
                        // belong to the i-th project.
                        string f = fechas_pi[i];
                        string[] fp_ = f.Split(' ');
                        string fp_i = fp_[0];
                        string[] fp_i1 = fp_i.Split('/');
                        string fin = fechas_pf[i];
                        string[] fp_f = fin.Split(' ');
                        string fpf_ = fp_f[0];
                        string[] fpf = fpf_.Split('/');
                        TextInfo Mayuspf = new CultureInfo("en-US", false).TextInfo;
                        string pfp = Proyectos_Financiados[i];
                        Proyectos_Financiados[i] = CodificarHtml(Mayuspf.ToUpper(pfp.ToLower()));
                        cadena += "<li style='list-style:disc'><span class='texto9'>" + Proyectos_Financiados[i] + "<span> ( " + fp_i1[2] + " - " + fpf[2] + " ) </span></span></li>";
                    }
                    cadena += "</ul>";
                }
                

                if (proyecto_no != "no tiene")
                {
                    cadena += "<span class='texto5'>Proyectos no Financiados</span>";
                    cadena += "<ul style='list-style:none'>";
                    for (int i = 0; i < mpn; i++)
                    {
                        string f = fecha_pni[i];
                        string[] fp_ = f.Split(' ');
                        string fp_i = fp_[0];
                        string[] fp_i1 = fp_i.Split('/');
                        string fin = fecha_pnf[i];
                        string[] fp_f = fin.Split(' ');
                        string fpf_ = fp_f[0];
                        string[] fpf = fpf_.Split('/');
                        TextInfo Mayuspf = new CultureInfo("en-US", false).TextInfo;
                        string pfp = Proyectos_No_Financiados[i];
                        Proyectos_No_Financiados[i] = CodificarHtml(Mayuspf.ToUpper(pfp.ToLower()));
                        cadena += "<li style='list-style:disc'><span class='texto9'>" + Proyectos_No_Financiados[i] + "<span> ( " + fp_i1[2] + " - " + fpf[2] + " ) </span></span></li>";
                    }
                    cadena += "</ul>";
                }
                
                cadena += "</div>";
                cadena += "</div>";
            }

            if (nucleo_academico != "no tiene")
            {
                cadena += "<br>";
                cadena += "<div class='row'>";
                cadena += "<div class='col-12 cabezal texto8' style='padding-top:0.3%; padding-bottom:0.3%;'><b><img src='/images/Investigacion/cedula/Docencia@2x.png' style='max-width:3%' alt=''> Participación en Programas de Posgrado</b></div>";
                cadena += "</div>";

                cadena += "<br>";
                // guardar accumulates every program name seen so far, joined without separators,
                // to decide whether a heading was already written.
                string guardar = "";
                cadena += "<div class='row'>";
                cadena += "<div class='col-12'>";
                for (int i = 0; i < ml2; i++)
                {
                    if (i == 0)
                    {
                        cadena += "<span class='texto5'>" + academico[i] + "</span><br>";
                        cadena += "<span class='texto9' style='margin-left: 2%;'><b>Líneas de Generación y Aplicación del Conocimiento</b></span><br><br>";
                        guardar += academico[i];
                    }
                    else
                    {
                        // A heading is written only when the current name is not a substring of
                        // that concatenation, so entries repeating a program name share the
                        // heading written for its first entry, and a name that appears inside an
                        // earlier name gets no heading either.
                        if (guardar.Contains(academico[i]))
                        {

                        }
                        else
                        {
                            cadena += "<span class='texto5'>" + academico[i] + "</span><br>";
                            cadena += "<span class='texto9' style='margin-left: 2%;'><b>Líneas de Generación y Aplicación del Conocimiento</b></span><br><br>";
                        }
                        guardar += academico[i];
                    }
                    // Every entry writes its generation line, indented under the most recent
                    // heading, whether or not a new heading was written.
                    TextInfo Mayuspci = new CultureInfo("en-US", false).TextInfo;
                    string pca = lginv[i];
                    lginv[i] = CodificarHtml(Mayuspci.ToUpper(pca.ToLower()));

                    cadena += "<span class='texto9' style='margin-left: 4%;'>" + lginv[i] + "</span><br>";
                }
                cadena += "</div>";
                cadena += "</div>";

                cadena += "<br>";
            }
            
            cadena += "<br>";
            cadena += "<br>";
            // This check runs after the whole card is built; when the first-name slot equals "No
            // autorizado" the built HTML is dropped and only the unavailable message is returned.
            if (informacion_personal[0] == "No autorizado")
            {
                return "<h1 class='text-center'>Este perfil no se encuentra disponible</h1>";
            }
            else
            {
                return cadena;

            }
        }

        /// <summary>
        /// Text containing "cathi" is treated as a repository handle address and replaced by the
        /// record's DOI address, its stored URI or "no tiene"; any other text, including an empty
        /// string, is returned unchanged.
        /// </summary>
        public string busca_url(string url)
        {
            if (url.Contains("cathi"))
            {
                string c = "";
                string[] ur = url.Split('/');
                // Cleared so that, when no DOI is found, only a URI read from the search result
                // can be returned, never the input address.
                url = "";
                string d = "";
                c += ur[3];
                c += "/";
                c += ur[4];
                string[] num = c.Split('/');
                XmlDocument Doclibro = new XmlDocument();
                // Synchronous HTTP request to the Solr select handler under the configured base;
                // the filter is handle:"a/b" with ':', '"' and '/' percent-encoded, and XML output
                // is requested. Load throws if the request fails or the reply is not XML.
                Doclibro.Load(System.Configuration.ConfigurationManager.AppSettings["UrlRepositorio"] + "/solr/search/select?q=*%3A*&fq=handle%3A%22" + num[0] + "%2F" + num[1] + "%22&wt=xml&indent=true");

                XmlElement rootlibro = Doclibro.DocumentElement;

                // Only fields under result/doc are examined; the response header and other
                // elements are ignored.
                foreach (XmlNode childLevel1 in rootlibro.ChildNodes)
                {
                    // Checking all the child nodes upto 2nd level.
                    if (childLevel1.Name == "result")
                    {
                        foreach (XmlNode childLevel2 in childLevel1.ChildNodes)
                        {
                            if (childLevel2.Name == "doc")
                            {
                                foreach (XmlNode n in childLevel2.ChildNodes)
                                {

                                    {
                                        // Fields are told apart by their first attribute's value,
                                        // so every child of doc needs at least one attribute; when
                                        // several docs or fields match, the last one read wins.
                                        switch (n.Attributes[0].Value)
                                        {
                                            case "dc.description.uri":

                                                url = n.InnerText;
                                                break;
                                            case "dc.identifier.doi":
                                                d = n.InnerText;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A DOI wins over the URI; a DOI that already contains "http" is used as is,
                // otherwise the DOI resolver address is prepended, so "10.1/x" becomes that
                // address followed by "10.1/x".
                if(d != "")
                {
                    if (d.Contains("http"))
                    {
                        url = d;
                    }
                    else
                    {
                        url = "http://doi.org/" + d;
                    }
                }
                else if (url != "")
                {

                }
                else
                {
                    // With neither a DOI nor a URI the marker "no tiene" is returned, which Cedula
                    // uses to write the entry without a working link.
                    url = "no tiene";
                }
            }
            return url;
        }

        /// <summary>
        /// Fetches the employee detail XML for the given user name from the service configured
        /// under "UrlEmpleados" and returns the text of an "Imagen" element directly under the
        /// root; with several the last wins, with none the result is empty. The request is
        /// synchronous and Load throws if the service is unreachable or returns malformed XML.
        /// </summary>
        public string Foto_Perfil(string  ID)
        {
            string resultado = "";
            XmlDocument Doc = new XmlDocument();
            Doc.Load(System.Configuration.ConfigurationManager.AppSettings["UrlEmpleados"] + "/empleados/metodos.asmx/ObtenerDetalle_Empleado?UserName=" + ID);

            XmlElement root = Doc.DocumentElement;

            foreach (XmlNode childLevel1 in root.ChildNodes)
            {
                if (childLevel1.Name == "Imagen")
                {
                    resultado = childLevel1.InnerText;
                }
            }
            return resultado;
        }

        /// <summary>
        /// Records in the string from TiendaBD are separated by '&amp;'; in each record the text
        /// after the first '?' is the image path or a "no encontrado" marker, and the text before
        /// the first ',' is the product name. Product ids come from a separate split of the whole
        /// string on '*'.
        /// </summary>
        public string Tienda(string ID)
        {
            string resultado = "";
            TiendaBD tienda = new TiendaBD();
            string productos = tienda.Obtener_Productos(ID);

            string[] productos1 = productos.Split('&');
            string[] ide_producto = productos.Split('*');
            // Stops one short of the piece count because the string ends with '&', leaving an
            // empty last piece; "r1&r2&" splits into "r1", "r2", "" and builds two tiles.
            for (int i = 0; i < productos1.Length-1; i++)
            {
                resultado += "<div class='col-sm-6 col-md-6 col-lg-3'>";
                string f = productos1[i];
                string[] imagen = f.Split('?');
                string[] nom_producto = f.Split(',');
                // The id for record i is the piece after the (i+1)-th '*' in the whole string, so
                // the text before the first '*' is never an id and each record needs its own '*'.
                string idep = ide_producto[i + 1];
                if (idep.Contains("/"))
                {
                    // Slashes in the id become underscores before it goes into the detail-page
                    // query string.
                    idep = idep.Replace("/","_");
                }
                // imagen[1] needs a '?' in every record, otherwise IndexOutOfRangeException;
                // records marked "no encontrado" get a generic not-found image.
                if (imagen[1].Contains("no encontrado"))
                {
                    resultado += "<a href='https://www.portal.example/tiendaoficial/detalle.html?" + idep + ", "+ CodificarHtml(ID) + "'><img src='https://www.guarconsa.com/assets/images/image-not-found.png' class='img_tienda'></a><br><a href='https://www.portal.example/tiendaoficial/detalle.html?" + idep + ", " + CodificarHtml(ID) + "'>" + nom_producto[0] + "</a>";
                }
                else
                {
                    string i1 = imagen[1];
                    // The image path is split on backslashes and its fourth, fifth and sixth
                    // segments are joined with '/' under the image host, so "a\b\c\d\e\f" yields
                    // "d/e/f"; a path with fewer than six segments throws.
                    string[] imagen1 = i1.Split('\\');
                    resultado += "<a href='https://www.portal.example/tiendaoficial/detalle.html?" + idep + ", " + CodificarHtml(ID) + "'><img src='https://imagenes.example/tienda/" + imagen1[3] + "/" + imagen1[4] + "/" + imagen1[5] + "' class='img_tienda'></a><br><a href='https://www.portal.example/tiendaoficial/detalle.html?" + idep + ", " + CodificarHtml(ID) + "'>" + nom_producto[0] + "</a>";
                }
                resultado += "</div>";
            }
            return resultado;
        }
    }
}
