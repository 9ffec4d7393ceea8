// STAND-IN for SharePoint Online and its CSOM client library Microsoft.SharePoint.Client, which NuGet does not serve
// and which can't be reached here. It holds only the types and members that Portal_Institucional calls.
// A site's lists are JSON files in the folder named by the appSetting "SharePointDatos":
//   <folder>/<site path>/Lists/<list title>.json    an array of items, each an object of field name -> value:
//     ISO dates ("...Z", UTC as SharePoint gives them) -> DateTime; [{"LookupValue": ...}] -> FieldLookupValue[]
//     (a multi-valued lookup), {"LookupValue": ...} -> FieldLookupValue (single-valued); {"Url": ...} -> FieldUrlValue;
//     "Id" is the item's id.
//   <folder>/<site path>/Lists/<list title>/Attachments/<item id>/<file>    the item's attachments.
// Sign-in is not rebuilt: the credentials are not used. No CAML is evaluated (the program sends an empty CamlQuery).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;
using Newtonsoft.Json.Linq;

namespace Microsoft.SharePoint.Client
{
    public enum ClientAuthenticationMode { Default }

    public class SharePointOnlineCredentials : ICredentials
    {
        public SharePointOnlineCredentials(string username, SecureString password) { }
        /// <summary>
        /// Returns null, and the username and password are dropped, so nothing signs in. The real
        /// class authenticates against SharePoint Online.
        /// </summary>
        public NetworkCredential GetCredential(Uri uri, string authType) { return null; }
    }

    public abstract class ClientObject
    {
        internal abstract void Cargar();
    }

    public class ClientContext
    {
        private readonly List<ClientObject> pendientes = new List<ClientObject>();

        public ClientContext(string webFullUrl)
        {
            RutaSitio = new Uri(webFullUrl).AbsolutePath.TrimEnd('/');
            Web = new Web(this);
        }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public ICredentials Credentials { get; set; }
        public Web Web { get; }
        internal string RutaSitio { get; }

        internal static string Archivo(string rutaRelativa)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["SharePointDatos"], rutaRelativa.TrimStart('/'));
        }

        /// <summary>
        /// Ignores the retrieval expressions and only queues the object, so all of an item's fields
        /// are read later. CSOM limits the load to the properties named.
        /// </summary>
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            pendientes.Add(clientObject);
        }

        /// <summary>
        /// Reads JSON files and folders on disk rather than sending one batched request to the
        /// server.
        /// </summary>
        public void ExecuteQuery()
        {
            foreach (ClientObject objeto in pendientes)
                objeto.Cargar();
            pendientes.Clear();
        }
    }

    public class Web
    {
        internal Web(ClientContext contexto) { Lists = new ListCollection(contexto); }
        public ListCollection Lists { get; }
    }

    public class ListCollection
    {
        private readonly ClientContext contexto;
        internal ListCollection(ClientContext contexto) { this.contexto = contexto; }
        public List GetByTitle(string title) { return new List(contexto, title); }
    }

    public class CamlQuery
    {
    }

    public class List
    {
        internal List(ClientContext contexto, string titulo)
        {
            RutaLista = contexto.RutaSitio + "/Lists/" + titulo;
        }
        internal string RutaLista { get; }

        internal IEnumerable<ListItem> LeerElementos()
        {
            string archivo = ClientContext.Archivo(RutaLista + ".json");
            if (!System.IO.File.Exists(archivo))
                throw new ServerException("List '" + Path.GetFileName(RutaLista) + "' does not exist.");
            return JArray.Parse(System.IO.File.ReadAllText(archivo)).Cast<JObject>().Select(o => new ListItem(this, o));
        }

        /// <summary>
        /// The query is ignored and every item in the list file comes back in file order, while
        /// CSOM applies the query's CAML view.
        /// </summary>
        public ListItemCollection GetItems(CamlQuery query) { return new ListItemCollection(this); }
        public ListItem GetItemById(string id) { return new ListItem(this, id); }
    }

    public class ServerException : Exception
    {
        public ServerException(string message) : base(message) { }
    }

    public class ListItemCollection : ClientObject, IEnumerable<ListItem>
    {
        private readonly List lista;
        private List<ListItem> elementos;
        internal ListItemCollection(List lista) { this.lista = lista; }
        internal override void Cargar() { elementos = lista.LeerElementos().ToList(); }

        public IEnumerator<ListItem> GetEnumerator()
        {
            if (elementos == null)
                throw new InvalidOperationException("The collection has not been initialized. Load it and call ExecuteQuery.");
            return elementos.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ListItem : ClientObject
    {
        private readonly List lista;
        private readonly string idBuscado;
        private Dictionary<string, object> campos;

        internal ListItem(List lista, JObject datos) { this.lista = lista; Leer(datos); }
        internal ListItem(List lista, string id)
        {
            this.lista = lista;
            idBuscado = id;
            AttachmentFiles = new AttachmentCollection(lista.RutaLista + "/Attachments/" + id);
        }

        private void Leer(JObject datos)
        {
            campos = datos.Properties().ToDictionary(p => p.Name, p => Valor(p.Value));
            AttachmentFiles = new AttachmentCollection(lista.RutaLista + "/Attachments/" + Id);
        }

        internal override void Cargar()
        {
            ListItem encontrado = lista.LeerElementos().FirstOrDefault(e => e.Id.ToString() == idBuscado);
            if (encontrado == null)
                throw new ServerException("Item does not exist. It may have been deleted by another user.");
            campos = encontrado.campos;
        }

        private static object Valor(JToken valor)
        {
            switch (valor.Type)
            {
                case JTokenType.Null: return null;
                case JTokenType.Integer: return valor.Value<int>();
                case JTokenType.Object:
                    if (valor["LookupValue"] != null)
                        return Busqueda(valor);
                    return new FieldUrlValue { Url = (string)valor["Url"] };
                case JTokenType.Array: return valor.Select(Busqueda).ToArray();
                default: return ((JValue)valor).Value;
            }
        }

        private static FieldLookupValue Busqueda(JToken valor)
        {
            return new FieldLookupValue { LookupValue = (string)valor["LookupValue"] };
        }

        public object this[string fieldName]
        {
            get
            {
                if (campos == null || !campos.ContainsKey(fieldName))
                    throw new PropertyOrFieldNotInitializedException();
                return campos[fieldName];
            }
        }
        public int Id { get { return Convert.ToInt32(this["Id"]); } }
        public AttachmentCollection AttachmentFiles { get; private set; }
    }

    public class PropertyOrFieldNotInitializedException : InvalidOperationException
    {
        public PropertyOrFieldNotInitializedException()
            : base("The property or field has not been initialized. It has not been requested or the request has not been executed.") { }
    }

    public class FieldLookupValue
    {
        public string LookupValue { get; set; }
    }

    public class FieldUrlValue
    {
        public string Url { get; set; }
    }

    public class AttachmentCollection : ClientObject, IEnumerable<Attachment>
    {
        private readonly string carpeta;
        private List<Attachment> adjuntos;
        internal AttachmentCollection(string carpeta) { this.carpeta = carpeta; }

        internal override void Cargar()
        {
            string ruta = ClientContext.Archivo(carpeta);
            adjuntos = (Directory.Exists(ruta) ? Directory.GetFiles(ruta) : new string[0])
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new Attachment { FileName = Path.GetFileName(f), ServerRelativeUrl = carpeta + "/" + Path.GetFileName(f) })
                .ToList();
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            if (adjuntos == null)
                throw new InvalidOperationException("The collection has not been initialized. Load it and call ExecuteQuery.");
            return adjuntos.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Attachment
    {
        public string FileName { get; internal set; }
        public string ServerRelativeUrl { get; internal set; }
    }

    public class FileInformation
    {
        public Stream Stream { get; internal set; }
    }

    public class File
    {
        public static FileInformation OpenBinaryDirect(ClientContext context, string serverRelativeUrl)
        {
            // Opens the mapped local file, while the real method downloads the file over HTTP from
            // the site.
            return new FileInformation { Stream = System.IO.File.OpenRead(ClientContext.Archivo(serverRelativeUrl)) };
        }
    }
}
