// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxStockTransferRequestProvider : IPmxStockTransferRequestProvider
    {
        public void CloseStockTransferRequest(ConnectionParams session, CloseStockTransferRequestParams closeStockTransferRequestParams)
        {
            WmsState.Run(session, c => c.Close("StockTransferRequest", closeStockTransferRequestParams.DocEntry));
        }

        public void CloseAllStockTransferRequests(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("StockTransferRequest"));
        }
    }
}
