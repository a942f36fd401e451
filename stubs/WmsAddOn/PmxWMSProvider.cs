// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxWMSProvider : IPmxWMSProvider
    {
        /// <summary>False for a company that is not in the data file.</summary>
        public bool CheckIfAddonIsInstalled(ConnectionParams session)
        {
            return WmsState.IsAddOnInstalled(session.CompanyDB);
        }
    }
}
