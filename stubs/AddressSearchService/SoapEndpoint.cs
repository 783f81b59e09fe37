// Stand-in for the address-search server: answers the SOAP 1.1 calls of a BasicHttpBinding client with DataContractSerializer bodies.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;
using Ixlevia.AddressSearch.Uwp.IxleviaService;
using Microsoft.AspNetCore.Http;

namespace AddressSearchServiceStandIn
{
    internal static class SoapEndpoint
    {
        private const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Tempuri = "http://tempuri.org/";

        /// <summary>Reads the operation named by SOAPAction and its parameters, runs it, and writes its result or a fault.</summary>
        public static async Task HandleAsync(HttpContext context, IAddressSearchService service)
        {
            string action = context.Request.Headers["SOAPAction"].ToString().Trim('"');
            var method = typeof(IAddressSearchService).GetMethods()
                .FirstOrDefault(m => m.GetCustomAttribute<OperationContractAttribute>().Action == action);
            string operation = action.Substring(action.LastIndexOf('/') + 1);

            var request = new MemoryStream();
            await context.Request.Body.CopyToAsync(request);
            request.Position = 0;

            var response = new MemoryStream();
            using (var writer = XmlDictionaryWriter.CreateTextWriter(response, new System.Text.UTF8Encoding(false), ownsStream: false))
            {
                writer.WriteStartElement("s", "Envelope", Envelope);
                writer.WriteStartElement("s", "Body", Envelope);
                try
                {
                    if (method == null)
                        throw new InvalidOperationException("Unknown action " + action);
                    object[] args = ReadParameters(request, operation, method.GetParameters());
                    var task = (Task)method.Invoke(service, args);
                    await task;
                    writer.WriteStartElement(operation + "Response", Tempuri);
                    if (method.ReturnType.IsGenericType)
                    {
                        object result = task.GetType().GetProperty("Result").GetValue(task);
                        new DataContractSerializer(method.ReturnType.GetGenericArguments()[0], operation + "Result", Tempuri).WriteObject(writer, result);
                    }
                    writer.WriteEndElement();
                    context.Response.StatusCode = 200;
                }
                catch (Exception e)
                {
                    writer.WriteStartElement("s", "Fault", Envelope);
                    writer.WriteElementString("faultcode", "s:Server");
                    writer.WriteElementString("faultstring", (e as TargetInvocationException)?.InnerException?.Message ?? e.Message);
                    writer.WriteEndElement();
                    context.Response.StatusCode = 500;
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            response.Position = 0;
            await response.CopyToAsync(context.Response.Body);
        }

        private static object[] ReadParameters(Stream request, string operation, ParameterInfo[] parameters)
        {
            var args = new object[parameters.Length];
            using var reader = XmlDictionaryReader.CreateTextReader(request, XmlDictionaryReaderQuotas.Max);
            reader.ReadToFollowing("Body", Envelope);
            reader.ReadToFollowing(operation, Tempuri);
            if (reader.IsEmptyElement)
                return args;
            reader.ReadStartElement(operation, Tempuri);
            for (int i = 0; i < parameters.Length; i++)
            {
                reader.MoveToContent();
                if (reader.IsStartElement(parameters[i].Name, Tempuri))
                    args[i] = new DataContractSerializer(parameters[i].ParameterType, parameters[i].Name, Tempuri).ReadObject(reader, true);
            }
            return args;
        }
    }
}
