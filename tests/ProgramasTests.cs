/*
 * Tests the programme and enrolment operations on database sample data, keyed by design id, tipo
 * and programme clave. Most answers are HTML fragments probed with Contains. Informacion_General
 * and Consulta_inscripciones answer '&'-separated fields, so those answers are compared whole or
 * split. Missing records answer empty strings or pages without text, and these cases are asserted
 * next to the found ones.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Programme pages (Informacion_General, Perfil_ingreso, perfil_egreso, Objetivo, Vinculacion), curriculum maps
    // (materias_posgrado, materias_pregrado, prueba_materias), Cartas_Descriptivas, the Contacto operations and
    // enrolment (Consulta_inscripciones, get_inscripciones_conecta, horario_alumnos), on the SQL Server stand-in
    // (designs 100: master's, 200: undergraduate, 300: unpublished and empty).
    public class ProgramasTests
    {
        static string[] Enlaces(string html)
        {
            // Collects subject ids, in page order, from links to the descriptive chart page.
            return Regex.Matches(html, @"Cartas_Descriptivas\.html\?(\d+)'").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void Paginas_del_programa()
        {
            string ingreso = Servicio.Texto("Perfil_ingreso", "id=100&tipo=0&clave=52200");
            // Line breaks in stored text come back as <br>.
            Assert.Contains("Egresados de licenciatura en ciencias sociales.<br>Con interés en la investigación.", ingreso);
            Assert.Contains("<p class='texto5'>Habilidades </p>Lectura crítica</p>", ingreso);
            Assert.Contains("<p class='texto5'>Valores</p>Responsabilidad</p>", Servicio.Texto("perfil_egreso", "id=100&tipo=0&clave=52200"));
            Assert.Contains("Convenios con el Colegio de la Región.", Servicio.Texto("Vinculacion", "id=100&tipo=0&clave=52200"));
            Assert.Contains("<b class='texto5'>Objetivos Específicos</b><p class='text-justify'>Publicar.<br>Vincular.</p>", Servicio.Texto("Objetivo", "id=100&tipo=0&clave=52200"));
            // Eight fields are joined by '&'. "no tiene" fills the fields that have no value, and
            // the number keeps two decimals.
            Assert.Equal("Licenciatura en Ingeniería de Software&Instituto de Ingeniería y Tecnología, Ciudad Universitaria&Escolarizada&Cuatro años&300.50&no tiene&Profesionalizante&no tiene",
                Servicio.Texto("Informacion_General", "id=200&tipo=1&clave=41500"));
            // The modality's trailing ", " is cut.
            Assert.StartsWith("Maestría en Ciencias Sociales&Instituto de Ciencias Sociales y Administración&Escolarizada&", Servicio.Texto("Informacion_General", "id=100&tipo=0&clave=52200"));
            // An unknown design makes this operation answer empty, while the page operations below
            // still render their markup with no text.
            Assert.Equal("", Servicio.Texto("Informacion_General", "id=999&tipo=0&clave=52200"));
            // A design that doesn't exist gives the pages without text.
            Assert.DoesNotContain("Falta", Servicio.Texto("Perfil_ingreso", "id=999&tipo=1&clave=52200") + Servicio.Texto("perfil_egreso", "id=999&tipo=1&clave=52200")
                + Servicio.Texto("Vinculacion", "id=999&tipo=1&clave=52200") + Servicio.Texto("Objetivo", "id=999&tipo=1&clave=52200"));
        }

        [Fact]
        public void Perfil_sin_capturar_dice_lo_que_falta_solo_con_tipo_1()
        {
            // Design 300 has no captured profile. With tipo=1 each missing section is announced as
            // "Falta ...", and tipo=0 leaves those notices out.
            string falta = Servicio.Texto("Perfil_ingreso", "id=300&tipo=1&clave=41500");
            Assert.Contains("Falta Perfil de Ingreso", falta);
            Assert.Contains("Falta Actitudes", falta);
            Assert.DoesNotContain("Falta", Servicio.Texto("Perfil_ingreso", "id=300&tipo=0&clave=41500"));
        }

        [Fact]
        public void Mapa_curricular_de_posgrado_por_ejes_y_semestres()
        {
            // Axis headings are HTML-encoded; for example ó becomes &#243;.
            string html = Servicio.Texto("materias_posgrado", "id=100&tipo=1");
            // The conceptual axis goes first and the methodological second.
            Assert.Equal(new[] { "Eje conceptual", "Eje metodol&#243;gico", "Eje de especializaci&#243;n" },
                Regex.Matches(html, "font-size: 17px;'>([^<]*)</p>").Select(m => m.Groups[1].Value));
            Assert.Contains("<p>Semestre 2</p>", html);
            // Only two subjects link to a descriptive chart: 501 and 502.
            Assert.Equal(new[] { "501", "502" }, Enlaces(html));
            // Credits print with two decimals inside parentheses.
            Assert.Contains("<p>Estudios Regionales</p><p style='margin-bottom: 0;'> (6.00 Créditos ) </p>", html);
        }

        [Fact]
        public void Mapa_curricular_de_licenciatura_por_niveles()
        {
            string html = Servicio.Texto("materias_pregrado", "id=200&tipo=1");
            // Optional credits keep two decimals (20.50) and a trailing space before </li>.
            Assert.Contains("<li><b>Créditos Optativos: </b>20.50 </li>", html);
            string[] niveles = Regex.Matches(html, "class='titulo_serv'><b>([^<]*)</b>").Select(m => m.Groups[1].Value).ToArray();
            // Levels appear in this order, with the optional subjects last under OPTATIVAS.
            Assert.Equal(new[] { "Nivel Principiante", "Nivel Intermedio", "Nivel Avanzado", "OPTATIVAS" }, niveles);
            // Searching only after OPTATIVAS checks that subject 507 sits in the optional block,
            // with a site-relative link.
            Assert.Contains("<a href='/oferta/Cartas_Descriptivas.html?507'>T&#243;picos Selectos</a>", html.Substring(html.IndexOf("OPTATIVAS")));
            // A subject whose name stands inside an earlier one's is listed too.
            string principiante = html.Substring(0, html.IndexOf("Nivel Intermedio"));
            // The name "Programación I" is contained in this longer name. Both must appear: this
            // one as a plain cell and the shorter one as a link.
            Assert.Contains("<td>Introducci&#243;n a la Programaci&#243;n I</td>", principiante);
            Assert.Contains(">Programaci&#243;n I</a></td>", principiante);
        }

        [Fact]
        public void Carta_descriptiva_con_antecedentes_y_subsecuentes()
        {
            string html = Servicio.Texto("Cartas_Descriptivas", "id=502");
            // The programme name is upper-cased and HTML-encoded.
            Assert.Contains("Programa: <span style='color:black'>MAESTR&#205;A EN CIENCIAS SOCIALES</span>", html);
            // CS010121 and CS020121 are the codes the card must show as its antecedent and
            // subsequent subjects.
            Assert.Contains("CS010121", html);
            Assert.Contains("CS020121", html);
            Assert.Equal("", Servicio.Texto("Cartas_Descriptivas", "id=999"));
            // An unknown subject id answers empty, and prueba_materias called with no query also
            // answers empty.
            Assert.Equal("", Servicio.Texto("prueba_materias"));
        }

        [Fact]
        public void Contactos_por_extension_programa_y_cuenta()
        {
            string extension = Servicio.Texto("Contacto", "id=2150");
            Assert.Contains("COORDINACI&#211;N DE POSGRADO EN CIENCIAS SOCIALES", extension);
            Assert.Contains("mailto:lhernandez@universidad.example", extension);
            // The longer id 22150 is also found, and its contact prints that number as the
            // extension.
            Assert.Contains("410 0903, ext. 22150", Servicio.Texto("Contacto", "id=22150"));
            // The programme's responsible unit of the latest year.
            Assert.Contains("ext. <span id='ext'>2150</span>", Servicio.Texto("Contacto_nombre", "nombre=52200"));
            string cuenta = Servicio.Texto("Contacto_cuenta_servicio", "cuenta=posgradocs");
            Assert.Contains("<span class='texto9'>Posgrado en Ciencias Sociales</span>", cuenta);
            Assert.Contains("href='https://instagram.example/posgradocs'", cuenta);
            // Nothing found answers empty.
            Assert.Equal("", Servicio.Texto("Contacto", "id=99999"));
            Assert.Equal("", Servicio.Texto("Contacto_nombre", "nombre=11111"));
            // An unknown account still yields an opening "<p>", unlike the other two contact
            // operations, which answer empty.
            Assert.Equal("<p>", Servicio.Texto("Contacto_cuenta_servicio", "cuenta=nadie"));
        }

        [Fact]
        public void Inscripciones_por_bloque_publicado()
        {
            string nuevo = Servicio.Texto("Consulta_inscripciones", "id=1&nivel=20001&tipo=N");
            // Every value in the five fields ends with ',', and the trailing '&' leaves an empty
            // last element after Split. Dates and times print as full DateTime strings, with the
            // times carried on 1/1/1900.
            Assert.Equal(new[] { "1/11/2027 12:00:00 AM,1/12/2027 12:00:00 AM,", "1/1/1900 9:00:00 AM,1/1/1900 2:30:00 PM,", "G1,Bloque 2,", "A,M,", "L,R,", "" }, nuevo.Split('&'));
            // With tipo=R the answer carries more fields, and the two rows give two
            // comma-terminated values in each field.
            Assert.Contains("&AV1,AV2,&75.00,40.00,&85.50,70.00,&", Servicio.Texto("Consulta_inscripciones", "id=1&nivel=20002&tipo=R"));
            // A published level with no rows still gives the five separators, while an unknown
            // level gives nothing at all.
            Assert.Equal("&&&&&", Servicio.Texto("Consulta_inscripciones", "id=1&nivel=20003&tipo=N"));
            Assert.Equal("", Servicio.Texto("Consulta_inscripciones", "id=1&nivel=99999&tipo=N"));
            Assert.Equal("", Servicio.Texto("Consulta_inscripciones", "id=1&nivel=99999&tipo=R"));
            // A matrícula that is no number leaves the statement incomplete: the server's error reaches the
            // code as a SqlException, and the code answers empty.
            Assert.Equal("", Servicio.Texto("Consulta_inscripciones", "id=1&nivel=abc&tipo=N"));

            string bloque = Servicio.Texto("get_inscripciones_conecta", "id_periodo=456&matricula=20002");
            // The text spells the day and the Spanish month name, and gives the time in 12-hour
            // form with AM or PM.
            Assert.Contains("Grupo: Bloque 2. Tu inscripción será el 12 de Enero a las 2:30 PM", bloque);
            // The date badge shows the day number and a three-letter Spanish month abbreviation
            // ending in a period.
            Assert.Contains("<label style='font-size: 30px;'>12</label><br><label style='font-size: 18px;font-weight: 800;'>Ene.</label>", bloque);
            Assert.Equal("", Servicio.Texto("get_inscripciones_conecta", "id_periodo=456&matricula=99999"));
        }

        [Fact]
        public void Horario_del_alumno_con_laboratorio_y_campus_virtual()
        {
            // Each day's hours show as a pair of labels, and lab sessions get a "(LAB)" prefix.
            string html = Servicio.Texto("horario_alumnos", "matricula=20001");
            Assert.Contains("<a href = 'https://campusvirtual.example/curso/73' target='_blank'>Campus Virtual</a>", html);
            Assert.Contains("<label class='color_letra'>Lunes: &nbsp;</label><label class='color_letra'>7:00-9:00</label>", html);
            // Times use 12-hour clock values without AM or PM, so a range past noon reads
            // 11:00-1:00.
            Assert.Contains("<label class='color_letra'>(LAB)Martes: &nbsp;</label><label class='color_letra'>11:00-1:00</label>", html);
            // A student with no schedule gets an empty answer.
            Assert.Equal("", Servicio.Texto("horario_alumnos", "matricula=99999"));
        }
    }
}
