// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxPurchaseOrderProvider : IPmxPurchaseOrderProvider
    {
        public void ClosePurchaseOrder(ConnectionParams session, ClosePurchaseOrderParams closePurchaseOrderParams)
        {
            WmsState.Run(session, c => c.Close("PurchaseOrder", closePurchaseOrderParams.DocEntry));
        }

        public void CloseAllPurchaseOrders(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("PurchaseOrder"));
        }
    }
}
