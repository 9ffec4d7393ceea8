using System;
using System.Collections.Specialized;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Threading;
using System.Web;

namespace Portal_Institucional.Host
{
    // Hace la parte de IIS y nada más: abre el servicio en la URL de App.config y espera.
    class Program
    {
        static void Main()
        {
            Uri direccion = new Uri(ConfigurationManager.AppSettings["UrlServicio"]);
            WebServiceHost host = new WebServiceHost(typeof(Service), direccion);
            host.AddServiceEndpoint(typeof(IService), new WebHttpBinding(), "").Behaviors.Add(new ConsultaComoIIS());
            host.Open();
            Console.WriteLine("Portal_Institucional.Service en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    // WCF bajo IIS parte la consulta en '&' y '=' y luego decodifica cada parte ('+' es espacio);
    // el UriTemplate de Mono decodifica antes de partir. Cada parámetro toma el valor que IIS le daría.
    class ConsultaComoIIS : WebHttpBehavior
    {
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            return new Formateador(operation, base.GetRequestDispatchFormatter(operation, endpoint));
        }

        class Formateador : IDispatchMessageFormatter
        {
            readonly OperationDescription operacion;
            readonly IDispatchMessageFormatter original;

            public Formateador(OperationDescription operacion, IDispatchMessageFormatter original)
            {
                this.operacion = operacion;
                this.original = original;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                NameValueCollection consulta = HttpUtility.ParseQueryString(message.Headers.To.Query);
                for (int i = 0; i < parameters.Length; i++)
                    parameters[i] = consulta[operacion.Messages[0].Body.Parts[i].Name];
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return original.SerializeReply(messageVersion, parameters, result);
            }
        }
    }
}
