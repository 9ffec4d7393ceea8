// STAND-IN for the DSpace repository's Solr index (/solr/search/select) and the employees web service
// (/empleados/metodos.asmx/ObtenerDetalle_Empleado), which can't be reached here. An HTTP server on loopback:
//   dotnet Repositorio.dll <port> <documents.json> <employees.json>
// Solr: answers from the documents file (an array of objects, field -> string or array of strings) by doing the
// query's work: q and fq of the forms *:*, field:"value" and field:[from TO to] (ISO dates, * and NOW), sort
// "field asc|desc", rows (10 when absent); the answer is Solr's XML (<response><result><doc>...).
// Employees: the <Imagen> (and name) of the employee whose UserName is asked, from the employees file.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;

var puerto = args[0];
var leidos = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(args[1]));
var documentos = leidos.Select(d => d.ToDictionary(c => c.Key, c => c.Value.ValueKind == JsonValueKind.Array
    ? c.Value.EnumerateArray().Select(v => v.GetString()).ToArray() : new[] { c.Value.GetString() })).ToList();
var multivaluados = leidos.Select(d => d.Where(c => c.Value.ValueKind == JsonValueKind.Array).Select(c => c.Key).ToHashSet()).ToList();
var empleados = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(args[2]));

var servidor = new HttpListener();
servidor.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
servidor.Start();
Console.WriteLine("Repositorio stand-in on port " + puerto);
while (true)
{
    var contexto = servidor.GetContext();
    try { Responder(contexto); }
    catch (Exception ex) { Escribir(contexto.Response, 500, "text/plain", ex.Message); }
}

void Responder(HttpListenerContext contexto)
{
    var url = contexto.Request.Url;
    var parametros = Parametros(url.Query);
    if (url.AbsolutePath == "/solr/search/select")
    {
        try { Escribir(contexto.Response, 200, "application/xml; charset=UTF-8", Buscar(parametros)); }
        catch (FormatException ex) { Escribir(contexto.Response, 400, "application/xml; charset=UTF-8", ErrorSolr(ex.Message)); }
    }
    else if (url.AbsolutePath == "/empleados/metodos.asmx/ObtenerDetalle_Empleado")
    {
        var usuario = parametros.GetValueOrDefault("UserName")?.FirstOrDefault() ?? "";
        var empleado = empleados.FirstOrDefault(e => string.Equals(e["UserName"], usuario, StringComparison.OrdinalIgnoreCase));
        XNamespace ns = "http://tempuri.org/";
        var respuesta = new XElement(ns + "Empleado", new XElement(ns + "UserName", usuario));
        if (empleado != null)
            respuesta.Add(empleado.Where(c => c.Key != "UserName").Select(c => new XElement(ns + c.Key, c.Value)));
        Escribir(contexto.Response, 200, "text/xml; charset=utf-8", new XDocument(new XDeclaration("1.0", "utf-8", null), respuesta).Declaration + "\n" + respuesta);
    }
    else
        Escribir(contexto.Response, 404, "text/plain", "Not found");
}

string Buscar(Dictionary<string, List<string>> parametros)
{
    var filtros = new List<string>(parametros.GetValueOrDefault("fq") ?? new List<string>());
    filtros.AddRange(parametros.GetValueOrDefault("q") ?? new List<string> { "*:*" });
    var indices = Enumerable.Range(0, documentos.Count).Where(i => filtros.All(f => Cumple(documentos[i], f)));
    var orden = parametros.GetValueOrDefault("sort")?.FirstOrDefault();
    if (!string.IsNullOrEmpty(orden))
    {
        var partes = orden.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, string> clave = i => documentos[i].TryGetValue(partes[0], out var v) ? v[0] : "";
        // Sorts every field as an ordinal string by its first value, while Solr sorts by the
        // field's type, for example numerically for numeric fields.
        indices = partes.Length > 1 && partes[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
            ? indices.OrderByDescending(clave, StringComparer.Ordinal) : indices.OrderBy(clave, StringComparer.Ordinal);
    }
    var lista = indices.ToList();
    int filas = int.Parse(parametros.GetValueOrDefault("rows")?.FirstOrDefault() ?? "10");
    var resultado = new XElement("result", new XAttribute("name", "response"), new XAttribute("numFound", lista.Count));
    foreach (var i in lista.Take(filas))
        resultado.Add(new XElement("doc", documentos[i].Select(c => multivaluados[i].Contains(c.Key)
            ? new XElement("arr", new XAttribute("name", c.Key), c.Value.Select(v => new XElement("str", v)))
            : new XElement("str", new XAttribute("name", c.Key), c.Value[0]))));
    // QTime is always 0 here, while Solr reports the query's time in milliseconds.
    var cabecera = new XElement("lst", new XAttribute("name", "responseHeader"),
        new XElement("int", new XAttribute("name", "status"), 0), new XElement("int", new XAttribute("name", "QTime"), 0));
    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + new XElement("response", cabecera, resultado);
}

bool Cumple(Dictionary<string, string[]> documento, string filtro)
{
    filtro = filtro.Trim();
    if (filtro == "*:*")
        return true;
    var exacto = Regex.Match(filtro, @"^([\w.]+):""((?:[^""\\]|\\.)*)""$");
    if (exacto.Success)
    {
        var valor = Regex.Replace(exacto.Groups[2].Value, @"\\(.)", "$1");
        // Compares the whole stored value for equality, with no text analysis, while Solr applies
        // the field type's analysis, so tokenized text fields match on terms.
        return documento.TryGetValue(exacto.Groups[1].Value, out var valores) && valores.Contains(valor);
    }
    var rango = Regex.Match(filtro, @"^([\w.]+):\[(\S+) TO (\S+)\]$");
    if (rango.Success)
    {
        if (!documento.TryGetValue(rango.Groups[1].Value, out var valores))
            return false;
        var desde = Fecha(rango.Groups[2].Value, DateTimeOffset.MinValue);
        var hasta = Fecha(rango.Groups[3].Value, DateTimeOffset.MaxValue);
        // Every range is compared as dates, so a field value that does not parse throws a
        // FormatException and the request gets a 400. Solr compares ranges by the field's type.
        return valores.Any(v => { var f = Fecha(v, DateTimeOffset.MinValue); return desde <= f && f <= hasta; });
    }
    // Any other syntax, such as field:value without quotes or boolean operators, is rejected here
    // with a 400, while Solr's parser accepts it.
    throw new FormatException("Cannot parse '" + filtro + "'");
}

DateTimeOffset Fecha(string valor, DateTimeOffset siEsAsterisco)
{
    if (valor == "*")
        return siEsAsterisco;
    if (valor == "NOW")
        return DateTimeOffset.UtcNow;
    return DateTimeOffset.Parse(valor, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
}

string ErrorSolr(string mensaje)
{
    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + new XElement("response", new XElement("lst", new XAttribute("name", "error"),
        new XElement("str", new XAttribute("name", "msg"), mensaje), new XElement("int", new XAttribute("name", "code"), 400)));
}

static Dictionary<string, List<string>> Parametros(string consulta)
{
    var resultado = new Dictionary<string, List<string>>();
    foreach (var par in consulta.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        var partes = par.Split('=', 2);
        var nombre = WebUtility.UrlDecode(partes[0]);
        if (!resultado.ContainsKey(nombre))
            resultado[nombre] = new List<string>();
        resultado[nombre].Add(partes.Length > 1 ? WebUtility.UrlDecode(partes[1]) : "");
    }
    return resultado;
}

static void Escribir(HttpListenerResponse respuesta, int estado, string tipo, string cuerpo)
{
    var bytes = Encoding.UTF8.GetBytes(cuerpo);
    respuesta.StatusCode = estado;
    respuesta.ContentType = tipo;
    respuesta.ContentLength64 = bytes.Length;
    respuesta.OutputStream.Write(bytes);
    respuesta.Close();
}
