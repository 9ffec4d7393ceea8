/*
 * Checks that three content operations return their shipped JSON file word for word, except that
 * CRLF pairs are removed, and that the answer still parses as JSON.
 */
using System;
using System.IO;
using System.Text.Json;
using Xunit;

namespace Portal_Institucional.Tests
{
    // Calendario_Conecta, Banco_Preguntas and Servicios_Conecta: Conecta content read from the JSON files shipped with the service.
    public class ContenidoConectaTests
    {
        static string Archivo(string nombre)
        {
            // Climbs four folders up from the test output directory to reach the sources folder
            // where the JSON files sit.
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../src", nombre));
        }

        [Theory]
        [InlineData("Calendario_Conecta", "calendar.json")]
        [InlineData("Banco_Preguntas", "banco.json")]
        [InlineData("Servicios_Conecta", "servicios.json")]
        public void Devuelve_el_archivo_sin_saltos_de_linea(string operacion, string archivo)
        {
            string respuesta = Servicio.Texto(operacion);
            // Only "\r\n" pairs are stripped from the file, so the next assertion fails if the
            // file holds a bare "\n".
            Assert.Equal(Archivo(archivo).Replace("\r\n", ""), respuesta);
            Assert.DoesNotContain("\n", respuesta);
            JsonDocument.Parse(respuesta);
        }
    }
}
