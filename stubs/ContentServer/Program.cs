// Stand-in for the app's download server (not the real server), for tests and the example, serving a folder on 127.0.0.1.
// Usage: dotnet ContentServer.dll --port 5123 --root /some/folder
// GET and HEAD, Range (206), ETag and Content-Length come from the static-file middleware; unknown paths give 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

int port = 5123;
string root = Directory.GetCurrentDirectory();
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--port")
    {
        port = int.Parse(args[++i]);
    }
    else if (args[i] == "--root")
    {
        root = args[++i];
    }
}

WebApplication app = ContentServer.Server.Start(root, port);
Console.WriteLine("listening on " + ContentServer.Server.BaseUrl(app));
app.WaitForShutdown();

namespace ContentServer
{
    public static class Server
    {
        // Starts serving the files of root on http://127.0.0.1:port/ (port 0 picks a free port) and returns the running app.
        public static WebApplication Start(string root, int port)
        {
            string fullRoot = Path.GetFullPath(root);
            if (!Directory.Exists(fullRoot))
            {
                throw new DirectoryNotFoundException(fullRoot);
            }

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(Server).Assembly.GetName().Name,
                EnvironmentName = Environments.Production,
                ContentRootPath = AppContext.BaseDirectory,
                Args = Array.Empty<string>()
            });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));

            WebApplication app = builder.Build();
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(fullRoot),
                ServeUnknownFileTypes = true,
                DefaultContentType = "application/octet-stream"
            });
            app.Start();
            return app;
        }

        // The address the app listens on, as "http://127.0.0.1:PORT/".
        public static string BaseUrl(WebApplication app)
        {
            return app.Urls.First().TrimEnd('/') + "/";
        }
    }
}
