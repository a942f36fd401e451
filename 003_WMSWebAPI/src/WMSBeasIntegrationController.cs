/*
 * Forwards one Beas integration request to the business layer under api/wms/beasintegration and
 * returns its result. This action lacks AllowAnonymous, so the request must carry a valid access
 * token as well as a known database.
 */
using System;
using System.Web.Http;
using WMSBLL;
using WMSWebAPI.Results;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Swashbuckle.Swagger.Annotations;
using System.Net;
using Produmex.Sbo.Logex.Shared.DataObjects.Beas;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/beasintegration")]
    public class WMSBeasIntegrationController : WMSControllerBase
    {
        public WMSBeasIntegrationController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        /// <summary>
        /// The name passed as the last argument is the key under which the feedback counters record
        /// this call.
        /// </summary>
        [HttpPost]
        [Route("processbeasrequest")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ProcessBeasRequestResult))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ProcessBeasRequestResult))]
        public IHttpActionResult ProcessBeasRequest(ProcessBeasRequestParams processBeasRequestParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.ProcessBeasRequest(this.GetRequestContext(), processBeasRequestParams);
            }, "ProcessBeasRequest");
        }
    }
}
