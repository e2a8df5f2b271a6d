// Stands in for the BellaTo backend, Google Places and Stripe: the server on 127.0.0.1, alone or in-process.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BellaTo.Server
{
    /// <summary>
    /// Start(port) runs the server in this process (0 picks a free port) and returns it with its
    /// address and state; Stop() ends it. Alone: dotnet run --project stubs/BellaTo.Server --urls http://127.0.0.1:5080
    /// </summary>
    public partial class StubServer
    {
        /// <summary>The app's own JSON settings (Refit's defaults): camelCase, enums as camelCase strings.</summary>
        public static readonly JsonSerializerOptions Json = Refit.SystemTextJsonContentSerializer.GetDefaultJsonSerializerOptions();

        WebApplication _app;

        public string BaseUrl { get; private set; }
        public State State { get; private set; }

        /// <summary>Every request received, as "METHOD /path", in order.</summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public static StubServer Start(int port = 0, string dataFile = null)
        {
            var server = new StubServer();
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = Json.PropertyNamingPolicy;
                o.SerializerOptions.DefaultIgnoreCondition = Json.DefaultIgnoreCondition;
                foreach (var converter in Json.Converters)
                    o.SerializerOptions.Converters.Add(converter);
            });
            builder.Services.AddSingleton(server);
            builder.Services.AddSignalR().AddJsonProtocol(o => o.PayloadSerializerOptions = new JsonSerializerOptions(Json));
            server._app = builder.Build();
            server._app.Use((c, next) => { server.Requests.Enqueue(c.Request.Method + " " + c.Request.Path); return next(c); });
            server.Map(server._app);
            server._app.MapHub<RealtimeHub>("/realtime");
            server._app.StartAsync().GetAwaiter().GetResult();

            var address = server._app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            server.BaseUrl = address.Replace("[::1]", "127.0.0.1").TrimEnd('/');
            server.State = State.Load(dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(StubServer).Assembly.Location), "seed.json"), server.BaseUrl);
            return server;
        }

        public void Stop()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public static void Main(string[] args)
        {
            // Only the port of --urls is taken: the server listens on 127.0.0.1 alone.
            var urls = Array.IndexOf(args, "--urls") is int i && i >= 0 && i + 1 < args.Length ? args[i + 1].Split(';')[0] : "http://127.0.0.1:5080";
            var server = Start(new Uri(urls.Replace("*", "localhost").Replace("+", "localhost")).Port);
            Console.WriteLine($"BellaTo server stand-in listening on {server.BaseUrl} (BELLATO_SERVER={server.BaseUrl}); Ctrl+C stops it.");
            // Ctrl+C or a kill (SIGTERM) stops it.
            server._app.WaitForShutdown();
            server.Stop();
        }

        /// <summary>The caller from the bearer token, or null.</summary>
        Session Caller(HttpContext c)
        {
            var header = c.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? State.ReadToken("access", header.Substring(7).Trim()) : null;
        }

        /// <summary>Runs a handler for the signed-in caller under the state's lock; 401 without a valid token.</summary>
        IResult Authorized(HttpContext c, Func<Session, IResult> handler)
        {
            lock (State)
            {
                var session = Caller(c);
                return session == null ? Results.Json(new ApiErrorResponse { Error = new ErrorDto { Description = "Authorization has been denied for this request." } }, statusCode: 401) : handler(session);
            }
        }

        /// <summary>The error body the app reads: {"error":{"description":...}}.</summary>
        static IResult Fail(int status, string description) =>
            Results.Json(new ApiErrorResponse { Error = new ErrorDto { Description = description } }, statusCode: status);

        /// <summary>Sends a hub event to the residents connected for that building.</summary>
        void Broadcast(string buildingId, string method, object payload) =>
            _app.Services.GetRequiredService<IHubContext<RealtimeHub>>().Clients.Group(RealtimeHub.Group(buildingId)).SendAsync(method, payload);
    }

    /// <summary>
    /// The live feed. A client connects with its access token (the access_token query, as SignalR
    /// sends it, or an Authorization header) and joins its building's group; the server calls
    /// NewPost(PostDto) and NewComment(CommentDto) on it.
    /// </summary>
    public class RealtimeHub : Hub
    {
        readonly StubServer _server;

        public RealtimeHub(StubServer server)
        {
            _server = server;
        }

        internal static string Group(string buildingId) => "building:" + buildingId;

        public override async Task OnConnectedAsync()
        {
            var request = Context.GetHttpContext().Request;
            var header = request.Headers.Authorization.ToString();
            var token = request.Query["access_token"].FirstOrDefault()
                ?? (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null);
            Session session;
            lock (_server.State)
                session = _server.State.ReadToken("access", token);
            if (session == null)
            {
                Context.Abort();
                return;
            }
            await Groups.AddToGroupAsync(Context.ConnectionId, Group(session.BuildingId));
            await base.OnConnectedAsync();
        }
    }
}
