// Stands in for the app's servers: one local ASP.NET Core program that answers what the app's
// backend clients ask of Odo (with Rodis), Odin, CiVi, DiVi, EmergencyInfo, Matomo and the sign-in pages.
using System;
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Backend
{
    /// <summary>
    /// Entry point. Each stood-in server answers under its own path prefix, so the app's base URL
    /// settings point at <c>http://127.0.0.1:PORT/odo/</c>, <c>/odin/</c>, <c>/civi/</c>, <c>/divi/</c>,
    /// <c>/emergencyinfo/</c> and <c>/matomo/</c>; the sign-in pages answer under <c>/login/</c>.
    /// </summary>
    public static class Program
    {
        /// <summary>Address used when no <c>--urls</c> is given.</summary>
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>Runs the server until it is stopped.</summary>
        public static void Main(string[] args)
        {
            CreateApp(args).Run();
        }

        /// <summary>
        /// Builds the server. Settings (command line <c>--Name=value</c> or environment): <c>urls</c>,
        /// <c>DataDir</c> (folder of the data files), <c>BasicUser</c> and <c>BasicPassword</c> (the
        /// account the Odo/Rodis/Odin clients must send; both empty turns the check off).
        /// </summary>
        public static WebApplication CreateApp(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.WebHost.UseUrls(builder.Configuration["urls"] ?? DefaultUrl);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var config = builder.Configuration;
            var dataDir = config["DataDir"] ?? Path.Combine(AppContext.BaseDirectory, "data");
            builder.Services.AddSingleton(new DataStore(dataDir));
            builder.Services.AddSingleton<SignInStore>();
            builder.Services.AddSingleton<PushStore>();
            builder.Services.AddSingleton<AccountStore>();
            builder.Services.AddSingleton<MatomoStore>();

            var app = builder.Build();
            var user = config["BasicUser"] ?? "unterwegs";
            var password = config["BasicPassword"] ?? "unterwegs";
            var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));

            // Odo, Rodis and Odin share one Basic account (the app builds one provider for all three).
            app.Use(async (context, next) =>
            {
                if ((context.Request.Path.StartsWithSegments("/odo") || context.Request.Path.StartsWithSegments("/odin")) &&
                    (user.Length > 0 || password.Length > 0) && context.Request.Headers.Authorization != expected)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.Headers.WWWAuthenticate = "Basic realm=\"backend\"";
                    return;
                }

                await next(context);
            });

            OdoEndpoints.Map(app.MapGroup("/odo"));
            RodisEndpoints.Map(app.MapGroup("/odo"));
            OdinEndpoints.Map(app.MapGroup("/odin"));
            CiviEndpoints.Map(app.MapGroup("/civi"));
            DiviEndpoints.Map(app.MapGroup("/divi"));
            SignInEndpoints.Map(app.MapGroup("/login"));
            StatusEndpoints.Map(app.MapGroup("/emergencyinfo"), app.MapGroup("/matomo"));
            return app;
        }
    }
}
