// Stand-in for the address-search server: SOAP 1.1 over HTTP on the framework's own web server.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace AddressSearchServiceStandIn
{
    public static class Program
    {
        public const string ServicePath = "/HostCmdLineApp/AddressSearchService/";

        public static void Main(string[] args) => Create(args).Run();

        /// <summary>Starts the server in this process on a free loopback port; its service address is Address(app).</summary>
        public static async Task<WebApplication> StartAsync()
        {
            var app = Create(new[] { "--urls", "http://127.0.0.1:0" });
            await app.StartAsync();
            return app;
        }

        public static string Address(WebApplication app) => app.Urls.First() + ServicePath;

        private static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(AddressSearchService.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json")));
            var app = builder.Build();
            app.MapPost(ServicePath, context => SoapEndpoint.HandleAsync(context, app.Services.GetRequiredService<AddressSearchService>()));
            return app;
        }
    }
}
