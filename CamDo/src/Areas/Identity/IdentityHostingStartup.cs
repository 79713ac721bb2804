/*
 * Registers an assembly hosting startup whose Configure adds an empty ConfigureServices callback,
 * so it registers no services of its own.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;


[assembly: HostingStartup(typeof(CamDo.Areas.Identity.IdentityHostingStartup))]
namespace CamDo.Areas.Identity
{
    public class IdentityHostingStartup : IHostingStartup
    {
        public void Configure(IWebHostBuilder builder)
        {
            builder.ConfigureServices((context, services) => {
            });
        }
    }
}
