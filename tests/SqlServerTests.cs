/*
 * Checks operations that the service answers from SQL queries, comparing rows, counts and HTML
 * fragments with exact values from the data it serves. Tabla reads answers that are lists of
 * string arrays, and Texto reads answers that are a single string of HTML or comma-joined counts.
 */
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Medicos, Derechohabiente_Sm, Proyectos, Numero_proyectos, Productos_posgrado_estadisticas(2), concierto and
    // Procesos_Activos: SQL Server statements run by stubs/SqlServer on PostgreSQL with the sample data of
    // stubs/SqlServer/datos.sql.
    public class SqlServerTests
    {

        [Fact]
        public void Medicos_activos_y_visibles_por_especialidad_con_la_direccion_de_su_clinica()
        {
            string[][] medicos = Servicio.Tabla("Medicos");
            // Column 1 holds the name and is compared exactly, double space included, in the order
            // served.
            Assert.Equal(new[] { "Alvarez Paz Jorge", "Martínez Luna Rosa", "Cruz  Elena" }, medicos.Select(m => m[1]));
            // Columns 0, 2, 3 and 4 of the first doctor hold specialty, address, a category and a
            // number.
            Assert.Equal(new[] { "GINECOLOGÍA y OBSTETRICIA", "Calle Hidalgo 25", "Particular", "3" }, new[] { medicos[0][0], medicos[0][2], medicos[0][3], medicos[0][4] });
            Assert.Equal("Av. Universidad 100", medicos[1][2]);
        }

        [Fact]
        public void Derechohabiente_da_el_protocolo()
        {
            // The answer must end with the protocol image markup followed by the literal 'web'.
            Assert.EndsWith("Protocolo.png'></a></div>web", Servicio.Texto("Derechohabiente_Sm", "ID=aramos"));
        }

        [Fact]
        public void Proyectos_por_financiamiento()
        {
            // param selects the funding filter; fe gives these two projects in this order.
            Assert.Equal(new[] { "Agua y energía en zonas áridas", "Biotecnología de cultivos" }, Servicio.Tabla("Proyectos", "param=fe").Select(p => p[0]));
            // Without funding, in process or concluded this year: the internally funded one concluded this year is not.
            Assert.Equal(new[] { "Historia oral de la región" }, Servicio.Tabla("Proyectos", "param=sf").Select(p => p[0]));
            string[][] todos = Servicio.Tabla("Proyectos", "param=todos");
            Assert.Equal(5, todos.Length);
            string[] historia = todos.Single(p => p[0] == "Historia oral de la región");
            // The trailing space in column 2 is part of the expected value.
            Assert.Equal("LUISA HERNÁNDEZ ", historia[2]);
            // Column 1 must be exactly two space-free tokens joined by ' - '.
            Assert.Matches(@"^\S+ - \S+$", historia[1]);
            // Any param outside the known values gives an empty table.
            Assert.Empty(Servicio.Tabla("Proyectos", "param=otro"));
        }

        [Fact]
        public void Numero_de_proyectos_financiados_y_sin_financiamiento()
        {
            // The two counts are joined by a comma, funded first: two funded and one without
            // funding.
            Assert.Equal("2,1", Servicio.Texto("Numero_proyectos"));
        }

        [Fact]
        public void Estadisticas_de_productos_de_posgrado()
        {
            // Distinct theses with a URI less seven, tesinas, trabajos recepcionales, and their total.
            Assert.Equal("2,2,1,5", Servicio.Texto("Productos_posgrado_estadisticas2"));
            string html = Servicio.Texto("Productos_posgrado_estadisticas");
            // The HTML version shows the first three counts in titulo6 paragraphs, without the
            // total.
            Assert.Equal(new[] { "2", "2", "1" }, Regex.Matches(html, "<p class='card-text titulo6'>([^<]*)</p>").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void Concierto_da_los_boletos_disponibles()
        {
            // With cantidad 200 and cantidad2 0 the cell shows 80, so 120 count as taken.
            Assert.Contains("font-weight:800;'>80</td>", Servicio.Texto("concierto", "cantidad=200&cantidad2=0"));
            // No counter above cantidad2: none taken.
            Assert.Contains("font-weight:800;'>200</td>", Servicio.Texto("concierto", "cantidad=200&cantidad2=1000"));
        }

        [Fact]
        public void Procesos_activos_del_archivo_tras_abrir_la_conexion()
        {
            // Each item id is the process name without spaces, and the expected string fixes both
            // the items and their order.
            Assert.Equal("<li id='Inscripciones' class='hide_proceso'><a href='https://campus.example/inscripciones'>Inscripciones</a></li>"
                + "<li id='Becasinstitucionales' class='hide_proceso'><a href='https://campus.example/becas'>Becas institucionales</a></li>",
                Servicio.Texto("Procesos_Activos"));
        }
    }
}
