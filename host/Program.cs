using System;
using System.Configuration;
using System.ServiceModel.Web;
using System.Threading;

namespace Portal_Institucional.Host
{
    // Hace la parte de IIS y nada más: abre el servicio en la URL de App.config y espera.
    class Program
    {
        static void Main()
        {
            Uri direccion = new Uri(ConfigurationManager.AppSettings["UrlServicio"]);
            WebServiceHost host = new WebServiceHost(typeof(Service), direccion);
            host.Open();
            Console.WriteLine("Portal_Institucional.Service en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
