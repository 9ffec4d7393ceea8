/*
 * Checks store, graduate-product, teacher and directory operations. Their HTML answers are read by
 * capturing groups through Grupos, and their table answers through Tabla. Both are compared with
 * the served values in order. The queries show the ID format each operation takes: a category such
 * as ROPA, a code with colour such as 'CAM/00101,BLA', or a code such as 'CAM_00101' with an
 * optional ',MUJER' suffix.
 */
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // The store (Tienda, Categorias_tienda, Colores_tienda, Detalle_tienda), Productos_posgrado, Cuerpos_Academicos,
    // Docentes_disenio_grafico, Docentes_Posgrado and the directory (Directorio_Dependencias(_Detalle),
    // Directorio_Personas), on the SQL Server stand-in.
    public class TiendaDirectorioTests
    {

        static string[] Grupos(string html, string patron)
        {
            // Returns group 1 of every match in order, so each pattern needs one capturing group;
            // no match gives an empty array.
            return Regex.Matches(html, patron).Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void Tienda_categorias_productos_colores_y_detalle()
        {
            string categorias = Servicio.Texto("Categorias_tienda", "ID=ROPA");
            // Each category link carries '<code>, <category>' after the '?', then the label, such
            // as 'CAM, ROPA'>CAMISETAS.
            Assert.Equal(new[] { "CAM, ROPA'>CAMISETAS", "SUD, ROPA'>SUDADERAS" }, Grupos(categorias, @"productos\.html\?([^<]*)<"));

            string tienda = Servicio.Texto("Tienda", "ID=ROPA");
            Assert.Equal(new[] { "CAMISETA PRIVORIX ", "CAMISETA DEPORTIVA MUJER", "SUDADERA UNIVERSITARIA UNISEX" }, Grupos(tienda, @"ROPA'>([^<]+)</a>"));
            // A product with an image gets a URL built from its code and number. A product without
            // one falls back to image-not-found.png.
            Assert.Contains("src='https://imagenes.example/tienda/CAM/8415/roja.jpg'", tienda);
            Assert.Contains("image-not-found.png", tienda);
            // ID=CAM narrows the list to two products.
            Assert.Equal(2, Regex.Matches(Servicio.Texto("Tienda", "ID=CAM"), "img_tienda").Count);

            Assert.Contains("tienda/CAM/00101/blanca.jpg", Servicio.Texto("Colores_tienda", "ID=CAM/00101,BLA"));

            string detalle = Servicio.Texto("Detalle_tienda", "ID=CAM_00101");
            // The detail page shows the first image of the product (azul_frente) and its price
            // formatted as $250.00.
            Assert.Contains("id='imagen_producto'><img src='https://imagenes.portal-escolar.example/tienda/CAM/00101/azul_frente.jpg'", detalle);
            Assert.Contains("<p style='font-size: 20px;'>$250.00</p>", detalle);
            // The text 'Elige tu talla' separates the colour options before it from the size
            // options after it.
            string[] secciones = detalle.Split("Elige tu talla");
            Assert.Equal(new[] { "AZUL", "BLANCO" }, Grupos(secciones[0], "autocomplete='off'>([^<]*)</label>"));
            // The sizes are sorted by length and then by text, so the served order of the sizes is
            // not what the test checks.
            Assert.Equal(new[] { "G", "M", "MUJER", "HOMBRE" }, Grupos(secciones[1], "autocomplete='off'>([^<]*)</label>").OrderBy(x => x.Length).ThenBy(x => x));
            string mujer = Servicio.Texto("Detalle_tienda", "ID=CAM_00101,MUJER");
            // With ',MUJER' appended, the BLANCO colour option is rendered as the active one.
            Assert.Contains("active' style='cursor: pointer;' onclick='redirecciona(this)'><input type='radio' name='options' id='option1' autocomplete='off'>BLANCO", mujer);
        }

        [Fact]
        public void Productos_de_posgrado_con_su_director()
        {
            string[][] productos = Servicio.Tabla("Productos_posgrado");
            Assert.Equal(new[] { "Tesis número 1", "Tesis número 2", "Tesina de mercados", "Trabajo sobre redes" }, productos.Select(p => p[0]));
            // After the title come the type, two names, the programme and a repository link.
            Assert.Equal(new[] { "Tesis", "ELENA ROJAS MEZA", "JUANA PÉREZ LÓPEZ", "Maestría en Ciencias Sociales", "<a href='http://repositorio.example/handle/123456789/901'>Ver</a>" }, productos[0].Skip(1));
            Assert.Equal("ÓSCAR VIDAL", productos[1][3]);
            // A product without the person in column 3 gives an empty string there, not null.
            Assert.Equal("", productos[3][3]);
        }

        [Fact]
        public void Cuerpos_academicos_por_estado_de_consolidacion()
        {
            // Each row, joined with '|', holds the unit, 'key - name', the leader and the
            // consolidation state.
            Assert.Equal(new[] { "ICSA|CA-01 - Estudios Sociales|JUANA PÉREZ LÓPEZ|Consolidado", "IADA|CA-02 - Diseño Contemporáneo|SOFÍA NAVARRO GIL|En consolidacion",
                "IIT|CA-03 - Ingeniería de Software|LUISA HERNÁNDEZ|En formación" }, Servicio.Tabla("Cuerpos_Academicos").Select(c => string.Join("|", c)));
        }

        [Fact]
        public void Docentes_con_sus_lineas_y_las_exclusiones_de_publicacion()
        {
            string[][] diseno = Servicio.Tabla("Docentes_disenio_grafico");
            Assert.Equal(new[] { "NAVARRO GIL SOFÍA", "Doctorado", "Candidato", "Cultura visual/Diseño y sociedad", "IADA", "<a href='https://www.privorix.mx/perfil.html?/snavarro' target='_blank'>Ver</a>" },
                diseno.Single(d => d[0].StartsWith("NAVARRO")));
            // A teacher without a profile gets an empty link column.
            Assert.Equal("", diseno.Single(d => d[0].StartsWith("HERNÁNDEZ"))[5]);

            string posgrado = Servicio.Texto("Docentes_Posgrado", "ID=52200");
            // The text before the 'Tiempo Parcial' heading holds the full-time section, where
            // Pérez must appear with line and level. Hernández must appear after it, and García
            // nowhere.
            string completo = posgrado.Substring(0, posgrado.IndexOf("Tiempo Parcial"));
            Assert.Contains(">PÉREZ LÓPEZ JUANA</td><td style='border:1px solid #dddddd;text-align:left;padding:8px;'>Estudios urbanos</td><td style='border:1px solid #dddddd;text-align:left;padding:8px;'>Nivel I</td>", completo);
            Assert.DoesNotContain("GARCÍA", posgrado);
            Assert.Contains(">HERNÁNDEZ  LUISA</td>", posgrado.Substring(completo.Length));
            // An unknown ID still gives a table, with one row of four empty cells.
            Assert.Contains("<tbody><tr><td></td><td></td><td></td><td></td></tr></tbody>", Servicio.Texto("Docentes_Posgrado", "ID=99999"));
        }

        [Fact]
        public void Directorio_de_dependencias_con_su_unidad_de_nivel_dos()
        {
            JsonElement dependencias = Servicio.Json("Directorio_Dependencias");
            // Desc_UR_Padre names each dependency's level-two unit. Dependencies 4 and 5 share one
            // parent.
            var padres = dependencias.EnumerateArray().ToDictionary(d => d.GetProperty("Id_UR").GetInt32(), d => d.GetProperty("Desc_UR_Padre").GetString());
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, padres.Keys.OrderBy(k => k));
            Assert.Equal("RECTORÍA", padres[1]);
            Assert.Equal("VICERRECTORÍA ACADÉMICA", padres[4]);
            Assert.Equal("VICERRECTORÍA ACADÉMICA", padres[5]);

            string detalle = Servicio.Texto("Directorio_Dependencias_Detalle", "ID=5");
            // The detail cells hold building, extension and head, with the accented letter
            // HTML-encoded.
            Assert.Equal(new[] { "Edificio D", "3100", "ANA RAMOS D&#205;AZ" }, Grupos(detalle, "<td>([^<]+)</td>"));

            string[][] personas = Servicio.Tabla("Directorio_Personas");
            Assert.Equal(5, personas.Length);
            // The first three columns of the first person are name, dependency and extension, and
            // column 4 holds the value checked next.
            Assert.Equal(new[] { "LUISA HERNÁNDEZ", "COORDINACIÓN DE POSGRADO EN CIENCIAS SOCIALES", "2150" }, personas[0].Take(3));
            Assert.Equal("Juárez", personas[0][4]);
        }
    }
}
