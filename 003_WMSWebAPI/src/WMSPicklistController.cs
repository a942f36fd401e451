/*
 * Exposes pick list operations (generating, querying, updating, picking, skipping and closing) as
 * HTTP POST endpoints under api/wms/picklist. Each action passes the bound request body and the
 * current request context to the same-named method on the inherited Services object. It wraps that
 * call in a lambda and returns the IHttpActionResult built by a base-class helper. Commands whose
 * service call returns nothing go through InvokeMethodForResultBase. Generation and the two info
 * queries return a value and use InvokeMethodForResultType. The class holds no state of its own.
 */
using System.Web.Http;
using WMSWebAPI.Results;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using WMSBLL;

namespace WMSWebAPI
{
    /// <summary>
    /// The prefix joins each Route, so for example closepicklist becomes POST
    /// api/wms/picklist/closepicklist.
    /// </summary>
    [RoutePrefix("api/wms/picklist")]
    public class WMSPicklistController : WMSControllerBase
    {
        /// <summary>
        /// Takes the same two dependencies as the other WMS controllers and forwards them unchanged
        /// to the base class.
        /// </summary>
        public WMSPicklistController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closepicklist")]
        [SwaggerResponse(200, "", typeof (ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ClosePickList(ClosePickListParams closePickListParams)
        {
            // nameof gives the helper the action's name as a compile-checked string rather than a
            // hand-typed literal.
            return InvokeMethodForResultBase(() =>
            {
                Services.ClosePickList(GetRequestContext(), closePickListParams);
            }, nameof(ClosePickList));
        }

        [HttpPost]
        [Route("closeallpicklists")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllPickLists()
        {
            // This route takes no body, so the request context is the only input the service gets.
            // Which pick lists end up closed is therefore decided entirely inside the service.
            return InvokeMethodForResultBase(() =>
            {
                Services.CloseAllPickLists(GetRequestContext());
            }, nameof(CloseAllPickLists));
        }

        [HttpPost]
        [Route("generatepicklist")]
        [SwaggerResponse(200, "", typeof(TypedResult<GeneratePickListResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<GeneratePickListResult>))]
        public IHttpActionResult GeneratePickList(GeneratePickListParams generatePickListParams)
        {
            // Generation returns data to the caller, so the lambda returns the service result and
            // the typed helper is used.
            return InvokeMethodForResultType(() =>
            {
                return Services.GeneratePickList(GetRequestContext(), generatePickListParams);
            }, nameof (GeneratePickList));
        }

        [HttpPost]
        [Route("generatepicklistwave")]
        [SwaggerResponse(200, "", typeof(TypedResult<GeneratePickListWaveResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<GeneratePickListWaveResult>))]
        public IHttpActionResult GeneratePickListWave(GeneratePickListWaveParams generatePickListWaveParams)
        {
            // Waves use their own route, parameter type and result type. Nothing is shared with
            // single pick list generation at this layer.
            return InvokeMethodForResultType(() =>
            {
                return Services.GeneratePickListWave(GetRequestContext(), generatePickListWaveParams);
            }, nameof (GeneratePickListWave));
        }

        [HttpPost]
        [Route("makepicklistready")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult MakePickListReady(MakePickListReadyParams makePickListReadyParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.MakePickListReady(GetRequestContext(), makePickListReadyParams);
            }, nameof (MakePickListReady));
        }

        [HttpPost]
        [Route("setpicklistheaderinfo")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult SetPickListHeaderInfo(SetPickListHeaderInfoParams setPickListHeaderInfoParams)
        {
            // Setting header info is a write that returns no value, hence the ResultBase helper.
            return InvokeMethodForResultBase(() =>
            {
                Services.SetPickListHeaderInfo(GetRequestContext(), setPickListHeaderInfoParams);
            }, nameof(SetPickListHeaderInfo));
        }

        [HttpPost]
        [Route("pickbypicklistline")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult PickByPickListLine(PickByPickListLineParams pickByPickListLineParams)
        {
            // PickByPickListLine and PickByItemCode reach two separate service methods. A client
            // chooses between them by route, not by a field in the body.
            return InvokeMethodForResultBase(() =>
            {
                Services.PickByPickListLine(GetRequestContext(), pickByPickListLineParams);
            }, nameof (PickByPickListLine));
        }

        [HttpPost]
        [Route("pickbyitemcode")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult PickByItemCode(PickByItemCodeParams pickByItemCodeParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.PickByItemCode(GetRequestContext(), pickByItemCodeParams);
            }, nameof(PickByItemCode));
        }

        [HttpPost]
        [Route("skippickingbypicklistline")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult SkipPickingByPickListLine(SkipPickingByPickListLineParams skipPickingByPickListLineParams)
        {
            // Skipping has its own route and service call rather than being a variant of picking,
            // so it can be changed without touching the pick actions.
            return InvokeMethodForResultBase(() =>
            {
                Services.SkipPickingByPickListLine(GetRequestContext(), skipPickingByPickListLineParams);
            }, nameof (SkipPickingByPickListLine));
        }

        [HttpPost]
        [Route("setpicklistlineinfo")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult SetPickListLineInfo(SetPickListLineInfoParams setPickListLineInfoParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.SetPickListLineInfo(GetRequestContext(), setPickListLineInfoParams);
            }, nameof (SetPickListLineInfo));
        }

        /// <summary>
        /// Although this is a read, it is mapped with HttpPost. Its query parameters therefore
        /// arrive in the request body rather than in the URL.
        /// </summary>
        [HttpPost]
        [Route("getpicklistheaderinfo")]
        [SwaggerResponse(200, "", typeof(TypedResult<GetPickListHeaderInfoResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<GetPickListHeaderInfoResult>))]
        public IHttpActionResult GetPickListHeaderInfo(GetPickListHeaderInfoParams getPickListHeaderInfoParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.GetPickListHeaderInfo(GetRequestContext(), getPickListHeaderInfoParams);
            }, nameof(GetPickListHeaderInfo));
        }

        [HttpPost]
        [Route("getpicklistlineinfo")]
        [SwaggerResponse(200, "", typeof(TypedResult<GetPickListLineInfoResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<GetPickListLineInfoResult>))]
        public IHttpActionResult GetPickListLineInfo(GetPickListLineInfoParams getPickListLineInfoParams)
        {
            // As with the header query, the line info comes back as the lambda's return value
            // through the typed helper.
            return InvokeMethodForResultType(() =>
            {
                return Services.GetPickListLineInfo(GetRequestContext(), getPickListLineInfoParams);
            }, nameof (GetPickListLineInfo));
        }
    }
}
