// Stand-in for the mobile product's data access libraries (BxDALInterfaces, BxDALforADONET): the
// connection parameters of one company and the ADO.NET transaction's audit sequence start.
using System.Collections.Generic;
using System.Diagnostics;

namespace BxDALInterfaces
{
    /// <summary>How to reach one company database. Only the server and company are kept.</summary>
    public class BxDBConnectionParams
    {
        public enum DbServerTypeEnum
        {
            MsSql2005,
            MsSql2008,
            MsSql2012,
            MsSql2014,
            MsSql2016,
            MsSql2017,
            HanaDb
        }

        public BxDBConnectionParams(string server, string companyDB, string userName, string password,
            string language, string dbUserName, string dbPassword, bool useTrusted)
        {
            Server = server;
            CompanyDB = companyDB;
        }

        public string Server { get; }

        public string CompanyDB { get; }

        public DbServerTypeEnum DbServerType { get; set; }

        public string AddOnShortName { get; set; }

        public string AddOnVersion { get; set; }

        public bool ForceUnTrustedConnectionWithSBODI { get; set; }
    }
}

namespace BxDALforADONET
{
    using BxDALInterfaces;

    /// <summary>A database transaction; posting calls take one to join, or null for their own.</summary>
    public class BxADONETTransaction
    {
        private static readonly HashSet<string> AuditSequenceCompanies = new HashSet<string>();

        /// <summary>Marks the company's audit sequence as started (once per company).</summary>
        public static void AuditSequenceServiceInitialize(BxDBConnectionParams session)
        {
            lock (AuditSequenceCompanies)
            {
                if (AuditSequenceCompanies.Add(session.CompanyDB))
                    Trace.TraceInformation("Audit sequence service initialized for " + session.CompanyDB);
            }
        }
    }
}
