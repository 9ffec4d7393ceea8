/*
 * Tests the news operations, which read posts from a WordPress database and render HTML. Each
 * listed post is identified by the numeric id in its link. The language is chosen with the idioma
 * parameter.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Portada, Noticias, Noticias_Deportes, Noticias_Aniversario and Noticias_Editarial: the front-page story and the
    // news lists, read from the WordPress database (stubs/WordPress/datos.sql).
    public class NoticiasTests
    {
        /// <summary>
        /// The ñ travels as percent-encoded UTF-8 bytes, so the service must decode the query
        /// before it can match "español".
        /// </summary>
        const string Espanol = "idioma=espa%C3%B1ol";

        static string[] Ids(string html)
        {
            // Captures the digits after '?p=' or 'ID=' that end at a quote, so both link forms the
            // pages use are counted.
            return Regex.Matches(html, @"(?:\?p=|ID=)(\d+)'").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void Portada_en_espanol_usa_la_imagen_NOTA_PORTADA_y_en_ingles_la_primera_jpeg()
        {
            string es = Servicio.Texto("Portada", Espanol);
            // Exactly one id means the front page links a single story.
            Assert.Equal(new[] { "5103" }, Ids(es));
            Assert.Contains("src='https://news.university.example/wp-content/uploads/NOTA_PORTADA_5103.png'", es);
            Assert.Contains("<span class='texto8'>Subtítulo de Portada 3", es);

            string en = Servicio.Texto("Portada", "idioma=en");
            Assert.Contains("href='detalle.html?ID=5103'", en);
            Assert.Contains("foto_5103.jpg", en);
            Assert.Contains("Portada 3 (EN)", en);
        }

        [Fact]
        public void Imagen_da_la_guid_NOTA_PORTADA_o_nada_si_no_hay()
        {
            Assert.Equal("https://news.university.example/wp-content/uploads/NOTA_PORTADA_5103.png", Servicio.Texto("imagen", "id=5103"));
            // A post without such an image answers an empty string rather than an error.
            Assert.Equal("", Servicio.Texto("imagen", "id=3401"));
        }

        [Fact]
        public void Noticias_da_las_seis_mas_recientes_publicadas_con_imagen_en_dos_grupos_de_tres()
        {
            // 3402 is a draft and 3403 has no image: neither is listed.
            string html = Servicio.Texto("Noticias", Espanol);
            // Ids come newest first. The second carousel-item div must fall between the third and
            // fourth links, which splits the six posts into two slides of three.
            Assert.Equal(new[] { "3408", "3407", "3406", "3405", "3404", "3401" }, Ids(html));
            int segundo = html.IndexOf("<div class='carousel-item'>");
            Assert.True(html.IndexOf("?p=3406'") < segundo && segundo < html.IndexOf("?p=3405'"));

            // In English too, each slide takes three.
            string ingles = Servicio.Texto("Noticias", "idioma=en");
            int segunda = ingles.IndexOf("<div class='carousel-item'>");
            // Cutting the English page at the second slide checks the grouping itself, not just
            // the order.
            Assert.Equal(new[] { "3408", "3407", "3406" }, Ids(ingles.Substring(0, segunda)));
            Assert.Equal(new[] { "3405", "3404", "3401" }, Ids(ingles.Substring(segunda)));
        }

        [Theory]
        [InlineData("Noticias_Deportes", "idioma=en", "3505,3504,3501")]
        [InlineData("Noticias_Aniversario", "", "17035,17034,17031")]
        [InlineData("Noticias_Editarial", "", "16405,16404,16401")]
        public void Las_listas_de_tres_dan_las_mas_recientes_de_su_categoria(string operacion, string consulta, string esperados)
        {
            // The expected ids arrive as one comma-separated string because InlineData only takes
            // constants.
            Assert.Equal(esperados.Split(','), Ids(Servicio.Texto(operacion, consulta)));
        }

        [Fact]
        public void En_ingles_sin_sumario_se_usa_el_inicio_del_cuerpo_sin_etiquetas()
        {
            string html = Servicio.Texto("Noticias_Deportes", "idioma=en");
            Assert.Contains("<p class='card-text texto1'>Summary of Deportes 5</p>", html);
            // The second card has no summary, so its text comes from the start of the body with
            // the tags removed.
            Assert.Contains("<p class='card-text texto1'>English body of Deportes 4. First sentence.</p>", html);
        }
    }
}
