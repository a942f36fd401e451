/*
 * Exposes sales order operations as POST endpoints under api/wms/salesorder. The two close actions
 * return no payload and go through InvokeMethodForResultBase. The add actions return the service's
 * value and go through InvokeMethodForResultType. Each action passes the request context from
 * GetRequestContext and an operation name to its helper.
 */
using Unity;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using System.Web.Http;
using System.Web.Http.Description;
using WMSBLL;
using WMSWebAPI.Results;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/salesorder")]
    public class WMSSalesOrderController : WMSControllerBase
    {
        public WMSSalesOrderController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closesalesorder")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseSalesOrder(CloseSalesOrderParams closeSalesOrderParams)
        {
            return InvokeMethodForResultBase(
                () => { Services.CloseSalesOrder(GetRequestContext(), closeSalesOrderParams); },
                   "CloseSalesOrder");
        }

        [HttpPost]
        [Route("closeallsalesorders")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllSalesOrders()
        {
            // No body is bound; the service receives only the request context.
            return InvokeMethodForResultBase(
                () => { Services.CloseAllSalesOrders(GetRequestContext()); },
                "CloseAllSalesOrders");
        }

        [HttpPost]
        [Route("addsalesorder")]
        [SwaggerResponse(200, "", typeof(TypedResult<AddSalesOrderResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<AddSalesOrderResult>))]
        public IHttpActionResult AddSalesOrder(AddSalesOrderParams addSalesOrderParams)
        {
            // An expression lambda, so the service result is the delegate's return value; the 400
            // response is documented with the same typed shape as 200.
            return InvokeMethodForResultType(() => Services.AddSalesOrder(GetRequestContext(), addSalesOrderParams),
                "AddSalesOrder");
        }

        [HttpPost]
        [Route("addorupdateinventorylocking")]
        [SwaggerResponse(200, "", typeof(TypedResult<AddOrUpdateInventoryLockingResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<AddOrUpdateInventoryLockingResult>))]
        public IHttpActionResult AddOrUpdateInventoryLocking(AddOrUpdateInventoryLockingParams addOrUpdateInventoryLockingParams)
        {
            // As in AddSalesOrder, the whole call, GetRequestContext included, is deferred until
            // the helper invokes the lambda.
            return InvokeMethodForResultType(() => Services.AddOrUpdateInventoryLocking(GetRequestContext(), addOrUpdateInventoryLockingParams),
                "AddOrUpdateInventoryLocking");
        }
    }
}
