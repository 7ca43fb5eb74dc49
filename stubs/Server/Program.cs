// Stand-in for every back end the app calls (identity, mobile identity, fitness member, network search, session
// tracking, incentive, customer service, customization, resource library, web-view hosts, Google Maps). It is an
// HTTP proxy on 127.0.0.1: the app keeps its own URLs and reaches this program through HTTPS_PROXY/HTTP_PROXY.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ALNOVEX.Stubs.Server
{
    public static class StubServer
    {
        /// <summary>
        /// Port from the first argument or ALNOVEX_PROXY_PORT (default 8877, 0 = a free port), state folder from the
        /// second argument (none: nothing is kept after the process); runs until stopped.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            var text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ALNOVEX_PROXY_PORT");
            var port = int.TryParse(text, out var p) ? p : 8877;
            await using var handle = await StartAsync(port, null, args.Length > 1 ? args[1] : null);
            handle.LogRequests = true;
            Console.WriteLine($"ALNOVEX stub server: proxy http://127.0.0.1:{handle.ProxyPort} (stub CA {handle.CaCertificatePath})");
            await handle.WaitForShutdownAsync();
            return 0;
        }

        /// <summary>
        /// Starts the server in this process. Data and the stub CA are read from contentRoot (default: the
        /// program's folder, where the build copies ca.crt, ca.key and data/). With a state folder, what the requests
        /// change is saved in its store.json after each request and loaded from it at the next start.
        /// </summary>
        public static async Task<ServerHandle> StartAsync(int proxyPort = 0, string contentRoot = null, string stateFolder = null)
        {
            contentRoot = contentRoot ?? AppContext.BaseDirectory;
            var stateFile = stateFolder == null ? null : Path.Combine(Directory.CreateDirectory(stateFolder).FullName, "store.json");
            var store = Store.Load(Path.Combine(contentRoot, "data"), stateFile);
            var authority = new CertificateAuthority(Path.Combine(contentRoot, "ca.crt"), Path.Combine(contentRoot, "ca.key"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = contentRoot,
                Args = new[] { "--hostBuilder:reloadConfigOnChange=false" }
            });
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(store);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Listen(IPAddress.Loopback, 0);
                k.Listen(IPAddress.Loopback, 0, l => l.UseHttps(new HttpsConnectionAdapterOptions
                {
                    ServerCertificateSelector = (connection, name) => authority.For(name)
                }));
            });

            var app = builder.Build();
            var handle = new ServerHandle(app, store, Path.Combine(contentRoot, "ca.crt"));
            app.Use(async (context, next) =>
            {
                // Base URLs that end in "/" joined with "/path" give "//path".
                context.Request.Path = new PathString(Regex.Replace(context.Request.Path.Value ?? "/", "/{2,}", "/"));
                await next();
                if (stateFile != null)
                {
                    store.Save(stateFile);
                }
                if (handle.LogRequests)
                {
                    Console.WriteLine($"{context.Request.Method} {context.Request.Host}{context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
                }
            });
            app.UseRouting();
            Identity.Map(app);
            Members.Map(app);
            Search.Map(app);
            Sessions.Map(app);
            Content.Map(app);

            await app.StartAsync();
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
            int PortOf(string scheme) => new Uri(addresses.First(a => a.StartsWith(scheme + "://"))).Port;
            handle.Proxy = Proxy.Start(proxyPort, PortOf("http"), PortOf("https"));
            return handle;
        }
    }

    /// <summary>
    /// A running server: the proxy port to put in HTTPS_PROXY/HTTP_PROXY, and Stop/Dispose.
    /// </summary>
    public sealed class ServerHandle : IAsyncDisposable, IDisposable
    {
        readonly WebApplication _app;

        internal ServerHandle(WebApplication app, Store store, string caCertificatePath)
        {
            _app = app;
            Store = store;
            CaCertificatePath = caCertificatePath;
        }

        internal Proxy Proxy { get; set; }
        public Store Store { get; }
        public string CaCertificatePath { get; }
        public int ProxyPort => Proxy.Port;
        public string ProxyUrl => "http://127.0.0.1:" + ProxyPort;
        public bool LogRequests { get; set; }

        public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

        public async Task StopAsync()
        {
            Proxy?.Stop();
            await _app.StopAsync();
        }

        public async ValueTask DisposeAsync()
        {
            await StopAsync();
            await _app.DisposeAsync();
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Request and reply helpers shared by the back ends.
    /// </summary>
    static class Http
    {
        static readonly JsonNodeOptions CaseInsensitive = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Query string, form fields and a JSON object body merged into one object whose names match in any case.
        /// </summary>
        public static async Task<JsonObject> Input(HttpRequest request)
        {
            var input = new JsonObject(CaseInsensitive);
            foreach (var pair in request.Query)
            {
                input[pair.Key] = pair.Value.ToString();
            }
            if (request.HasFormContentType)
            {
                foreach (var pair in await request.ReadFormAsync())
                {
                    input[pair.Key] = pair.Value.ToString();
                }
                return input;
            }
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    if (JsonNode.Parse(body, CaseInsensitive) is JsonObject json)
                    {
                        foreach (var pair in json.ToList())
                        {
                            json.Remove(pair.Key);
                            input[pair.Key] = pair.Value;
                        }
                    }
                }
                catch (JsonException)
                {
                    // Not JSON: the query alone counts.
                }
            }
            return input;
        }

        public static string S(JsonNode node, string name)
        {
            var value = node?[name];
            var text = value is JsonValue ? value.ToString() : null;
            return string.IsNullOrEmpty(text) ? null : text;
        }

        public static JsonObject O(JsonNode node, string name) => node?[name] as JsonObject;

        public static string Bearer(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        /// <summary>The member of the request's bearer token (access or service bearer), or null.</summary>
        public static Member Caller(HttpContext context) =>
            context.RequestServices.GetRequiredService<Store>().MemberFor(Bearer(context.Request));

        public static IResult Error(int status, string code, string message) =>
            Results.Json(new { ResponseStatus = new { ErrorCode = code, Message = message, Errors = new object[0] } }, statusCode: status);

        public static IResult Unauthorized() => Error(401, "Unauthorized", "A valid, unexpired bearer token is required.");

        /// <summary>
        /// The "authenticate" call of the service back ends: swaps the member's access token (oauth_token, sent as
        /// query, form or JSON) for a bearer token of this service.
        /// </summary>
        public static async Task<IResult> BearerAuth(HttpContext context)
        {
            var store = context.RequestServices.GetRequiredService<Store>();
            var input = await Input(context.Request);
            var provider = S(input, "provider");
            if (provider != null && !string.Equals(provider, "BearerTokenAuthProvider", StringComparison.OrdinalIgnoreCase))
            {
                return Error(400, "InvalidProvider", "Unknown auth provider " + provider);
            }
            var member = store.MemberFor(S(input, "oauth_token"), "access");
            if (member == null)
            {
                return Unauthorized();
            }
            var bearer = store.Issue(member, "bearer", store.BearerTokenLifetime);
            return Results.Json(new
            {
                BearerToken = bearer.Value,
                SessionId = Store.NewSecret(),
                UserName = member.Username,
                UserId = member.MemberId,
                DisplayName = member.FirstName + " " + member.LastName
            });
        }

        public static IEndpointConventionBuilder MapAuth(RouteGroupBuilder group, string pattern) =>
            group.MapMethods(pattern, new[] { "GET", "POST" }, (Func<HttpContext, Task<IResult>>)BearerAuth);

        public static RouteGroupBuilder Host(WebApplication app, params string[] hosts) => app.MapGroup("").RequireHost(hosts);
    }
}
