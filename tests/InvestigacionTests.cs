/*
 * Exercises the research operations on database sample data: the researcher list, products by
 * type, research statistics, the product summary page with repository links, and the researcher
 * card. Tabla yields rows as string arrays, so assertions compare columns by position. Texto
 * yields raw HTML, which is probed with substrings and regular expressions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Investigadores, Investigacion_Productos, Investigacion_Estadisticas, Productos_Estadisticas and Cedula: research
    // output and the researcher card, on the SQL Server stand-in with the repository stand-in for the DOI lookups.
    public class InvestigacionTests
    {

        [Fact]
        public void Investigadores_con_orcid_y_su_perfil_salvo_exclusion()
        {
            // Row order matters: the first three rows are checked by name, then columns 1 to 4 of
            // the first row are compared as one block.
            string[][] investigadores = Servicio.Tabla("Investigadores");
            Assert.Equal(new[] { "JUANA PÉREZ LÓPEZ", "LUISA HERNÁNDEZ", "SOFÍA NAVARRO GIL" }, investigadores.Select(i => i[0]));
            Assert.Equal(new[] { "Doctorado", "I", "ESTUDIOS URBANOS; MIGRACIÓN", "Instituto de Ciencias Sociales y Administrativas" }, investigadores[0].Skip(1).Take(4));
            Assert.Contains("perfil.html?/jperez", investigadores[0][5]);
            // The second researcher's profile column is null, which is the exclusion case the test
            // name refers to.
            Assert.Null(investigadores[1][5]);
        }

        [Fact]
        public void Productos_de_investigacion_por_tipo_sin_los_desvalidados()
        {
            // Each row is joined into title, authors and year with '|'. Only the first two rows
            // are compared, and the withdrawn article must be absent from all rows.
            string[][] articulos = Servicio.Tabla("Investigacion_Productos", "tipo=articulos");
            Assert.Equal(new[] { "Migración y ciudad|Juana Pérez, Carlos Ibarra|2024", "Redes vecinales|Juana Pérez, Luisa Hernández|2023" },
                articulos.Take(2).Select(a => string.Join("|", a)));
            Assert.DoesNotContain(articulos, a => a[0] == "Artículo retirado");
            string[][] libros = Servicio.Tabla("Investigacion_Productos", "tipo=Libro");
            Assert.Equal(new[] { "Diseño en el desierto", "Ciudades del norte", "Manual de campo" }, libros.Select(l => l[0]));
            // An author whose number is not among the employees keeps the name the product records.
            Assert.Equal("Sofía Navarro, Marta Soto", libros[0][1]);
            // The type arrives percent-encoded with '+' for space, so this checks that query
            // decoding (ConsultaComoIIS) yields "capítulo de libro" before matching; three rows
            // must come back.
            Assert.Equal(3, Servicio.Tabla("Investigacion_Productos", "tipo=cap%C3%ADtulo+de+libro").Length);
        }

        [Fact]
        public void Estadisticas_de_investigacion()
        {
            // OrderByDescending on a bool puts the row with the tested prefix first, so the
            // assertion does not depend on the order in which the server returns the two rows.
            Assert.Equal(new[] { "SOFÍA NAVARRO GIL|Doctora en Diseño|Diseño Contemporáneo|Candidato", "JUANA PÉREZ LÓPEZ|Doctora en Sociología|Estudios Sociales|Nivel I" },
                Servicio.Tabla("Investigacion_Estadisticas", "tipo=sni").Select(s => string.Join("|", s)).OrderByDescending(s => s.StartsWith("SOFÍA")));
            Assert.Equal(new[] { "Modelos de aprendizaje", "Agua y energía en zonas áridas", "Biotecnología de cultivos" },
                Servicio.Tabla("Investigacion_Estadisticas", "tipo=proyectos_financiados").Select(p => p[0]));
            // NULL + text is NULL, as in T-SQL: the responsible without a second surname has no name.
            Assert.Equal(new[] { "Historia oral de la región", "", "Humanidades" }, Servicio.Tabla("Investigacion_Estadisticas", "tipo=proyectos_no_financiados").Single().Where((c, i) => i != 1));
        }

        [Fact]
        public void Estadisticas_de_productos_con_enlaces_del_repositorio()
        {
            string html = Servicio.Texto("Productos_Estadisticas");
            // The total of 10 is inside a white span, and the three texto_cifrazul paragraphs must
            // hold 4, 3 and 3 in page order.
            Assert.Contains("color:white;'>10</span>", html);
            Assert.Equal(new[] { "4", "3", "3" }, Regex.Matches(html, "<p class='texto_cifrazul'>([^<]*)</p>").Select(m => m.Groups[1].Value));
            // The article whose repository record has no link is skipped; the DOI and the URI are used.
            Assert.Contains("<li><a href='http://doi.org/10.1234/abcd.77' target='_blank'>Migración y ciudad</a></li>", html);
            Assert.Contains("<li><a href='https://editorial.example/libro79' target='_blank'>Redes vecinales</a></li>", html);
            Assert.DoesNotContain("Sin enlace en el repositorio", html);
            // Only two chapters have a link: both are listed.
            Assert.Equal(2, Regex.Matches(html.Substring(html.IndexOf("Capítulos de libro")), "<li>").Count);
        }

        [Fact]
        public void Cedula_del_investigador()
        {
            string html = Servicio.Texto("Cedula", "ID=jperez");
            // Names on the card are upper-cased and non-ASCII letters become numeric HTML
            // entities; for example É becomes &#201;.
            Assert.Contains("<span class='titulo5'>JUANA P&#201;REZ L&#211;PEZ</span>", html);
            Assert.Contains("<a href='https://orcid.org/0000-0001-0000-0001' target='_blank'>", html);
            Assert.Contains("<b>Nivel SNI:</b> I<br><b>Perfil Prodep: </b>SÍ<br>", html);
            // Slices the HTML between the article and chapter anchors, so only article titles are
            // matched.
            string articulos = html.Substring(html.IndexOf("id='articulo'"), html.IndexOf("id='capitulo'") - html.IndexOf("id='articulo'"));
            Assert.Equal(new[] { "MIGRACI&#211;N Y CIUDAD", "REDES VECINALES" }, Regex.Matches(articulos, "target='_blank'>([^<]*)</a>").Select(m => m.Groups[1].Value));
            Assert.Contains("<a href='https://doi.example/10.1234/abcd.78' style='margin-left: 1%;' target='_blank'>CIUDADES DEL NORTE</a><span> ( 2021 )</span>", html);
            Assert.Contains("<span class='texto9'>PREMIO ESTATAL DE CIENCIAS", html);

            // A single article is listed too.
            Assert.Contains("target='_blank'>AGUA Y TERRITORIO</a>", Servicio.Texto("Cedula", "ID=snavarro"));
            // An unknown ID gives an empty answer, while a known but excluded researcher gets a
            // "not available" heading.
            Assert.Equal("", Servicio.Texto("Cedula", "ID=nadie"));
            Assert.Equal("<h1 class='text-center'>Este perfil no se encuentra disponible</h1>", Servicio.Texto("Cedula", "ID=lhernandez"));
        }
    }
}
