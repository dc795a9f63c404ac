/*
 * Starts the web host through Startup. When the command line contains --migrate-passwords, it
 * instead runs only the password migration and exits without starting ASP.NET Core.
 */
using Obvaria.Core.FrameWork.Migrations;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace WebSiteObvaria
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            // The flag may appear at any position among the arguments, but Contains matches only
            // the exact string.
            if (args.Contains("--migrate-passwords"))
            {
                await ExecutePasswordMigrationAsync().ConfigureAwait(false);
                return; // Cuarentena estricta: corta la ejecución de Program.cs para evitar el arranque de ASP.NET Core
            }

            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                });
        /// <summary>
        /// Builds its own configuration because no host exists on this path. Environment variables
        /// are added after appsettings.json, so a variable can override the connection string from
        /// the file.
        /// </summary>
        private static async Task ExecutePasswordMigrationAsync()
        {
            var configuration = new ConfigurationBuilder()
                .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
                .AddEnvironmentVariables()
                .Build();
            var connectionString = configuration.GetConnectionString("DefaultConnection");
            // A missing or blank connection string throws before any migration work, and the
            // exception propagates out of Main.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new InvalidOperationException("La cadena de conexión 'DefaultConnection' no se encuentra configurada.");
            }
            var migrationTool = new PasswordMigrationTool(connectionString, batchSize: 500);
            Console.WriteLine("Iniciando proceso de migración criptográfica de contraseñas...");
            await migrationTool.ExecuteMigrationAsync().ConfigureAwait(false);
            // This message prints only after ExecuteMigrationAsync completes without throwing.
            Console.WriteLine("Migración de contraseñas finalizadas con éxito.");
        }
    }
}
