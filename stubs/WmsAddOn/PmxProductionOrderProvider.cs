// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxProductionOrderProvider : IPmxProductionOrderProvider
    {
        public void CloseProductionOrder(ConnectionParams session, CloseProductionOrderParams closeProductionOrderParams)
        {
            WmsState.Run(session, c => c.Close("ProductionOrder", closeProductionOrderParams.DocEntry));
        }

        public void CloseAllProductionOrders(ConnectionParams session)
        {
            WmsState.Run(session, c => c.CloseAll("ProductionOrder"));
        }
    }
}
