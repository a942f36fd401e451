using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using BrokerHost;
using BxServiceLib.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests
{
    [CollectionDefinition("Broker")]
    public class BrokerCollection : ICollectionFixture<BrokerFixture>
    {
    }

    /// <summary>Both hosted parts started the way the broker stand-in starts them, its routes served in memory.</summary>
    public class BrokerFixture : IDisposable
    {
        public const string Company = "DEMO_WMS";

        public Broker Broker { get; }
        public string Token { get; }
        private readonly HttpClient myClient;

        public BrokerFixture()
        {
            BrokerSettings settings = Settings();
            // A second company with the add-on, for calls that close all of a kind.
            settings.Databases.Add(new DatabaseEntry { DatabaseName = "DEMO_SMALL", SQLVersion = "MSSQL 2019", Server = "localhost" });
            Broker = new Broker(settings);
            Broker.Start();
            Broker.Server.Configuration.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            myClient = new HttpClient(Broker.Server);
            Token = (string)Post("authentication/login", new { UserName = "manager", Password = "secret" }).Body["Result"]["Token"];
        }

        public static BrokerSettings Settings()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BackEnd.slnx")))
                dir = Path.GetDirectoryName(dir);
            BrokerSettings settings = BrokerSettings.Load(Path.Combine(dir, "stubs", "Broker", "settings.json"));
            settings.TimerSeconds = 0;
            return settings;
        }

        /// <summary>Posts a JSON body (a string is sent as it is) to a WMS route with the company and
        /// the token; a route from the root ("/lms/...") goes without a token.</summary>
        public (HttpStatusCode Status, JToken Body) Post(string route, object body = null, string database = Company, string token = "")
        {
            if (route.StartsWith("/"))
                token = null;
            var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost" + (route.StartsWith("/") ? route : "/api/wms/" + route))
            {
                Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json")
            };
            if (database != null)
                request.Headers.Add("WMS_DATABASE", database);
            if (token != null)
                request.Headers.Add("WMS_ACCESSTOKEN", token == "" ? Token : token);
            HttpResponseMessage response = myClient.SendAsync(request).Result;
            return (response.StatusCode, JToken.Parse(response.Content.ReadAsStringAsync().Result));
        }

        public JToken Result(string route, object body = null)
        {
            var (status, json) = Post(route, body);
            if (status != HttpStatusCode.OK)
                throw new Exception(route + ": " + json);
            return json["Result"];
        }

        public void Dispose()
        {
            myClient.Dispose();
            Broker.Dispose();
        }
    }
}
