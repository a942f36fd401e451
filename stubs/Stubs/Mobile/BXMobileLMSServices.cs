// Stand-in for the mobile product's service contract library (BXMobileLMSServices): the calls the
// broker makes on the mobile service.
using System;
using System.Collections.Generic;
using BLServicesBaseInterfaces;
using BxServiceLib.Configuration;

namespace BXMobileLMSServices
{
    public interface ILMSServices
    {
        void SetDatabases(List<DatabaseEntry> dblist);

        bool CheckCompany(string company);

        string LicenseGetDebugInfo(string company);

        bool CheckFensanixScanLicense(string company, string employeeStr, string clientAddress, string clientDeviceId);

        List<Tuple<string, int, int>> GetLicenses(string company);

        BXMobileLMSData.Configuration GetConfiguration(BLRequestContext request);

        DateTime GetServerTime(BLRequestContext request);

        BXMobileLMSData.Employee GetEmployeeDetailsByPINCode(BLRequestContext request, string pinCode);

        BXMobileLMSData.BusinessPlace GetBusinessPlaceByID(BLRequestContext request, int bplId);

        List<BXMobileLMSData.BusinessPlace> GetBusinessPlacesForEmployeeID(BLRequestContext request, int employeeId);

        List<BXMobileLMSData.Printer> GetActivePrintersByEmployeeID(BLRequestContext request, int employeeId);

        bool TryLogin(BLRequestContext request, int employeeId, string password);

        object GetStartUpConfiguration(BLRequestContext request);

        bool IsConnectionAlive(BLRequestContext request);

        List<BXMobileLMSData.BinLocationStock> GetBinLocationStocks(BLRequestContext request, string warehouse, string binLocation,
            string itemCode, string batch, string serial, bool noMerge, bool sumQuantities, bool loadAllSerials,
            Dictionary<string, object> userFields, bool limitResults, int branchId);
    }
}
