/*
 * Exposes SSCC generation and logistic unit ID printing as POST endpoints under
 * api/wms/logisticunitid. Both need a valid token and a known database.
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
    [RoutePrefix("api/wms/logisticunitid")]
    public class WMSLogisticUnitIDController : WMSControllerBase
    {
        public WMSLogisticUnitIDController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        /// <summary>
        /// Takes no body: only the request context is passed to the business layer, and its result
        /// is returned inside a typed result.
        /// </summary>
        [Route("generatenewlogisticunitsscc")]
        [HttpPost]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<GenerateNewLogisticUnitSSCCResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<GenerateNewLogisticUnitSSCCResult>))]
        public IHttpActionResult GenerateNewLogisticUnitSSCC()
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.GenerateNewLogisticUnitSSCC( this.GetRequestContext() );
            }, "GenerateNewLogisticUnitSSCC");
        }

        /// <summary>
        /// The print call's outcome reaches the client only as success or an error message.
        /// </summary>
        [Route("printluid")]
        [HttpPost]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult PrintLUID(PrintLUIDParams printLUIDParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.PrintLUID( this.GetRequestContext(), printLUIDParams );
            }, "PrintLUID");
        }
    }
}
