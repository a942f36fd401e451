// Stand-in for the service broker host, which can't be had: it reads its settings, starts the
// hosted parts (the WMS Web API module and the mobile LMS service), serves their routes over HttpListener on a loopback address and makes the calls
// the host makes on a timer. It does the host's part and no more.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Dependencies;
using BLServicesBaseInterfaces;
using BxServiceBroker;
using BxServiceBrokerWebAPIBase;
using BxServiceLib.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Unity;
using Unity.Exceptions;

namespace BrokerHost
{
    public class BrokerSettings
    {
        public string HttpPrefix { get; set; }
        public string WMSInstallationLocation { get; set; }
        public int KillTimeSeconds { get; set; }
        public int TimerSeconds { get; set; }
        public List<DatabaseEntry> Databases { get; set; }

        /// <summary>A relative installation path is taken from the settings file's folder.</summary>
        public static BrokerSettings Load(string path)
        {
            var settings = JsonConvert.DeserializeObject<BrokerSettings>(File.ReadAllText(path));
            settings.WMSInstallationLocation = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), settings.WMSInstallationLocation));
            return settings;
        }
    }

    public class Broker : IDisposable
    {
        private readonly BrokerSettings mySettings;
        private IWebAPIModuleBase myModule;
        private Timer myTimer;
        private HttpListener myListener;

        public HttpServer Server { get; private set; }

        public BXMobileLMSBLL.BXMobileLMSBLL Lms { get; private set; }

        /// <summary>The databases the WMS module kept: those with the add-on.</summary>
        public List<DatabaseEntry> WmsDatabases { get; private set; }

        public string StartupSeconds { get; private set; }

        public Broker(BrokerSettings settings)
        {
            mySettings = settings;
        }

        /// <summary>Starts the hosted parts and builds the Web API server; Listen serves it.</summary>
        public void Start()
        {
            var watch = Stopwatch.StartNew();
            BrokerConfiguration.Me = new BrokerConfiguration
            {
                WMSInstallationLocation = mySettings.WMSInstallationLocation,
                KillTimeSeconds = mySettings.KillTimeSeconds
            };

            var container = new UnityContainer();
            myModule = new WMSWebAPI.WMSWebAPI();
            string databases = DatabaseEntry.FromList(mySettings.Databases);
            myModule.Initialize(container, ref databases);
            WmsDatabases = DatabaseEntry.ToList(databases);
            foreach (var db in WmsDatabases)
                myModule.GetWmsFeedbackActivation(db.DatabaseName);

            Lms = new BXMobileLMSBLL.BXMobileLMSBLL(typeof(Broker).Assembly.GetName().Version);
            Lms.SetDatabases(mySettings.Databases);

            var config = new HttpConfiguration();
            config.MapHttpAttributeRoutes();
            config.DependencyResolver = new UnityResolver(container);
            config.MessageHandlers.Add(new RequestPropertiesHandler());
            config.MessageHandlers.Add(new LmsHandler(Lms));
            config.EnsureInitialized();
            Server = new HttpServer(config);

            StartupSeconds = ((int)watch.Elapsed.TotalSeconds).ToString();
            if (mySettings.TimerSeconds > 0)
                myTimer = new Timer(_ => OnTimer(), null, mySettings.TimerSeconds * 1000, mySettings.TimerSeconds * 1000);
        }

        /// <summary>The host's periodic calls on the WMS module.</summary>
        public void OnTimer()
        {
            myModule.UpdateWebApiTokens();
            foreach (var db in WmsDatabases)
                myModule.SaveFeedbackDataToWmsDatabase(db.DatabaseName, StartupSeconds);
        }

        public void Listen()
        {
            myListener = new HttpListener();
            myListener.Prefixes.Add(mySettings.HttpPrefix);
            myListener.Start();
            var invoker = new HttpMessageInvoker(Server);
            Task.Run(async () =>
            {
                while (myListener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await myListener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Serve(invoker, context));
                }
            });
        }

        private static async Task Serve(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            body.Position = 0;
            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url)
            {
                Content = new StreamContent(body)
            };
            foreach (string name in context.Request.Headers.AllKeys)
            {
                string[] values = context.Request.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values))
                    request.Content.Headers.TryAddWithoutValidation(name, values);
            }

            using (var response = await invoker.SendAsync(request, CancellationToken.None))
            {
                context.Response.StatusCode = (int)response.StatusCode;
                if (response.Content != null)
                {
                    context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            myTimer?.Dispose();
            myListener?.Close();
            Server?.Dispose();
        }
    }

    /// <summary>Copies the headers the module reads into the request properties of those names.</summary>
    public class RequestPropertiesHandler : DelegatingHandler
    {
        private static readonly string[] Names = { "WMS_ACCESSTOKEN", "WMS_DATABASE" };

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            foreach (string name in Names)
            {
                if (request.Headers.TryGetValues(name, out IEnumerable<string> values))
                    request.Properties[name] = values.First();
            }
            return base.SendAsync(request, cancellationToken);
        }
    }

    /// <summary>
    /// POST lms/{method} calls the mobile service: the body is a JSON array of the arguments that
    /// follow the request context, whose company is the WMS_DATABASE header; the overload is the
    /// one with that many arguments. The answer is the result as JSON, or 400 with the error.
    /// </summary>
    public class LmsHandler : DelegatingHandler
    {
        private readonly BXMobileLMSBLL.BXMobileLMSBLL myService;

        public LmsHandler(BXMobileLMSBLL.BXMobileLMSBLL service)
        {
            myService = service;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string[] path = request.RequestUri.AbsolutePath.Trim('/').Split('/');
            if (request.Method != HttpMethod.Post || path.Length != 2 || path[0] != "lms")
                return await base.SendAsync(request, cancellationToken);

            IEnumerable<string> database;
            var context = new BLRequestContext { AuthenticationContext = request.Headers.TryGetValues("WMS_DATABASE", out database) ? database.First() : null };
            HttpStatusCode status = HttpStatusCode.OK;
            object answer;
            try
            {
                string body = await request.Content.ReadAsStringAsync();
                answer = Invoke(path[1], string.IsNullOrWhiteSpace(body) ? new JArray() : JArray.Parse(body), context);
            }
            catch (Exception ex)
            {
                status = HttpStatusCode.BadRequest;
                answer = new { Error = ex.Message };
            }
            return new HttpResponseMessage(status) { Content = new StringContent(JsonConvert.SerializeObject(answer), Encoding.UTF8, "application/json") };
        }

        private object Invoke(string name, JArray args, BLRequestContext context)
        {
            foreach (MethodInfo method in typeof(BXMobileLMSServices.ILMSServices).GetMethods().Where(m => m.Name == name && m.Name != "SetDatabases"))
            {
                List<ParameterInfo> parameters = method.GetParameters().ToList();
                bool withContext = parameters.Count > 0 && parameters[0].ParameterType == typeof(BLRequestContext);
                if (withContext)
                    parameters.RemoveAt(0);
                if (parameters.Count != args.Count)
                    continue;
                var values = parameters.Select((p, i) => args[i].ToObject(p.ParameterType)).ToList();
                if (withContext)
                    values.Insert(0, context);
                try
                {
                    return method.Invoke(myService, values.ToArray());
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
            throw new Exception(string.Format("The mobile service has no call {0} with {1} arguments", name, args.Count));
        }
    }

    /// <summary>Web API builds controllers through the Unity container the module registered them in.</summary>
    public class UnityResolver : IDependencyResolver
    {
        private readonly IUnityContainer myContainer;

        public UnityResolver(IUnityContainer container)
        {
            myContainer = container;
        }

        public object GetService(Type serviceType)
        {
            try { return myContainer.Resolve(serviceType); }
            catch (ResolutionFailedException) { return null; }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            try { return myContainer.ResolveAll(serviceType); }
            catch (ResolutionFailedException) { return new List<object>(); }
        }

        public IDependencyScope BeginScope()
        {
            return this;
        }

        public void Dispose()
        {
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "settings.json";
            var settings = BrokerSettings.Load(path);
            var broker = new Broker(settings);
            broker.Start();
            broker.Listen();
            Console.WriteLine("WMS databases: " + string.Join(", ", broker.WmsDatabases.Select(d => d.DatabaseName)));
            Console.WriteLine("Listening on " + settings.HttpPrefix + " (Ctrl+C to stop)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
