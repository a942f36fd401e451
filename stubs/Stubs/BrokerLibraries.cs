// Stand-in for the service broker's libraries (BLServicesBaseInterfaces, BxLibCore, BxServiceBroker,
// BxServiceLib.Configuration, BxServiceBrokerWebAPIBase): only the types and members the hosted
// parts use. The real libraries ship with the broker host and can't be had.
using System.Collections.Generic;
using Newtonsoft.Json;
using Unity;

namespace BLServicesBaseInterfaces
{
    /// <summary>The context the host hands to every business call: the company database name.</summary>
    public class BLRequestContext
    {
        public string AuthenticationContext { get; set; }
    }
}

namespace BxLibCore
{
    public static partial class BxCoreUtility
    {
        public static string IntToString(int value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace BxServiceBroker
{
    /// <summary>The broker's settings, set by the host at start.</summary>
    public class BrokerConfiguration
    {
        public static BrokerConfiguration Me { get; set; } = new BrokerConfiguration();

        public string WMSInstallationLocation { get; set; }

        public int KillTimeSeconds { get; set; }
    }
}

namespace BxServiceLib.Configuration
{
    /// <summary>One company database the broker serves; lists travel as JSON strings.</summary>
    public class DatabaseEntry
    {
        public string Server { get; set; }
        public int Port { get; set; }
        public string SQLVersion { get; set; }
        public string DatabaseName { get; set; }
        public string SQLUser { get; set; }
        public string SQLPassword { get; set; }
        public string SAPUsername { get; set; }
        public string SAPPassword { get; set; }
        public string Language { get; set; }

        public static List<DatabaseEntry> ToList(string serialized)
        {
            return string.IsNullOrEmpty(serialized)
                ? new List<DatabaseEntry>()
                : JsonConvert.DeserializeObject<List<DatabaseEntry>>(serialized);
        }

        public static string FromList(List<DatabaseEntry> entries)
        {
            return JsonConvert.SerializeObject(entries);
        }
    }

    public class BxServiceConfigurationManager
    {
    }
}

namespace BxServiceBrokerWebAPIBase
{
    /// <summary>The calls the broker makes on a hosted Web API module.</summary>
    public interface IWebAPIModuleBase
    {
        void Initialize(IUnityContainer unity, ref string serializedDatabaseEntries);

        void UpdateWebApiTokens();

        void GetWmsFeedbackActivation(string company);

        void SaveFeedbackDataToWmsDatabase(string company, string startupDurationSecondsString);
    }
}
