/*
 * The program's entry point builds a generic host with the default configuration, logging and web
 * host settings. It then hands service and pipeline setup to Startup and runs until shutdown.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CamDo
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    // Startup is constructed by the host, and its ConfigureServices and Configure
                    // methods set up the services and the request pipeline.
                    webBuilder.UseStartup<Startup>();
                });
    }
}
