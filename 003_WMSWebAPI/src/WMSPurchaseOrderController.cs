/*
 * Exposes purchase order close operations as POST endpoints under api/wms/purchaseorder. Both
 * actions run their Services call inside a lambda given to InvokeMethodForResultBase with the
 * operation name. Both document ResultBase for 200 and for 400, so success and failure bodies
 * share one shape.
 */
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using System.Web.Http;
using WMSBLL;
using WMSWebAPI.Results;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/purchaseorder")]
    public class WMSPurchaseOrderController : WMSControllerBase
    {
        public WMSPurchaseOrderController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closepurchaseorder")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ClosePurchaseOrder(ClosePurchaseOrderParams closePurchaseOrderParams)
        {
            return InvokeMethodForResultBase(
                () => { Services.ClosePurchaseOrder(GetRequestContext(), closePurchaseOrderParams); },
                "ClosePurchaseOrder");
        }

        [HttpPost]
        [Route("closeallpurchaseorders")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllPurchaseOrders()
        {
            // No body is bound; only the request context reaches the service.
            return InvokeMethodForResultBase(
                () => { Services.CloseAllPurchaseOrders(GetRequestContext()); },
                "CloseAllPurchaseOrders");
        }
    }
}
