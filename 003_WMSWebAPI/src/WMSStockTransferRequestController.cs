/*
 * Exposes two stock transfer request close operations as HTTP POST endpoints under
 * api/wms/stocktransferrequest. Each hands the request context, plus the bound body for a single
 * close, to the matching method on the inherited Services object. Both go through the
 * InvokeMethodForResultBase helper, because neither service call returns a value.
 */
using System.Web.Http;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using WMSBLL;
using WMSWebAPI.Results;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/stocktransferrequest")]
    public class WMSStockTransferRequestController : WMSControllerBase
    {
        public WMSStockTransferRequestController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closestocktransferrequest")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseStockTransferRequest(CloseStockTransferRequestParams closeStockTransferRequestParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseStockTransferRequest(GetRequestContext(), closeStockTransferRequestParams);
            }, nameof(CloseStockTransferRequest));
        }

        [HttpPost]
        [Route("closeallstocktransferrequests")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllStockTransferRequests()
        {
            // No body is read for closing all requests, so the request context is the only thing
            // that reaches the service and it alone determines what gets closed.
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseAllStockTransferRequests(GetRequestContext());
            }, nameof(CloseAllStockTransferRequests));
        }
    }
}
