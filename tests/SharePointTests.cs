/*
 * Drives the service's list-backed operations through Servicio and checks each answer against
 * fixed expected records. Many answers are flat strings in which one character separates records
 * and '?' separates fields, so Registros cuts the records and each test reads fields by index.
 * Other answers are JSON tables or HTML strings that the tests probe with regular expressions.
 * Every test calls the running service, so it must be reachable before the tests start, and the
 * expected values only hold for the data it serves.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // The agenda (AgendaPRIVORIX*, GetAdjuntosAgendaPRIVORIX, AdjuntosAgendaPRIVORIX), ConvocatoriasPRIVORIX, the
    // library (Bases_de_datos_privorix_*, get_area_de_conocimiento, get_tipos_libro) and Avisos_Portal/geturlavisosportal:
    // lists of the three SharePoint sites, served by stubs/SharePoint from stubs/SharePoint/datos.
    public class SharePointTests
    {
        /// <summary>
        /// Cuts a flat answer into records. RemoveEmptyEntries drops the blank piece that a leading
        /// or trailing separator would leave, so an empty text gives an empty array rather than one
        /// empty record.
        /// </summary>
        static string[] Registros(string texto, char separador)
        {
            return texto.Split(separador, StringSplitOptions.RemoveEmptyEntries);
        }


        [Fact]
        public void Agenda_da_los_eventos_en_publicacion_y_filtra_por_subtipo()
        {
            // The answer is a table whose first cell holds the whole '#'-joined record string, and
            // field 5 of each record is checked against the expected names in the order served.
            string[] todos = Registros(Servicio.Json("AgendaPRIVORIX", "tipos=todos")[0][0].GetString(), '#');
            // The third name comes back with '&quest;' in place of '?', which keeps field
            // positions stable when the records are split on '?'.
            Assert.Equal(new[] { "Congreso de Investigación", "Concierto de otoño", "¿Taller abierto&quest;" }, todos.Select(r => r.Split('?')[5]));
            string[] campos = todos[0].Split('?');
            // Compares every field from index 7 to the end of the first record; index 8 is the
            // value the Congreso filter checks below.
            Assert.Equal(new[] { "Auditorio central", "1", "https://campus.example/agenda/img1.jpg", "https://campus.example/agenda/1" }, campos.Skip(7));
            // An event without image or subtype; '?' and '#' in its texts don't split it.
            Assert.Equal(new[] { "Cupo &num;1: veinte personas", "Sala 2", "5", "", "https://campus.example/agenda/5" }, todos[2].Split('?').Skip(6));

            // Only records whose field 8 is "1" survive tipos=Congreso.
            string congreso = Servicio.Json("AgendaPRIVORIX", "tipos=Congreso")[0][0].GetString();
            Assert.Equal(new[] { "1" }, Registros(congreso, '#').Select(r => r.Split('?')[8]));
            // A subtype with no events makes the first cell JSON null, not an empty string, which
            // is why ValueKind is checked here.
            Assert.Equal(JsonValueKind.Null, Servicio.Json("AgendaPRIVORIX", "tipos=Ninguno")[0][0].ValueKind);
        }

        [Fact]
        public void Agenda_de_Conecta_incluye_los_futuros_y_deja_fuera_los_vencidos()
        {
            string titulos = Servicio.Texto("AgendaPRIVORIXConectaTitulos");
            // The ids taken from each setdatosagenda call must be exactly 1, 2, 4 and 5 in that
            // order, so event 3 is not listed.
            Assert.Equal(new[] { "1", "2", "4", "5" }, Regex.Matches(titulos, @"setdatosagenda\((\d+), ").Select(m => m.Groups[1].Value));
            Assert.Contains(">Feria futura</a>", titulos);

            string cultural = Servicio.Texto("AgendaPRIVORIXConecta", "tipos=Cultural");
            // Under tipos=Cultural only events 2 and 4 get detail links.
            Assert.Equal(new[] { "2", "4" }, Regex.Matches(cultural, @"detalle\.html\?id=(\d+)'").Select(m => m.Groups[1].Value));
            Assert.Contains("<div id='aa2' class='ocultar'", cultural);
            Assert.Contains("<div id='aa1' class='ver'", Servicio.Texto("AgendaPRIVORIXConecta", "tipos=todos"));
        }

        [Fact]
        public void Adjuntos_de_la_agenda_omiten_los_reservados_y_se_entregan_en_base64()
        {
            string lista = Servicio.Texto("GetAdjuntosAgendaPRIVORIX", "id=1");
            // Each link has the form AgendaAdjuntos.html?<id>?<name>, and the Reserved_ attachment
            // is not among them.
            Assert.Equal("<a href='AgendaAdjuntos.html?1?cartel.png' target='_blank'>cartel.png</a><br>"
                + "<a href='AgendaAdjuntos.html?1?programa.pdf' target='_blank'>programa.pdf</a><br>", lista);

            // A PDF comes back as bare base64 text, while an image comes wrapped in an embed tag
            // with a data URI, so the two are checked differently.
            Assert.Equal("JVBERi0xLjQgcHJvZ3JhbWEgZGVsIGNvbmdyZXNvCg==", Servicio.Texto("AdjuntosAgendaPRIVORIX", "id=1&nombre=programa.pdf"));
            Assert.StartsWith("<embed src='data:image/png;base64,Y2FydGVsIGRlbCBjb25ncmVzbwo='", Servicio.Texto("AdjuntosAgendaPRIVORIX", "id=1&nombre=cartel.png"));
            // Asking for the reserved name returns the literal 'no tengo'.
            Assert.Equal("no tengo", Servicio.Texto("AdjuntosAgendaPRIVORIX", "id=1&nombre=Reserved_ImageAttachment_1.jpg"));
            // An event without attachments gives an empty string.
            Assert.Equal("", Servicio.Texto("GetAdjuntosAgendaPRIVORIX", "id=2"));
        }

        [Fact]
        public void Convocatorias_vigentes_por_subtipo()
        {
            // Field 4 of each record holds the name compared here. An unknown subtype gives an
            // empty string, unlike the agenda's null.
            Assert.Equal(new[] { "Becas de excelencia", "Movilidad estudiantil" }, Registros(Servicio.Texto("ConvocatoriasPRIVORIX", "tipos=todos"), '#').Select(r => r.Split('?')[4]));
            string[] becas = Registros(Servicio.Texto("ConvocatoriasPRIVORIX", "tipos=Becas"), '#');
            Assert.Equal(new[] { "Becas de excelencia" }, becas.Select(r => r.Split('?')[4]));
            // Field 8 of the filtered record holds its image URL.
            Assert.Equal("https://campus.example/convocatorias/1.png", becas[0].Split('?')[8]);
            Assert.Equal("", Servicio.Texto("ConvocatoriasPRIVORIX", "tipos=Ninguno"));
        }

        [Fact]
        public void Bases_de_datos_de_la_biblioteca()
        {
            string libres = Servicio.Filas("Bases_de_datos_privorix_libres");
            Assert.Contains("<span class='texto5'>Repositorio de tesis &amp; datos</span>", libres);
            // Names come back HTML-encoded, with '&' as &amp; and accented letters and brackets as
            // numeric entities.
            Assert.Contains("<span>Tesis &lt;de&gt; la regi&#243;n &#91;1990-2024&#93;</span>", libres);

            // Active journals only, four to a row, by any of their areas.
            JsonElement revistas = Servicio.Json("Bases_de_datos_privorix_revistas", "area=todos");
            Assert.Equal(2, revistas.GetArrayLength());
            Assert.Equal(4, Regex.Matches(revistas[0][0].GetString(), "class='texto5'").Count);
            // ToString covers the whole JSON text, so no row may mention the suspended journal.
            Assert.DoesNotContain("Suspendida", revistas.ToString());
            string humanidades = Servicio.Filas("Bases_de_datos_privorix_revistas", "area=Humanidades");
            Assert.Equal(new[] { "Historia Hoy", "Letras del Norte" }, Regex.Matches(humanidades, "class='texto5'>([^<]*)<").Select(m => m.Groups[1].Value));
            // General matches five journals, spread over more than one row and joined again by
            // Filas.
            Assert.Equal(5, Regex.Matches(Servicio.Filas("Bases_de_datos_privorix_revistas", "area=General"), "class='texto5'").Count);

            string textos = Servicio.Filas("Bases_de_datos_privorix_libros", "area=Texto");
            Assert.Equal(new[] { "C&#225;lculo diferencial", "&#193;lgebra lineal" }, Regex.Matches(textos, "class='texto5'>([^<]*)<").Select(m => m.Groups[1].Value));
            Assert.Contains("<span>978-0-00-000001-1</span>", textos);
            // Álgebra lineal is listed under both Texto and Consulta.
            Assert.Contains("class='texto5'>&#193;lgebra lineal<", Servicio.Filas("Bases_de_datos_privorix_libros", "area=Consulta"));
            // An unknown area gives an empty array.
            Assert.Equal(0, Servicio.Json("Bases_de_datos_privorix_libros", "area=Ninguno").GetArrayLength());

            Assert.Contains("revistas_periodicos.html?Humanidades'>Humanidades</a>", Servicio.Texto("get_area_de_conocimiento"));
            // The book-type menu has exactly three dropdown items.
            Assert.Equal(3, Regex.Matches(Servicio.Texto("get_tipos_libro"), "class='dropdown-item'").Count);
        }

        [Fact]
        public void Avisos_del_portal_con_la_url_de_su_recurso()
        {
            // Avisos records are separated by '[' rather than '#'.
            string[] avisos = Registros(Servicio.Texto("Avisos_Portal"), '[');
            // Each record is compared from field 3 on, which holds the title, an id and the
            // resource URL.
            Assert.Equal(new[] { "Suspensión de labores?7?https://campus.example/avisos/suspension.png", "Cierre de biblioteca?9?https://campus.example/avisos/biblioteca.png" },
                avisos.Select(a => string.Join("?", a.Split('?').Skip(3))));
            // A resource whose lookup holds a single value is skipped.
            Assert.Equal("https://campus.example/avisos/biblioteca.png", Servicio.Texto("geturlavisosportal", "ids=9"));
            // An unknown id gives an empty string.
            Assert.Equal("", Servicio.Texto("geturlavisosportal", "ids=99"));
        }
    }
}
