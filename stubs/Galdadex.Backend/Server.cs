// Stand-in for the chain's servers: auth, config, core, document, loyalty, couponing, payment and
// notification, one ASP.NET Core app on 127.0.0.1 with one path prefix
// per service, doing their work on an in-memory store loaded from seed.json. Mail the real servers
// send is written to the log (and kept in Outbox) with its link; a GET on the link confirms.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Galdadex.Backend
{
    public class Server
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public Store Store { get; }
        public Auth Auth { get; }
        public ILogger Log { get; private set; }
        public ConcurrentQueue<(string To, string Subject, string Link)> Outbox { get; } = new();

        Server(string seedPath)
        {
            Store = new Store(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Auth = new Auth(Store);
            foreach (var customer in Store.All("Customers"))
            {
                if (customer["Password"] != null)
                {
                    customer["_PasswordHash"] = Auth.Hash(Store.Str(customer["Password"]), Store.Str(customer["CustomerId"]));
                    customer.Remove("Password");
                }
            }
        }

        /// <summary>Builds the app; <c>--urls</c> in args sets the address, else <see cref="DefaultUrl"/>.</summary>
        public static WebApplication Build(string[] args, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }
            // the log (mail included) goes to stderr, so a host in the same process keeps stdout for itself
            builder.Logging.ClearProviders().AddConsole(o => o.LogToStandardErrorThreshold = LogLevel.Trace).AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var server = new Server(seedPath);
            builder.Services.AddSingleton(server);
            builder.Services.AddSignalR();
            var app = builder.Build();
            server.Log = app.Logger;
            app.UseWebSockets();
            app.Use(server.Guard);
            server.Auth.Map(app);
            Api.Map(app, server);
            return app;
        }

        /// <summary>Starts the stand-in in this process, e.g. <c>Server.Start("http://127.0.0.1:5081")</c>.</summary>
        public static WebApplication Start(string url, string seedPath = null)
        {
            var app = Build(new[] { "--urls", url }, seedPath);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static void Stop(WebApplication app)
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IAsyncDisposable)app).DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public static Server Of(WebApplication app) => app.Services.GetRequiredService<Server>();

        /// <summary>What the real servers send by mail goes to the log, with the link to open.</summary>
        public void Mail(string to, string subject, string link)
        {
            Outbox.Enqueue((to, subject, link));
            Log.LogInformation("Mail to {To}: {Subject}{Link}", to, subject, link == null ? "" : " - open " + link);
        }

        static readonly string[] Anonymous = { "/auth/", "/core/confirm/", "/document/api/v1/file/get", "/payment/api/v1/zenrozo/paymentReceiver" };

        /// <summary>Turns ApiExceptions into the services' error body and checks the bearer of every call but the anonymous ones.</summary>
        async Task Guard(HttpContext context, Func<Task> next)
        {
            try
            {
                var path = context.Request.Path.Value ?? "";
                if (!Anonymous.Any(a => path.StartsWith(a, StringComparison.OrdinalIgnoreCase)))
                {
                    var header = context.Request.Headers.Authorization.FirstOrDefault();
                    var token = header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                        ? header[7..].Trim() : context.Request.Query["access_token"].FirstOrDefault();
                    var claims = Auth.Verify(token);
                    if (claims == null)
                    {
                        throw new ApiException(401, "Unauthorized");
                    }
                    context.Items["claims"] = claims;
                }
                await next();
                if (context.Response.StatusCode == 404 && !context.Response.HasStarted && context.Response.ContentLength == null)
                {
                    throw new ApiException(404, "Not found", null, path);
                }
            }
            catch (ApiException e) when (!context.Response.HasStarted)
            {
                context.Response.StatusCode = e.Status;
                await context.Response.WriteAsJsonAsync(new JsonObject { ["Code"] = e.Code, ["Message"] = e.Message, ["Description"] = e.Description });
            }
        }

        public static JsonObject Claims(HttpContext context) => context.Items["claims"] as JsonObject;

        public string ClientId(HttpContext context) => Store.Str(Claims(context)?["client_id"]);

        /// <summary>The customer the bearer names; guests get 403.</summary>
        public JsonObject Customer(HttpContext context)
        {
            var id = Store.Str(Claims(context)?["customer_id"]);
            return (id == null ? null : Store.Find("Customers", "CustomerId", id))
                ?? throw new ApiException(403, "Forbidden", null, "A customer token is needed");
        }
    }
}
