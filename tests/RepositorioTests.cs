/*
 * Tests operations backed by Solr searches over portal and repository documents and by the
 * employees service. They cover event, call and news listings, detail pages, highlights,
 * campaigns, notices, the agenda, a title list, the DOI or URI lookup and the profile photo. Filas
 * and Json are used for the list operations and Texto for the rest. Each listing is checked by the
 * handle ids in its links and by a few rendered fragments.
 */
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Comparte (and _vencidas, _historico), Detalle_Comparte, Destacados, susau_campanias(_detalle), Avisos_Conecta,
    // Agenda_Eventos(_Titulos), prueba_sorl, busca_url and Foto_Perfil: Solr of the portal and of the repository,
    // and the employees service, served by stubs/Repositorio from its documents files.
    public class RepositorioTests
    {
        const string Espanol = "idioma=espa%C3%B1ol";

        /// <summary>
        /// The default pattern takes the id from detalle.html links. Callers pass other patterns
        /// for pages that link elsewhere, such as the calls, campaign and agenda pages.
        /// </summary>
        static string[] Ids(string html, string patron = @"detalle\.html\?id=(\d+)'")
        {
            return Regex.Matches(html, patron).Select(m => m.Groups[1].Value).ToArray();
        }


        [Fact]
        public void Comparte_da_lo_publicado_hoy_ordenado_por_fecha_del_evento()
        {
            string eventos = Servicio.Filas("Comparte", "tipo=Eventos&subtipo=TODOS&" + Espanol);
            // Ids come ordered by event date, so 102 must precede 101.
            Assert.Equal(new[] { "102", "101" }, Ids(eventos));
            // A multi-day event prints both dates joined by "al", with a double space before it.
            Assert.Contains("<span class='texto_fecha'>20 diciembre 2026  al 22 diciembre 2026</span>", eventos);
            Assert.Contains("src='https://repositorio.portal.example/bitstream/handle/123456789/101/cartel.jpg'", eventos);
            // Start and end times are joined by " - ", and the place follows after <br>.
            Assert.Contains("</span><br>10:00 - 12:30<br>Auditorio", eventos);

            // The subtipo value is the percent-encoded UTF-8 form of "Investigación".
            string convocatorias = Servicio.Filas("Comparte", "tipo=Convocatoria&subtipo=Investigaci%C3%B3n&" + Espanol);
            Assert.Equal(new[] { "105" }, Ids(convocatorias, @"convocatorias/detalle\.html\?id=(\d+)'"));
            Assert.Contains("Cierre de la Convocatoria: 2099-12-31T00:00:00Z", convocatorias);
            // A subtipo with no documents gives an empty JSON array, not an error.
            Assert.Equal(0, Servicio.Json("Comparte", "tipo=Eventos&subtipo=Ninguno&" + Espanol).GetArrayLength());
        }

        [Fact]
        public void Comparte_vencidas_da_lo_que_ya_termino_su_publicacion_con_la_imagen_y_la_hora()
        {
            // With idioma=en the English title, marked (EN), is shown.
            string html = Servicio.Filas("Comparte_vencidas", "tipo=Eventos&subtipo=Acad%C3%A9mico&idioma=en");
            Assert.Equal(new[] { "103" }, Ids(html));
            Assert.Contains("Coloquio 2020 (EN)", html);
            Assert.Contains("src='https://repositorio.portal.example/bitstream/handle/123456789/103/cartel.jpg'", html);

            string eventos = Servicio.Filas("Comparte_vencidas", "tipo=Eventos&subtipo=TODOS&" + Espanol);
            Assert.Contains("15 diciembre 2026<br>10:00 - 12:30<br>Auditorio", eventos);
            // 108 is listed before 103. An event with only a start time prints one time and no
            // dash.
            Assert.Equal(new[] { "108", "103" }, Ids(eventos));
            Assert.Contains("12 diciembre 2026<br>10:00<br>Auditorio", eventos);
        }

        [Fact]
        public void Comparte_historico_por_subtipo_y_con_TODOS()
        {
            string deportes = Servicio.Filas("Comparte_historico", "tipo=Noticias&subtipo=Deportes&idioma=en");
            Assert.Equal(new[] { "232", "231" }, Ids(deportes));
            // English pages use English month names.
            Assert.Contains("15 December 2026<br>10:00 - 12:30<br>", deportes);
            // The calendar entry keeps the minutes.
            Assert.Contains("buildICSEntry(\"2026-12-15T10:00-07:00\", \"2026-12-15T12:30-07:00\"", deportes);
            Assert.Equal(new[] { "233", "232", "231" }, Ids(Servicio.Filas("Comparte_historico", "tipo=Noticias&subtipo=TODOS&" + Espanol)));
        }

        [Fact]
        public void Detalle_Comparte_con_sus_ligas_y_descargas()
        {
            // The handle selects one document. Its image and downloads link to its bitstreams, and
            // the downloads are numbered Descarga 1 and Descarga 2 in order.
            string html = Servicio.Texto("Detalle_Comparte", "handle=231&" + Espanol);
            Assert.Contains("<img src='https://repositorio.example/bitstream/handle/123456789/231/torneo.jpg'", html);
            Assert.Contains("<a href='https://campus.example/torneo'>IR A SITIO</a>", html);
            Assert.Contains("<a href='https://repositorio.example/bitstream/handle/123456789/231/reglamento.pdf'>Descarga 1</a>", html);
            Assert.Contains("<a href='https://repositorio.example/bitstream/handle/123456789/231/calendario.pdf'>Descarga 2</a>", html);
            Assert.Contains("Fuente: Dirección de Deportes", html);
            // The English version also carries the time range.
            Assert.Contains("10:00 - 12:30", Servicio.Texto("Detalle_Comparte", "handle=231&idioma=en"));
        }

        [Fact]
        public void Destacados_vigentes_de_su_tipo()
        {
            // Only one current highlight of type Destacado, 221, is listed.
            string html = Servicio.Texto("Destacados", "tipo=Destacado&" + Espanol);
            Assert.Equal(new[] { "221" }, Ids(html));
            Assert.Contains("<span class='titulo_dest'>Premio nacional de ciencias</span>", html);
        }

        [Fact]
        public void Campanias_de_SUSAU_y_su_detalle()
        {
            string campanias = Servicio.Texto("susau_campanias");
            // Campaign links put the handle straight after '?', so a separate pattern is needed to
            // read them.
            Assert.Equal(new[] { "202", "201" }, Ids(campanias, @"susau/detalle\.html\?(\d+)'"));
            Assert.Contains("src='https://repositorio.example/bitstream/handle/123456789/201/vacunacion.jpg'", campanias);

            string detalle = Servicio.Texto("susau_campanias_detalle", "handle=201");
            // The detail lists the image first and then the PDF, both from handle 201.
            Assert.Equal(new[] { "vacunacion.jpg", "folleto.pdf" }, Regex.Matches(detalle, @"123456789/201/([^']+)'").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void Avisos_de_Conecta_solo_los_de_Conecta_entre_los_diez_que_da_Solr()
        {
            string html = Servicio.Texto("Avisos_Conecta");
            // Solr answers its default ten rows; Aviso 05 names no portal and Aviso 10 is for the portal only.
            Assert.Equal(new[] { "01", "02", "03", "04", "06", "07", "08", "09" }, Regex.Matches(html, @"<div id='Aviso (\d+)'").Select(m => m.Groups[1].Value));
            // A notice links either to its external page or to its PDF bitstream; both forms are
            // checked.
            Assert.Contains("<a href='https://campus.example/avisos/241'", html);
            Assert.Contains("<a href='https://repositorio.example/bitstream/handle/123456789/242/aviso242.pdf'", html);
        }

        [Fact]
        public void Agenda_de_eventos_vigentes()
        {
            // Both agenda operations list the same current events, 212 before 211. The titles page
            // refers to them through setdatosagenda calls.
            Assert.Equal(new[] { "212", "211" }, Ids(Servicio.Texto("Agenda_Eventos")));
            Assert.Equal(new[] { "212", "211" }, Ids(Servicio.Texto("Agenda_Eventos_Titulos"), @"setdatosagenda\((\d+), "));
        }

        [Fact]
        public void Prueba_sorl_lista_todos_los_titulos_por_handle_descendente()
        {
            // Every title in the index, 28 in all, appears in a <p>, with the highest handle
            // first.
            string[] titulos = Regex.Matches(Servicio.Texto("prueba_sorl"), "<p>([^<]*)</p>").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(28, titulos.Length);
            Assert.Equal("Tesis sin enlaces", titulos[0]);
            Assert.Equal("Campaña de vacunación", titulos[^1]);
        }

        [Fact]
        public void Busca_url_prefiere_el_doi_luego_la_uri()
        {
            // Records 77, 78 and 79 each yield a link, and 80 has none, so it answers "no tiene".
            Assert.Equal("http://doi.org/10.1234/abcd.77", Servicio.Texto("busca_url", "url=http://cathi.universidad.example/20.500.12345/77"));
            Assert.Equal("https://doi.example/10.1234/abcd.78", Servicio.Texto("busca_url", "url=http://cathi.universidad.example/20.500.12345/78"));
            Assert.Equal("https://editorial.example/libro79", Servicio.Texto("busca_url", "url=http://cathi.universidad.example/20.500.12345/79"));
            Assert.Equal("no tiene", Servicio.Texto("busca_url", "url=http://cathi.universidad.example/20.500.12345/80"));
            // An address outside the repository comes back decoded and unchanged, query included.
            // Encoding its '&' and '=' keeps them inside the url parameter when the query is
            // split.
            Assert.Equal("https://otro.example/x?a=1&b=2", Servicio.Texto("busca_url", "url=https%3A%2F%2Fotro.example%2Fx%3Fa%3D1%26b%3D2"));
        }

        [Fact]
        public void Foto_de_perfil_del_servicio_de_empleados()
        {
            // The photo address comes from the employees service, and an unknown ID answers empty.
            Assert.Equal("https://fotos.campus.example/empleados/jperez.jpg", Servicio.Texto("Foto_Perfil", "ID=jperez"));
            Assert.Equal("", Servicio.Texto("Foto_Perfil", "ID=nadie"));
        }
    }
}
