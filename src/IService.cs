/*
 * Declares the service's HTTP interface: each method becomes a GET operation whose path segment is
 * the method name, and each argument comes from a query-string key named like the C# parameter.
 * Under the host, the ConsultaComoIIS behavior fills the arguments straight from the parsed query
 * string by the names in each operation's message description, so a key absent from the URL
 * arrives as null. Methods returning string send a JSON string literal, and list methods send JSON
 * arrays. Every parameter is a string, which the host's formatter relies on because it copies raw
 * query values into the argument array with no conversion.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Portal_Institucional.Class;

namespace Portal_Institucional
{
    // Contrato REST del servicio: cada operación responde JSON a un GET con sus parámetros en la cadena de consulta.
    [ServiceContract]
    public interface IService
    {
        /// <summary>
        /// Called as GET &lt;service URL&gt;/Detalle_tienda?ID=..., with the parameter name ID as
        /// the key. Renaming the parameter changes the key clients must send, because the host's
        /// formatter looks values up by that name. With ?ID=5&amp;ID=7 the argument becomes "5,7",
        /// because the collection joins repeated keys with commas.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Detalle_tienda(string ID);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Categorias_tienda(string ID);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Colores_tienda(string ID);

        /// <summary>
        /// Without ID in the URL the formatter passes null, while ?ID= with no value passes an
        /// empty string.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Derechohabiente_Sm(string ID);

        /// <summary>
        /// A List&lt;string[]&gt; reply is written as a JSON array of arrays. For example, two rows
        /// of two columns give [["a","b"],["c","d"]], and a null string inside a row is written as
        /// null.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Medicos();

        /// <summary>
        /// The only key is param, so the URL reads Proyectos?param=..., and its content reaches the
        /// method unconverted, as text.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Proyectos(string param);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Docentes_disenio_grafico();

        /// <summary>
        /// Has no parameters, so the path alone selects it. Any query string sent along is ignored
        /// by the host's formatter, whose loop runs over an empty argument array.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Numero_proyectos();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Productos_posgrado();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Productos_posgrado_estadisticas();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Productos_posgrado_estadisticas2();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Cuerpos_Academicos();

        /// <summary>
        /// The element type comes from Portal_Institucional.Class, and its JSON shape follows that
        /// class's serialization contract, so changing its members changes this reply.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<Directorio_Dependencia> Directorio_Dependencias();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Directorio_Dependencias_Detalle(string ID);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Directorio_Personas();

        /// <summary>
        /// Perfil_ingreso, perfil_egreso, Vinculacion, Objetivo and Informacion_General share the
        /// lowercase keys id, tipo and clave. For ?id=3&amp;tipo=a the third argument, clave, is
        /// null.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Perfil_ingreso(string id, string tipo, string clave);

        /// <summary>
        /// The path segment keeps the method's lowercase first letter, perfil_egreso, since it is
        /// taken from the method name as declared.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string perfil_egreso(string id, string tipo, string clave);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Vinculacion(string id, string tipo, string clave);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Objetivo(string id, string tipo, string clave);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Informacion_General(string id, string tipo, string clave);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string imagen(string id);

        /// <summary>
        /// Portada and the Noticias operations that take an argument use idioma as their only key.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Portada(string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Noticias(string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Noticias_Deportes(string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Noticias_Aniversario();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Noticias_Editarial();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Bases_de_datos_privorix_libres();

        /// <summary>
        /// The area value reaches the method after URL decoding, so ?area=a%20b gives the argument
        /// "a b".
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Bases_de_datos_privorix_revistas(string area);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Bases_de_datos_privorix_libros(string area);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string get_area_de_conocimiento();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string get_tipos_libro();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Avisos_Portal();

        /// <summary>
        /// The key is ids. A list packed into one value, such as ids=1,2, arrives as the single
        /// string "1,2", and so does ids=1&amp;ids=2, because repeated keys are joined.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string geturlavisosportal(string ids);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string horario_alumnos(string matricula);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string susau_campanias();

        /// <summary>
        /// Encoded characters in handle are decoded before the method sees them, so 1%2F2 arrives
        /// as "1/2".
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string susau_campanias_detalle(string handle);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Avisos_Conecta();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Calendario_Conecta();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Banco_Preguntas();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Servicios_Conecta();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Agenda_Eventos();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Agenda_Eventos_Titulos();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Contacto(string id);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Contacto_nombre(string nombre);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Contacto_cuenta_servicio(string cuenta);

        /// <summary>
        /// The keys id, nivel and tipo are matched by name, not position, so their order in the URL
        /// does not matter.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Consulta_inscripciones(string id, string nivel, string tipo);

        /// <summary>
        /// Neither WCF nor the host's formatter rejects a request that lacks id_periodo or
        /// matricula, and the missing one arrives as null.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string get_inscripciones_conecta(string id_periodo, string matricula);

        /// <summary>
        /// cantidad and cantidad2 are declared as strings, so text such as 2 is passed as "2" and
        /// any parsing is left to the implementation. Declaring them int would break under the
        /// host's formatter, which assigns strings.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string concierto(string cantidad, string cantidad2);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string materias_posgrado(string id, string tipo);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string materias_pregrado(string id, string tipo);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string prueba_materias();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Cartas_Descriptivas(string id);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Procesos_Activos();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Investigadores();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Investigacion_Productos(string tipo);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Investigacion_Estadisticas(string tipo);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Docentes_Posgrado(string ID);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Productos_Estadisticas();

        /// <summary>
        /// Comparte, Comparte_vencidas and Comparte_historico take the same three keys, tipo,
        /// subtipo and idioma, and return rows as arrays of strings.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Comparte(string tipo, string subtipo, string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Comparte_vencidas(string tipo, string subtipo, string idioma);

        /// <summary>
        /// The key is tipos, plural, unlike the tipo of nearby operations, so sending tipo instead
        /// leaves this argument null.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> AgendaPRIVORIX(string tipos);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string AdjuntosAgendaPRIVORIX(string id, string nombre);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string GetAdjuntosAgendaPRIVORIX(string id);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string ConvocatoriasPRIVORIX(string tipos);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string AgendaPRIVORIXConecta(string tipos);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string AgendaPRIVORIXConectaTitulos();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string[]> Comparte_historico(string tipo, string subtipo, string idioma);

        /// <summary>
        /// Takes handle and idioma and returns a single string, unlike the list-returning Comparte
        /// operations.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Detalle_Comparte(string handle, string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string prueba_sorl();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Destacados(string tipo, string idioma);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Cedula(string ID);

        /// <summary>
        /// A value passed as url must be percent-encoded. An unencoded &amp; splits it, so
        /// url=p?a=1&amp;b=2 gives the argument "p?a=1" and a separate key b.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string busca_url(string url);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Foto_Perfil(string ID);

        /// <summary>
        /// Like Detalle_tienda, Categorias_tienda and Colores_tienda, this operation takes the key
        /// ID, in uppercase as declared.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string Tienda(string ID);
    }
}
