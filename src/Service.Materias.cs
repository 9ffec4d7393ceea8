/*
 * Turns subject data from the database classes into HTML fragments for a study-plan page and a
 * descriptive-card page. The two plan methods each fetch a list for an id and a type and pack
 * every record into a string, with '$' between fields and '&' between records. They then split
 * that string back apart by index: materias_posgrado emits a grid of semesters against axes, and
 * materias_pregrado emits a credit summary and level tables. Cartas_Descriptivas renders one
 * detail block per card returned for an id. Links point to Cartas_Descriptivas.html with the card
 * id as the query string. The methods share no state; each builds its string locally and returns
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Portal_Institucional.Class;
using Newtonsoft.Json;

namespace Portal_Institucional
{
    public partial class Service : IService
    {
        /// <summary>
        /// Returns the posgrado grid as HTML, or the bare text "No Tiene Ejes". It needs at least
        /// one record. Fields must not contain '$', '&amp;' or '?', because those characters are
        /// used as separators below. Nombre holds the display name and the card id joined by '/'.
        /// </summary>
        public string materias_posgrado(string id,string tipo) 
        {

            string Salida = "";

            List<materias_posgrado> lista_materias = new List<materias_posgrado>();
            materias_posgradoBD materias = new materias_posgradoBD();

            // NECESITO UNA LISTA CON CADA UNO DE LOS EJES; CON CADA MATERIA WACHIN; Y CON CADA CREDITO 
            lista_materias = materias.Obtener_materias_posgrado(id,tipo);

            // Each record becomes "Nombre$Tipo$Creditos$Semestre$Eje$Aprobada&", so later code
            // reads fields by position: d[0] name, d[2] credits, d[3] semester, d[4] axis, d[5]
            // status. For example, one subject gives "Álgebra/12$Obligatoria$8$1$Conceptual$3&".
            foreach (materias_posgrado datos in lista_materias) 
            {
               
                //AGREGO LA CADENA PARA SEPARAR EL NOMBRE DE LA MATERIA CON SU ID DE CARTAS DESCRIPTIVAS
                Salida += datos.Nombre;   
                
                Salida += "$";
                
                //AGREGO LA CADENA  PARA SEPARAR EL TIPO DE MATERIA Y LOS CREDITOS DE ESA MATERIA
                Salida += datos.Tipo;

                Salida += "$";

                Salida += datos.Creditos;

                Salida += "$";

                Salida += datos.Semestre;

                Salida += "$";

                Salida += datos.Eje;

                Salida += "$";

                Salida += datos.Aprobada;

                Salida += "&";
            }
            // Drops the final '&' so the split yields no empty trailing record. With an empty list
            // Salida is "", and Substring(0, -1) throws ArgumentOutOfRangeException, so at least
            // one record is required.
            Salida = Salida.Substring(0, Salida.Length - 1);

            string[] registros = Salida.Split('&');
            string eje = "";
            string semestre = "";
            // Collects the distinct axis names in first-seen order as "A$B$C$". Contains tests for
            // a substring of the whole accumulated string, so a name found inside an earlier one
            // counts as already present. For example, "Eje" is skipped once "Eje Terminal$" is
            // stored.
            for (int i=0; i <= registros.Length - 1; i++)
            {
               string a = registros[i];
               string[] d = a.Split('$');

                if (eje.Contains(d[4]))
                {
                    continue;
                }
                else
                {
                    eje += d[4];
                    eje += "$";
                }
            }
            // Removes the trailing '$' so the split produces no empty axis name.
            eje = eje.Substring(0,eje.Length-1);
            string[] cont_eje = eje.Split('$');
            // Reorders columns by swapping: any conceptual axis goes to index 0 and any
            // methodological one to index 1, and the rest keep their relative positions where
            // possible. Trace for ["Investigación","Metodológico","Conceptual"]: q=1 is already in
            // place; q=2 swaps with 0, giving ["Conceptual","Metodológico","Investigación"]. The
            // element swapped into position q is not re-examined.
            for (int q = 0; q < cont_eje.Length; q++)
            {
                if (cont_eje[q].Contains("conceptual") || cont_eje[q].Contains("Conceptual")) {
                    // Already first, so nothing moves.
                    if(q == 0)
                    {

                    }
                    else
                    {
                        string nuevo = cont_eje[0];
                        cont_eje[0] = cont_eje[q];
                        cont_eje[q] = nuevo;
                    }
                }
                // The four spellings cover the accented and unaccented forms, with and without a
                // capital letter; other casings do not match.
                if (cont_eje[q].Contains("Metodológico") || cont_eje[q].Contains("Metodologico") || cont_eje[q].Contains("metodológico") || cont_eje[q].Contains("metodologico"))
                {
                    if (q == 1)
                    {

                    }
                    else
                    {
                        string nuevo = cont_eje[1];
                        cont_eje[1] = cont_eje[q];
                        cont_eje[q] = nuevo;
                    }
                }
            }
            // Rebuilds eje in the new order. From here eje fixes the column order for both the
            // header and every semester row.
            eje = "";
            for (int q = 0; q < cont_eje.Length; q++)
            {
               eje = eje + cont_eje[q] + "$";
            }
            eje = eje.Substring(0, eje.Length - 1);

            // Gathers distinct semester values with the same Contains test used for axes. Only the
            // count of this list is used afterwards, as num_semestres.
            for (int i = 0; i <= registros.Length - 1; i++)
            {
               string a = registros[i];
               string[] d = a.Split('$');

                if (semestre.Contains(d[3]))
                {
                    continue;
                }
                else
                {
                    semestre += d[3];
                    semestre += "$";
                }
            }
            semestre = semestre.Substring(0, semestre.Length - 1);


            string[] semestres = semestre.Split('$');
            int num_semestres = semestres.Length;
            string[] ejes = eje.Split('$');
            int num_ejes = ejes.Length;
            // Creates one bucket per axis, in column order, to hold that axis's subjects; each
            // bucket starts as an empty string.
            string[] materias_por_eje = new string[num_ejes];
            for (int q = 0; q <= ejes.Length - 1; q++)
            {
                materias_por_eje[q] = "";
            }
            // Appends every record to the bucket of its axis, matched by exact equality, as
            // "Nombre$Creditos$Semestre$Aprobada&". In the grid code the fields are then campos[0]
            // name, campos[1] credits, campos[2] semester and campos[3] status.
            for (int i = 0; i <= registros.Length - 1; i++)
            {
                string a = registros[i];
                string[] d = a.Split('$');

                for (int u = 0; u <= ejes.Length - 1; u++)
                {
                    if (d[4] == ejes[u])
                    {
                        materias_por_eje[u] += d[0];
                        materias_por_eje[u] += "$";
                        materias_por_eje[u] += d[2];
                        materias_por_eje[u] += "$";
                        materias_por_eje[u] += d[3];
                        materias_por_eje[u] += "$";
                        materias_por_eje[u] += d[5];
                        materias_por_eje[u] += "&";
                    }
                }
            }

            // Builds "?A?bucketA?B?bucketB". Splitting that on '?' gives ["", "A", bucketA, "B",
            // bucketB], so axis names sit at odd indexes and each bucket follows its name at the
            // next even index.
            string cadena_ejes = "";

            for (int p = 0; p <= ejes.Length - 1; p++)
            {
                cadena_ejes += "?";
                cadena_ejes += ejes[p];
                cadena_ejes += "?";
                cadena_ejes += materias_por_eje[p];
            }

            string[] ejes_y_materias = cadena_ejes.Split('?');

            string[] titulos_ejes = eje.Split('$');
            string imprime = "";
            // Header row: a fixed "Semestre" cell, then one encoded cell per axis in column order.
            // The id 'ejes' is the target of the media rule appended at the end.
            imprime += "<div id='ejes' class='row' style='text-align: center;'>";
            imprime += "<div class='col-md-2 fondo_azul padding' style='color: white;'>";
            imprime += "<p style='padding: 8% !important;font-size: 20px;'>Semestre</p>";
            imprime += "</div>";
            for (int n = 0; n <= titulos_ejes.Length- 1; n++)
            {
                imprime += "<div class='col-md-2 fondo_azul padding' style='color: white;'>";
                imprime += "<p style='padding: 8% !important;font-size: 17px;'>"+ WebUtility.HtmlEncode(titulos_ejes[n]) + "</p>";
                imprime += "</div>";
            }
            imprime += "</div>";
            // Rows are numbered 1 to the count of distinct semesters. A subject appears only when
            // its Semestre text equals r.ToString(). Semesters are therefore expected to run 1, 2,
            // 3 without gaps; for example, a value "01" never equals "1".
            for (int r = 1; r <= num_semestres; r++)
            {
                
                imprime += "<div class='row'>";
                imprime += "<div class='col-md-2 fondo_azul padding' style='color: white; text-align:center;display:flex; flex-direction:column; justify-content:center;margin-top: 12px;margin-bottom: 12px;'>";
                imprime += "<p>Semestre " + r + "</p>";
                imprime += "</div>";
                // Each column cell lists every subject of that axis for the row's semester, so a
                // cell can hold several subjects or none.
                string[] columnas_ejes = eje.Split('$');
                for (int mm = 0; mm <= columnas_ejes.Length -1; mm++)
                {
                    imprime += "<div class='col-md-2 padding'>";


                    // k starts at 2 and advances by two, the loop increment plus the k++ at the
                    // end of the body, so it visits only buckets; ejes_y_materias[k-1] is the
                    // bucket's axis name. Every bucket is scanned for every cell, and the name
                    // comparison keeps only the column's own bucket.
                    for (int k = 2; k <= ejes_y_materias.Length - 1; k++)
                    {
                        string materias_eje = ejes_y_materias[k];
                        string[] lista_materias_eje = materias_eje.Split('&');
                        // Stops at Length-2 because each bucket ends with '&', which leaves an
                        // empty last element after the split.
                        for (int l = 0; l <= lista_materias_eje.Length - 2; l++)
                        {
                            string materia = lista_materias_eje[l];
                            string[] campos = materia.Split('$');
                            string semestre_materia = campos[2];
                            if (semestre_materia == r.ToString() && columnas_ejes[mm]== ejes_y_materias[k-1])
                            {
                                string nombre_carta = campos[0];
                                // Splits the stored name on '/': index 0 is the text shown, and
                                // index 1 is the card id placed in the link query string.
                                string[] nombre_y_carta = nombre_carta.Split('/');

                                // A subject becomes a link to its card when its status is "3" or
                                // when tipo is "todas"; otherwise the name is shown as plain text.
                                // Credits are shown in both cases.
                                if(campos[3] == "3" || tipo== "todas")
                                {
                                    imprime +=  "<div class='fondo_gris' style='color:black; padding: 8% !important; margin: 1%; border: #707070 solid 0.1em;font-size: 14px;padding: 1%;margin-bottom: 4%;'><a href='Cartas_Descriptivas.html?"+ WebUtility.HtmlEncode(nombre_y_carta[1])+ "'>" + WebUtility.HtmlEncode(nombre_y_carta[0]) + "</a><p style='margin-bottom: 0;'> ("+ WebUtility.HtmlEncode(campos[1])+" Créditos ) </p></div>";
                                }
                                else
                                {
                                    imprime += "<div class='fondo_gris' style='color:black; padding: 8% !important; margin: 1%; border: #707070 solid 0.1em;font-size: 14px;padding: 1%;margin-bottom: 4%;'><p>" + WebUtility.HtmlEncode(nombre_y_carta[0])+ "</p><p style='margin-bottom: 0;'> (" + WebUtility.HtmlEncode(campos[1])+" Créditos ) </p></div>";
                                }
                                 
                            }
                        }
                        // This second increment pairs with the loop's own, keeping k on bucket
                        // indexes.
                        k++;
                    }
                    imprime += "</div>";
                }
                    imprime += "</div>";
            }
            // Hides the header row on screens 992px wide or narrower. The semester rows stay
            // visible.
            imprime += "<style>@media only screen and (max-width: 992px) { div#ejes { display: none; }}</style>";
            // When every record carries the axis "No Tiene Ejes", eje ends up exactly that text,
            // and it is returned instead of the grid. The grid HTML is still built before this
            // check.
            if(eje == "No Tiene Ejes")
            {
                return eje;
            }
            else
            {
                return imprime;
            }
        }

        /// <summary>
        /// Returns HTML with a credit summary followed by four tables: beginner, intermediate and
        /// advanced obligatory subjects, then electives. tipo is passed to the data layer and also
        /// decides what an empty level shows. "1" shows a missing-capture message, any other value
        /// shows an empty table, and "todas" links every subject.
        /// </summary>
        public string materias_pregrado(string id,string tipo) 
        {

            // Each of the four accumulators stores records as
            // "Nombre$Creditos$id_carta_descriptiva$Nivel$Aprobada&". After the split, aspas[0] is
            // the name, [1] the credits, [2] the card id, [3] the level and [4] the status.
            string principiante = "";
            string intermedio = "";
            string avanzado = "";
            string optativas = "";
            string plan = "";
            // Acts as a flag so the credit summary is written once, from the first record only.
            int mas = 0;

            List<materias_pregrado> lista_materias = new List<materias_pregrado>();
            materias_pregradoBD materias = new materias_pregradoBD();

            lista_materias = materias.Obtener_materias_pregrado(id,tipo);

            foreach (materias_pregrado datos in lista_materias)
            {
                // Creditos_Obligatorios holds '#'-separated totals: [0] total, [1] obligatory, [2]
                // elective. For example, "120#90#30" lists 90 obligatory, 30 elective and 120
                // total, in that order. It needs at least two '#' characters.
                if (mas == 0)
                {
                    plan += "<br><br>";
                    string creditos = datos.Creditos_Obligatorios;
                    string[] creditos_plan = creditos.Split('#');
                    plan += "<ul>";
                    plan += "<li><b>Créditos Obligatorios: </b>" + WebUtility.HtmlEncode(creditos_plan[1]) + " </li>";
                    plan += "<li><b>Créditos Optativos: </b>" + WebUtility.HtmlEncode(creditos_plan[2]) + " </li>";
                    plan += "<li><b>Créditos Totales: </b>" + WebUtility.HtmlEncode(creditos_plan[0]) + " </li>";
                    plan += "</ul>";
                    mas++;
                }
                // COMPRUEBO SI LA MATERIA ES OBLIGATORIA O NO 
                if (datos.Nivel.Contains("Principiante") && datos.Tipo_Materia.Contains("OBLIGATORIA"))
                {

                    // Beginner obligatory subjects are de-duplicated by name. The "&" prefix
                    // anchors the match to the start of a record, so "Cálculo" is found in
                    // "Cálculo$8$…&" but not inside "Pre-Cálculo$…". Level and type are matched
                    // with case-sensitive Contains.
                    if (("&" + principiante).Contains("&" + datos.Nombre + "$"))
                    {
                        continue;
                    }
                    else
                    {
                        //AGREGO LA CADENA PARA SEPARAR EL NOMBRE DE LA MATERIA CON SU ID DE CARTAS DESCRIPTIVAS
                        principiante += datos.Nombre;

                        principiante += "$";

                        //AGREGO LA CADENA  PARA SEPARAR EL TIPO DE MATERIA Y LOS CREDITOS DE ESA MATERIA
                        principiante += datos.Creditos;

                        principiante += "$";

                        principiante += datos.id_carta_descriptiva;

                        principiante += "$";

                        principiante += datos.Nivel;

                        principiante += "$";

                        principiante += datos.Aprobada;

                        principiante += "&";
                    }
                }
                else if (datos.Nivel.Contains("Intermedio") && datos.Tipo_Materia.Contains("OBLIGATORIA"))
                {


                        // Intermediate and advanced records are appended without a name check, so
                        // a repeated record appears twice in its table.
                        intermedio += datos.Nombre;

                        intermedio += "$";

                        //AGREGO LA CADENA  PARA SEPARAR EL TIPO DE MATERIA Y LOS CREDITOS DE ESA MATERIA
                        intermedio += datos.Creditos;

                        intermedio += "$";

                        intermedio += datos.id_carta_descriptiva;

                        intermedio += "$";

                        intermedio += datos.Nivel;

                        intermedio += "$";

                        intermedio += datos.Aprobada;

                        intermedio += "&";
                    
                }
                else if (datos.Nivel.Contains("Avanzado") && datos.Tipo_Materia.Contains("OBLIGATORIA"))
                {


                        avanzado += datos.Nombre;

                        avanzado += "$";

                        //AGREGO LA CADENA  PARA SEPARAR EL TIPO DE MATERIA Y LOS CREDITOS DE ESA MATERIA
                        avanzado += datos.Creditos;

                        avanzado += "$";

                        avanzado += datos.id_carta_descriptiva;

                        avanzado += "$";

                        avanzado += datos.Nivel;

                        avanzado += "$";

                        avanzado += datos.Aprobada;

                        avanzado += "&";
                    
                }
                else
                {

                        // Every record that is not obligatory at one of the three levels lands
                        // here. That includes obligatory subjects whose Nivel text names none of
                        // the three levels.
                        optativas += datos.Nombre;

                        optativas += "$";

                        //AGREGO LA CADENA  PARA SEPARAR EL TIPO DE MATERIA Y LOS CREDITOS DE ESA MATERIA
                        optativas += datos.Creditos;

                        optativas += "$";

                        optativas += datos.id_carta_descriptiva;

                        optativas += "$";

                        optativas += datos.Nivel;

                        optativas += "$";

                        optativas += datos.Aprobada;

                        optativas += "&";
                }
            }

            // Splits each group on '&' and HTML-encodes every record string. Encoding leaves '$'
            // unchanged, so the later field split still works. The trailing '&' leaves an empty
            // last element, so a group with n subjects has n+1 entries and an empty group has
            // exactly 1.
            string[] materias_principiante = principiante.Split('&').Select(s => WebUtility.HtmlEncode(s)).ToArray();
            string[] materias_intermedio = intermedio.Split('&').Select(s => WebUtility.HtmlEncode(s)).ToArray();
            string[] materias_avanzado = avanzado.Split('&').Select(s => WebUtility.HtmlEncode(s)).ToArray();
            string[] materias_optativas = optativas.Split('&').Select(s => WebUtility.HtmlEncode(s)).ToArray();

            // For tipo "1", an empty beginner group produces a message and no table. Any other
            // tipo always produces the table, which may hold only the header.
            if (tipo == "1")
            {
                if (materias_principiante.Length == 1)
                {
                    plan += "<p>Falta Capturar Materias Nivel Principiante</p>";
                }
                else
                {
                    
                    plan += "<br><br>";
                    
                    plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                    plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Principiante</b></td></tr>";
                    plan += "<tr class='fondo_azul texto8'>";
                    plan += "<th> Materia </th>";
                    plan += "<th> Créditos </th>";
                    plan += "</tr>";
                    
                    // Stops at Length-2 to skip the empty element left by the trailing '&'.
                    for (int i = 0; i <= materias_principiante.Length - 2; i++)
                    {
                        
                        string materia = materias_principiante[i];
                        string[] aspas = materia.Split('$');
                        
                        plan += "<tr>";
                        // Links to the card when the status is "3" or "2", or when tipo is
                        // "todas"; the card id goes into the query string. The grid method links
                        // only status "3".
                        if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                        { 
                            plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                        }else { 
                            plan += "<td>" + aspas[0] + "</td>";
                        }
                        plan += "<td>" + aspas[1] + "</td>";
                        plan += "</tr>";
                    }
                    plan += "</table>";
                }
            }
            else
            {
               
                
                // Same beginner table as the tipo "1" branch, rendered even when the group is
                // empty.
                plan += "<br><br>";
                
                plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Principiante</b></td></tr>";
                plan += "<tr class='fondo_azul texto8'>";
                plan += "<th> Materia </th>";
                plan += "<th> Créditos </th>";
                plan += "</tr>";
                for (int i = 0; i <= materias_principiante.Length - 2; i++)
                {
                    string materia = materias_principiante[i];
                    string[] aspas = materia.Split('$');
                    
                    plan += "<tr>";
                    if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                    {
                        plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                    }
                    else
                    {
                        plan += "<td>" + aspas[0] + "</td>";
                    }
                    plan += "<td>" + aspas[1] + "</td>";
                    plan += "</tr>";
                }
                plan += "</table>";
            }

            // The intermediate block repeats the beginner logic with its own message and title.
            if (tipo == "1")
            {
                if (materias_intermedio.Length == 1)
                {
                    plan += "<p>Falta Capturar Materias Nivel Intermedio</p>";
                }
                else
                {
                    
                    
                    plan += "<br><br>";
                    
                    plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                    plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Intermedio</b></td></tr>";
                    plan += "<tr class='fondo_azul texto8'>";
                    plan += "<th> Materia </th>";
                    plan += "<th> Créditos </th>";
                    plan += "</tr>";
                    for (int i = 0; i <= materias_intermedio.Length - 2; i++)
                    {
                        string materia = materias_intermedio[i];
                        string[] aspas = materia.Split('$');
                        
                        plan += "<tr>";
                        if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                        {
                            plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                        }
                        else
                        {
                            plan += "<td>" + aspas[0] + "</td>";
                        }
                        plan += "<td> " + aspas[1] + " </td>";
                        plan += "</tr>";
                    }
                    plan += "</table>";
                }
            }
            else
            {
                

                plan += "<br><br>";
               
                plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Intermedio</b></td></tr>";
                plan += "<tr class='fondo_azul texto8'>";
                plan += "<th> Materia </th>";
                plan += "<th> Créditos </th>";
                plan += "</tr>";
                for (int i = 0; i <= materias_intermedio.Length - 2; i++)
                {
                    string materia = materias_intermedio[i];
                    string[] aspas = materia.Split('$');
                    
                    plan += "<tr>";
                    if (aspas[4] == "3" || aspas[4] == "2" ||tipo == "todas")
                    {
                        plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                    }
                    else
                    {
                        plan += "<td>" + aspas[0] + "</td>";
                    }
                    plan += "<td> " + aspas[1] + " </td>";
                    plan += "</tr>";
                }
                plan += "</table>";
            }

            // The advanced block follows the same pattern as the intermediate one.
            if (tipo == "1")
            {
                if (materias_avanzado.Length == 1)
                {
                    plan += "<p>Falta Capturar Materias Nivel Avanzado</p>";
                }
                else
                {
                    
                   
                    plan += "<br><br>";
                    
                    plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                    plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Avanzado</b></td></tr>";
                    plan += "<tr class='fondo_azul texto8'>";
                    plan += "<th> Materia </th>";
                    plan += "<th> Créditos </th>";
                    plan += "</tr>";
                    for (int i = 0; i <= materias_avanzado.Length - 2; i++)
                    {
                        string materia = materias_avanzado[i];
                        string[] aspas = materia.Split('$');
                        
                        plan += "<tr>";
                        if (aspas[4] == "3" || aspas[4] == "2" ||tipo == "todas")
                        {
                            plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                        }
                        else
                        {
                            plan += "<td>" + aspas[0] + "</td>";
                        }
                        plan += "<td> " + aspas[1] + " </td>";
                        plan += "</tr>";
                    }
                    plan += "</table>";
                }
            }
            else
            {
               
                
                plan += "<br><br>";
                
                plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>Nivel Avanzado</b></td></tr>";
                plan += "<tr class='fondo_azul texto8'>";
                plan += "<th> Materia </th>";
                plan += "<th> Créditos </th>";
                plan += "</tr>";
                for (int i = 0; i <= materias_avanzado.Length - 2; i++)
                {
                    string materia = materias_avanzado[i];
                    string[] aspas = materia.Split('$');
                    
                    plan += "<tr>";
                    if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                    {
                        plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                    }
                    else
                    {
                        plan += "<td>" + aspas[0] + "</td>";
                    }
                    plan += "<td> " + aspas[1] + " </td>";
                    plan += "</tr>";
                }
                plan += "</table>";
            }

            // In the electives block, the trailing line breaks follow the table only; an empty
            // group under tipo "1" adds just the message.
            if (tipo == "1")
            {
                if (materias_optativas.Length == 1)
                {
                    plan += "<p>Falta Capturar Materias Optativas</p>";
                }
                else
                {
                    
                   
                    plan += "<br><br>";
                    
                    plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                    plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>OPTATIVAS</b></td></tr>";
                    plan += "<tr class='fondo_azul texto8'>";
                    plan += "<th> Materia </th>";
                    plan += "<th> Créditos </th>";
                    plan += "</tr>";
                    for (int i = 0; i <= materias_optativas.Length - 2; i++)
                    {
                        string materia = materias_optativas[i];
                        string[] aspas = materia.Split('$');
                        
                        plan += "<tr>";
                        if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                        {
                            plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                        }
                        else
                        {
                            plan += "<td>" + aspas[0] + "</td>";
                        }
                        plan += "<td> " + aspas[1] + " </td>";
                        plan += "</tr>";
                    }
                    plan += "</table>";
                    
                    plan += "<br><br>";
                }
            }
            else
            {
                
               
                plan += "<br><br>";
               
                plan += "<table cellspacing='5' cellpadding='5' border='1' width='60%' align='center'>";
                plan += "<tr><td colspan='2' align='center' class='titulo_serv'><b>OPTATIVAS</b></td></tr>";
                plan += "<tr class='fondo_azul texto8'>";
                plan += "<th> Materia </th>";
                plan += "<th> Créditos </th>";
                plan += "</tr>";
                for (int i = 0; i <= materias_optativas.Length - 2; i++)
                {
                    string materia = materias_optativas[i];
                    string[] aspas = materia.Split('$');
                    
                    plan += "<tr>";
                    if (aspas[4] == "3" || aspas[4] == "2" || tipo == "todas")
                    {
                        plan += "<td><a href='/oferta/Cartas_Descriptivas.html?" + aspas[2] + "'>" + aspas[0] + "</a></td>";
                    }
                    else
                    {
                        plan += "<td>" + aspas[0] + "</td>";
                    }
                    plan += "<td> " + aspas[1] + " </td>";
                    plan += "</tr>";
                }
                plan += "</table>";
                
                plan += "<br><br>";
            }

            // With an empty list, no summary is written, because the summary is produced inside
            // the loop. The result then holds only the messages or empty tables.
            return plan;
        }

        /// <summary>
        /// Returns an empty string; it reads no data.
        /// </summary>
        public string prueba_materias() 
        {
            string Salida = "";

            return Salida;
        }

        //CARTAS DESCRIPTIVAS 

        public string Cartas_Descriptivas( string id) 
        {

            // Collects one full detail block per card returned for id; an empty list yields "".
            string Salida = "";

            // The en-US TextInfo is built with useUserOverride false, so ToUpper below applies
            // that culture's casing regardless of the server's culture settings.
            System.Globalization.TextInfo textoElegante = new System.Globalization.CultureInfo("en-US", false).TextInfo;

            List<Cartas_Descriptivas> lista_cartas = new List<Cartas_Descriptivas>();
            Cartas_DescriptivasBD cartas = new Cartas_DescriptivasBD();

            lista_cartas = cartas.Obtener_Cartas_Descriptivas(id);

            foreach (Cartas_Descriptivas datos in lista_cartas)
            {
                // The hours shown are theory plus practice; for example, 3 and 2 give 5.
                decimal Hteorica= Convert.ToDecimal(datos.Horas_Teoria);
                decimal Hpratica = Convert.ToDecimal(datos.Horas_Practica);
                decimal total = Hteorica + Hpratica;
                // Hidden, centered copies of the name and key are written before the visible
                // copies in the left panel, so both versions are present in the markup.
                Salida += "<p class='robs' id='nommatcenter' style='color: #114C91;font-size:24px;text-align: center;display: none;margin-bottom: 0;'>"+WebUtility.HtmlEncode(datos.Nombre)+"</p>";
                Salida += "<p class='robs' id='nomclacenter' style='color: #114C91; font-size: 24px;text-align: center;display: none;'>"+WebUtility.HtmlEncode(datos.Clave_Materia)+"</p>";
                Salida += "<div class='row'>";
                Salida += "<div style='width: 28%;padding: 1%;padding-top: 0;' id='izq'>";
                Salida += "<div style='background-color: rgba(0,0,0,.03); padding: 5%; padding-top: 0.3%;margin-left: 5%;margin-right: 7%;box-shadow: 0 4px 8px 0 rgb(0 0 0 / 10%), 0 6px 20px 0 rgb(0 0 0 / 10%);'>";
                Salida += "<p class='robs' id='nommat' style='color: #114C91; font-size: 24px;'>"+ WebUtility.HtmlEncode(datos.Nombre) + "</p>";
                Salida += "<p class='robs' id='nomcla' style='color: #114C91; font-size: 24px;'>" + WebUtility.HtmlEncode(datos.Clave_Materia) + "</p>";
                Salida += "<hr style='color: grey;'>";
                // The left panel lists the five section titles that the right panel renders in the
                // same order.
                Salida += "<p class='rob' style='font-size: 17px;'>I. Identificadores de la asignatura</p>";
                Salida += "<p class='rob' style='font-size: 17px;'>II. Ubicación</p>";
                Salida += "<p class='rob' style='font-size: 17px;'>III. Antecedentes</p>";
                Salida += "<p class='rob' style='font-size: 17px;'>IV. Propósitos Generales</p>";
                Salida += "<p class='rob' style='font-size: 17px;'>V. Compromisos Formativos</p>";
                // The printer icon calls a client-side imprime() function, and the back link
                // returns with history.back().
                Salida += "<div><span onclick='imprime()' style='cursor: pointer;'><img src='/oferta/documentos/impresora.png' style='width: 18%;'></span><a href='javascript: history.back();' style='float: right;margin-top: 2%;'><i class='fa fa-angle-left' style='vertical-align: middle;'></i> <span class='rob'>regresar</span></a></div>";
                Salida += "</div>";
                Salida += "</div>";
                Salida += "<div style='width: 70%;border: solid 1px #e7e2e2;' id='der'>";
                Salida += "<div class='fondo_azul rob' style='color: white;'><p style='font-size: 25px;margin-left: 1%;'> I. Identificadores de la asignatura</p></div>";
                Salida += "<div class='row'>";
                Salida += "<div style='width:50%'>";
                Salida += "<ul>";
                // Identifier values are uppercased with the en-US TextInfo and then HTML-encoded.
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Materia: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Nombre)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Instituto: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Instituto)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Departamento: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.ID_Departamento)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Programa: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.ID_Programa)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Clave: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Clave_Materia)) + "</span></li>";
                Salida += "</ul>";
                Salida += "</div>";
                Salida += "<div style='width:50%'>";
                Salida += "<ul>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Carácter: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Caracter)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Nivel Estudio: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Nivel_estudio)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Tipo: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Tipo)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Horas: <span style='color:black'>" + total + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Nivel Matería: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Nivel)) + "</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Modalidad: <span style='color:black'>" + WebUtility.HtmlEncode(textoElegante.ToUpper(datos.Modalidad)) +"</span></li>";
                Salida += "<li class='rob' style='color: #1561b7;font-size: 18px;font-weight: 100!important;margin-bottom: 1%;'>Créditos: <span style='color:black'>" + datos.Creditos +"</span></li>";
                Salida += "</ul>";
                Salida += "</div>";
                Salida += "</div>";
                Salida += "<div class='fondo_azul rob' style='color: white;'><p style='font-size: 25px;margin-left: 1%;margin-bottom: 0;'> II. Ubicación</p></div>";
                // Materias_Ubicacion holds entries ended by '?', each with '#'-separated fields:
                // [0] section ("Antecedente" or "Subsecuente"), [1] text shown before the dash,
                // [2] subject name, [3] card id, [4] status. The loop stops at Length-2 to drop
                // the empty element after the final '?'.
                string ubicacion = datos.Materias_Ubicacion;
                string[] separa1 = ubicacion.Split('?');
                Salida += "<div class='row' style='border-bottom: solid #bfbfbf 1px;'>";
                Salida += "<div class='col-md-12' style='padding: 0;'>";
                // seccion tracks headings: 0 means none printed, 1 means Antecedente printed, 2
                // means Subsecuente printed. Each heading prints once, so entries are expected
                // grouped with Antecedente first. For example, A, A, S gives heading, item, item,
                // heading, item; an Antecedente after a Subsecuente gets no new heading.
                int seccion = 0;
                for(int k=0;k<= separa1.Length - 2; k++)
                {
                    string detalles = separa1[k];
                    string[] separa = detalles.Split('#');
                    if (seccion == 0 && separa[0] == "Antecedente")
                    {
                        Salida += "<p style='margin-top:1rem; color:#114c91;font-size:18px;margin-left: 2%;font-weight: 500;'>Antecedente</p>";
                        seccion = 1;
                    }
                    if (seccion == 1 && separa[0] == "Subsecuente")
                    {
                        Salida += "<p style='margin-top:1rem; color:#114c91;font-size:18px;margin-left: 2%;font-weight: 500;'>Subsecuente</p>";
                        seccion = 2;
                    }
                    // Covers a list that starts directly with Subsecuente entries, with no
                    // Antecedente before them.
                    if(seccion == 0 && separa[0] == "Subsecuente")
                    {
                        Salida += "<p style='margin-top:1rem; color:#114c91;font-size:18px;margin-left: 2%;font-weight: 500;'>Subsecuente</p>";
                        seccion = 2;
                    }
                    // Status "3" turns the subject name into an absolute link to its card; any
                    // other status shows a black label.
                    if (separa[4] == "3")
                    {
                        Salida += "<ul style='margin-top:1rem; color:#114c91;'><li>" + WebUtility.HtmlEncode(separa[1]) + " - <a href ='https://www.portal.example/oferta/Cartas_Descriptivas.html?" + WebUtility.HtmlEncode(separa[3]) + "' > " + WebUtility.HtmlEncode(separa[2]) + "</a></li></ul>";
                    }
                    else {
                        Salida += "<ul style='margin-top:1rem; color:#114c91;'><li>" + WebUtility.HtmlEncode(separa[1]) + " - <label style='color: black;'> " + WebUtility.HtmlEncode(separa[2]) + "</label></li></ul>";
                    }
                }
                Salida += "</div>";
                Salida += "</div>";
                Salida += "<div class='fondo_azul rob' style='color: white;'><p style='font-size: 25px;margin-left: 1%;'> III. Antecedentes</p></div>";
                Salida += "<div class='row'>";
                Salida += "<div style='width:100%'>";
                Salida += "<p style='color: #114c91;margin-left: 2%;font-weight: 500;font-size: 18px;'>Conocimientos</p>";
                Salida += "<ul>";
                // Sections III to V each write one field per list item.
                Salida += "<li><span class='rob' style='color:black;'>"+datos.Antedecentes_Conocimiento+"</span></li>";
                Salida += "</ul>";
                Salida += "<p style='color: #114c91;margin-left: 2%;font-weight: 500;font-size: 18px;'>Habilidades</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black;'>" + datos.Antedecentes_Habilidades + "</span></li>";
                Salida += "</ul>";
                Salida += "<p style='color: #114c91;margin-left: 2%;font-weight: 500;font-size: 18px;'>Actitudes y Valores</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black;'>" + datos.Antedecentes_Actitudes + "</span></li>";
                Salida += "</ul>";
                Salida += "</div>";
                Salida += "</div>";
                Salida += "<div class='fondo_azul rob' style='color: white;'><p style='font-size: 25px;margin-left: 1%;'> IV. Propósitos Generales</p></div>";
                Salida += "<div class='rob' style='color:black;padding: 1%;'>" + datos.Propositos_Generales + "</div>";
                Salida += "<div class='fondo_azul rob' style='color: white;'><p style='font-size: 25px;margin-left: 1%;'> V. Compromisos Formativos</p></div>";
                Salida += "<div class='row'>";
                Salida += "<div style='width:50%;margin-bottom: 1%;border-right: solid 1px;padding: 1%;'>";
                Salida += "<p style='color:#114c91;font-weight: 500;font-size: 18px;'>Conocimientos</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black'>" + datos.Compromisos_Conocimiento + "</span></li>";
                Salida += "</ul>";
                Salida += "<p style='color:#114c91;font-weight: 500;font-size: 18px;'>Habilidades</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black'>" + datos.Compromisos_Habilidades + "</span></li>";
                Salida += "</ul>";
                Salida += "</div>";
                Salida += "<div style='width:50%;margin-bottom: 1%;padding: 1%;'>";
                Salida += "<p style='color:#114c91;font-weight: 500;font-size: 18px;'>Actitudes y Valores</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black'>" + datos.Compromisos_Actitudes + "</span></li>";
                Salida += "</ul>";
                Salida += "<p style='color:#114c91;font-weight: 500;font-size: 18px;'>Problemas que puede solucionar</p>";
                Salida += "<ul>";
                Salida += "<li><span class='rob' style='color:black'>" + datos.Compromisos_Problemas + "</span></li>";
                Salida += "</ul>";
                Salida += "</div>";
                Salida += "</div>";
                Salida += "</div>";
                Salida += "</div>";
            }

            // Returns the concatenated blocks, one per card, in the order the data layer returned
            // them.
            return Salida;
        }
    }
}
