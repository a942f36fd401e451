/*
 * Exposes move order operations under api/wms/moveorder: closing one or all orders, reading
 * headers and lines, and creating an order. The close calls go through InvokeMethodForResultBase
 * and return only success or error. The read and create calls go through InvokeMethodForResultType
 * and return the business result. All of them need a valid token and a known database.
 */
using BLServicesBaseInterfaces;
using Produmex.Sbo.Logex.Shared.DataObjects;
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Http;
using WMSBLL;
using WMSWebAPI.Results;
using Swashbuckle.Swagger.Annotations;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/moveorder")]
    public class WMSMoveOrderController : WMSControllerBase
    {
        public WMSMoveOrderController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        /// <summary>
        /// Closes the order described by the body. An exception from the business layer becomes a
        /// 400 with its message.
        /// </summary>
        [HttpPost]
        [Route("closemoveorder")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult CloseMoveOrder(CloseMoveOrderParams closeMoveOrderParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseMoveOrder(this.GetRequestContext(), closeMoveOrderParams);
            }, "CloseMoveOrder");
        }

        /// <summary>
        /// Takes no body: the business layer gets only the request context, so which orders are
        /// closed is decided there.
        /// </summary>
        [HttpPost]
        [Route("closeallmoveorders")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult CloseAllMoveOrders()
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseAllMoveOrders(this.GetRequestContext());
            }, "CloseAllMoveOrders");
        }

        /// <summary>
        /// If model binding of the parameters records errors that carry exceptions, the call fails
        /// before the business layer is reached.
        /// </summary>
        [HttpPost]
        [Route("getmoveorderheaders")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<GetMoveOrderHeadersResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<GetMoveOrderHeadersResult>))]
        public IHttpActionResult GetMoveOrderHeaders(GetMoveOrderHeadersParams getMoveOrderHeadersParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.GetMoveOrderHeaders(this.GetRequestContext(), getMoveOrderHeadersParams);
            }, "GetMoveOrderHeaders");
        }

        /// <summary>
        /// The lines result is returned as the Result of a TypedResult with status 200.
        /// </summary>
        [HttpPost]
        [Route("getmoveorderlines")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<GetMoveOrderLinesResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<GetMoveOrderLinesResult>))]
        public IHttpActionResult GetMoveOrderLines(GetMoveOrderLinesParams getMoveOrderLinesParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.GetMoveOrderLines(this.GetRequestContext(), getMoveOrderLinesParams);
            }, "GetMoveOrderLines");
        }

        /// <summary>
        /// The created order's result is returned as is. On failure, the body carries only the
        /// error.
        /// </summary>
        [HttpPost]
        [Route("createmoveorder")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<CreateMoveOrderResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<CreateMoveOrderResult>))]
        public IHttpActionResult CreateMoveOrder(CreateMoveOrderParams createMoveOrderParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.CreateMoveOrder(this.GetRequestContext(), createMoveOrderParams);
            }, "CreateMoveOrder");
        }
    }
}
