/*
 * Exposes two production order close operations as HTTP POST endpoints under
 * api/wms/productionorder. Each forwards the request context, plus the bound body for a single
 * close, to the matching method on the inherited Services object. Both go through the
 * InvokeMethodForResultBase helper, since neither service call returns a value.
 */
using System.Web.Http;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using WMSBLL;
using WMSWebAPI.Results;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/productionorder")]
    public class WMSProductionOrderController : WMSControllerBase
    {
        public WMSProductionOrderController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closeproductionorder")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseProductionOrder(CloseProductionOrderParams closeProductionOrderParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseProductionOrder(GetRequestContext(), closeProductionOrderParams);
            }, nameof(CloseProductionOrder));
        }

        [HttpPost]
        [Route("closeallproductionorders")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllProductionOrders()
        {
            // The close-all route reads no body, so the request context is the service's only
            // input and alone decides the scope of the close.
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseAllProductionOrders(GetRequestContext());
            }, nameof(CloseAllProductionOrders));
        }
    }
}
