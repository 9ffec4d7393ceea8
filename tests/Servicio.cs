using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace Portal_Institucional.Tests
{
    // Calls an operation of the running service with GET and its parameters in the query string.
    static class Servicio
    {
        /// <summary>
        /// One client is shared by all tests. A call over 60 s fails, and .Result raises that
        /// failure as an AggregateException.
        /// </summary>
        static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        /// <summary>
        /// PORTAL_URL, when set, replaces the local address.
        /// </summary>
        static readonly string url = Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:8085/Service.svc";

        public static HttpResponseMessage Llamar(string operacion, string consulta = "")
        {
            return cliente.GetAsync(url + "/" + operacion + (consulta == "" ? "" : "?" + consulta)).Result;
        }

        public static JsonElement Json(string operacion, string consulta = "")
        {
            HttpResponseMessage respuesta = Llamar(operacion, consulta);
            // The body is read before the status check so the exception can include the server's
            // message.
            string cuerpo = respuesta.Content.ReadAsStringAsync().Result;
            if (!respuesta.IsSuccessStatusCode)
                throw new Exception(operacion + ": HTTP " + (int)respuesta.StatusCode + " " + cuerpo);
            return JsonDocument.Parse(cuerpo).RootElement;
        }

        public static string Texto(string operacion, string consulta = "")
        {
            // GetString throws unless the root is a JSON string or null. A JSON null comes back as
            // null.
            return Json(operacion, consulta).GetString();
        }

        // An answer of type List<string[]>.
        public static string[][] Tabla(string operacion, string consulta = "")
        {
            return Json(operacion, consulta).EnumerateArray()
                .Select(f => f.EnumerateArray().Select(c => c.ValueKind == JsonValueKind.Null ? null : c.GetString()).ToArray()).ToArray();
        }

        // An answer of type List<string[]> whose rows hold one piece of HTML each, joined.
        public static string Filas(string operacion, string consulta = "")
        {
            // Only the first cell of each row is used.
            return string.Concat(Tabla(operacion, consulta).Select(f => f[0]));
        }
    }
}
