using System;
using AddressSearchServiceStandIn;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Ixlevia.Tests
{
    /// <summary>The address-search server stand-in, in this process on a free loopback port.</summary>
    internal sealed class Server : IDisposable
    {
        private readonly WebApplication _app;

        public Server()
        {
            _app = Program.StartAsync().GetAwaiter().GetResult();
            Address = Program.Address(_app);
            Service = _app.Services.GetRequiredService<AddressSearchService>();
        }

        public string Address { get; }
        public AddressSearchService Service { get; }

        /// <summary>Registers this device for the employee, as an earlier registration would have.</summary>
        public Server WithDevice(string email)
        {
            Service.RegisterAsync(new AuthenticationToken { User = new UwpUser { Email = email }, Ashwid = CoreBusinessLogic.GetAshwid() }).Wait();
            return this;
        }

        public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
    }
}
