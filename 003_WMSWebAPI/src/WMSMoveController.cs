/*
 * Exposes warehouse stock moves and quality-status changes as HTTP POST endpoints under
 * api/wms/move. Each action is a pass-through to the same-named method on the Services object
 * inherited from WMSControllerBase. It wraps that call in a lambda together with the current
 * request context, then returns whatever IHttpActionResult the base-class helper builds from that
 * lambda. Actions whose service call returns nothing use InvokeMethodForResultBase, and those that
 * return a value use InvokeMethodForResultType. The class declares no fields, so nothing is kept
 * between requests here.
 */
using System.Web.Http;
using WMSWebAPI.Results;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using WMSBLL;

namespace WMSWebAPI
{
    /// <summary>
    /// Attribute routing joins this prefix with each action's Route, so for example
    /// ChangeQualityStatus answers POST api/wms/move/changequalitystatus. Changing the prefix moves
    /// every route in this class at once.
    /// </summary>
    [RoutePrefix("api/wms/move")]
    public class WMSMoveController : WMSControllerBase
    {
        /// <summary>
        /// Both dependencies are forwarded unchanged to WMSControllerBase. Services, which every
        /// action below calls, is reached through that base class and not through a field here.
        /// </summary>
        public WMSMoveController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        /// <summary>
        /// The SwaggerResponse attributes only describe the 200 and 400 bodies in the generated API
        /// documentation. They do not choose which status code is actually sent.
        /// </summary>
        [Route("changequalitystatus")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ChangeQualityStatus(ChangeQualityStatusParams changeQualityStatusParams)
        {
            // The lambda returns nothing, which is why the ResultBase helper is used rather than
            // the typed one. nameof hands the helper the string "ChangeQualityStatus", and the
            // compiler keeps it in step if the method is renamed.
            return InvokeMethodForResultBase(() =>
            {
                // GetRequestContext sits inside the lambda, so it is evaluated only when the
                // helper invokes the delegate, not when the action starts. The parameter is a
                // complex type bound from the request body, and if the body is missing it binds as
                // null and is passed on as is.
                Services.ChangeQualityStatus(GetRequestContext(), changeQualityStatusParams);
            }, nameof(ChangeQualityStatus));
        }

        [Route("changequalitypartialstockline")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ChangeQualityPartialStockLine(ChangeQualityPartialStockLineParams changeQualityPartialStockLineParams)
        {
            // Here the lambda returns the service's value, so the typed helper is used and
            // receives that value as the delegate's result.
            return InvokeMethodForResultType(() =>
            {
                return Services.ChangeQualityPartialStockLine(GetRequestContext(), changeQualityPartialStockLineParams);
            }, nameof(ChangeQualityPartialStockLine));
        }

        [Route("changequalitypartialstocklinewithbasedoc")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ChangeQualityPartialStockLineWithBaseDoc(ChangeQualityPartialStockLineWithBaseDocParams changeQualityPartialStockLineWithBaseDocParams)
        {
            // Same shape as the call above, with its own parameter type and service method and its
            // own route.
            return InvokeMethodForResultType(() =>
            {
                return Services.ChangeQualityPartialStockLineWithBaseDoc(GetRequestContext(), changeQualityPartialStockLineWithBaseDocParams);
            }, nameof(ChangeQualityPartialStockLineWithBaseDoc));
        }

        /// <summary>
        /// From here on, both the 200 and the 400 replies are documented with the same
        /// TypedResult&lt;T&gt; shape, parameterised by the result type of each move.
        /// </summary>
        [Route("movefullluid")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MoveFullLuidResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MoveFullLuidResult>))]
        public IHttpActionResult MoveFullLuid(MoveFullLuidParams moveFullLuidParams)
        {
            // The service is given the request context first and the bound parameters second. Its
            // return value becomes the lambda's result, which is handed to the typed helper.
            return InvokeMethodForResultType(() =>
            {
                return Services.MoveFullLuid(GetRequestContext(), moveFullLuidParams);
            }, nameof(MoveFullLuid));
        }

        [Route("movepartialstocklinewithbasedoc")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialStockLineWithBaseDocResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialStockLineWithBaseDocResult>))]
        public IHttpActionResult MovePartialStockLineWithBaseDoc(MovePartialStockLineWithBaseDocParams movePartialStockLineWithBaseDocParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialStockLineWithBaseDoc(GetRequestContext(), movePartialStockLineWithBaseDocParams);
            }, nameof(MovePartialStockLineWithBaseDoc));
        }

        /// <summary>
        /// The LUID and item variants below differ only in route, parameter type, result type and
        /// the service method they reach; the controller treats them all identically.
        /// </summary>
        [Route("movepartialluidtolocation")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialLuidToLocationResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialLuidToLocationResult>))]
        public IHttpActionResult MovePartialLuidToLocation(MovePartialLuidToLocationParams movePartialLuidToLocationParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialLuidToLocation(GetRequestContext(), movePartialLuidToLocationParams);
            }, nameof(MovePartialLuidToLocation));
        }

        [Route("movepartialluidtolocationwithbasedoc")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialLuidToLocationWithBaseDocResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialLuidToLocationWithBaseDocResult>))]
        public IHttpActionResult MovePartialLuidToLocationWithBaseDoc(MovePartialLuidToLocationWithBaseDocParams movePartialLuidToLocationWithBaseDocParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialLuidToLocationWithBaseDoc(GetRequestContext(), movePartialLuidToLocationWithBaseDocParams);
            }, nameof(MovePartialLuidToLocationWithBaseDoc));
        }

        [Route("movepartialitemtolocation")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialItemToLocationResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialItemToLocationResult>))]
        public IHttpActionResult MovePartialItemToLocation(MovePartialItemToLocationParams movePartialItemToLocationParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialItemToLocation(GetRequestContext(), movePartialItemToLocationParams);
            }, nameof(MovePartialItemToLocation));
        }

        [Route("movepartialitemtolocationwithbasedoc")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialItemToLocationWithBaseDocResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialItemToLocationWithBaseDocResult>))]
        public IHttpActionResult MovePartialItemToLocationWithBaseDoc(MovePartialItemToLocationWithBaseDocParams movePartialItemToLocationWithBaseDocParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialItemToLocationWithBaseDoc(GetRequestContext(), movePartialItemToLocationWithBaseDocParams);
            }, nameof(MovePartialItemToLocationWithBaseDoc));
        }

        /// <summary>
        /// Moving an item onto a LUID has its own route and service method rather than a flag on
        /// the location variants, so a client picks the behaviour by URL.
        /// </summary>
        [Route("movepartialitemtoluid")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(TypedResult<MovePartialItemToLuidResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<MovePartialItemToLuidResult>))]
        public IHttpActionResult MovePartialItemToLuid(MovePartialItemToLuidParams movePartialItemToLuidParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.MovePartialItemToLuid(GetRequestContext(), movePartialItemToLuidParams);
            }, nameof(MovePartialItemToLuid));
        }
        
        /// <summary>
        /// The three move-order actions get no value back from the service, so they return to the
        /// ResultBase helper and its plain ResultBase documentation.
        /// </summary>
        [Route("makemovefrommoveorder")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult MakeMoveFromMoveOrder(MakeMoveFromMoveOrderParams makeMoveFromMoveOrderParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.MakeMoveFromMoveOrder(GetRequestContext(), makeMoveFromMoveOrderParams);
            }, nameof(MakeMoveFromMoveOrder));
        }

        [Route("makemovefrommoveorderline")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult MakeMoveFromMoveOrderLine(MakeMoveFromMoveOrderLineParams makeMoveFromMoveOrderLineParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                // Order-line moves reach a separate service method from whole-order moves, so the
                // two can't be merged without changing the service layer.
                Services.MakeMoveFromMoveOrderLine(GetRequestContext(), makeMoveFromMoveOrderLineParams);
            }, nameof(MakeMoveFromMoveOrderLine));
        }

        [Route("makewarehousetransferfrommoveorder")]
        [HttpPost]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult MakeWarehouseTransferFromMoveOrder(MakeWarehouseTransferFromMoveOrderParams makeWarehouseTransferFromMoveOrderParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                // As in every action here, this method has no try/catch of its own. What a thrown
                // exception becomes in the response is left entirely to the helper.
                Services.MakeWarehouseTransferFromMoveOrder(GetRequestContext(), makeWarehouseTransferFromMoveOrderParams);
            }, nameof(MakeWarehouseTransferFromMoveOrder));
        }
    }
}
