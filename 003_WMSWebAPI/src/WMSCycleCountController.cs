/*
 * Exposes two direct cycle count operations as POST endpoints under api/wms/cyclecount. Each
 * passes its body and the request context to the business layer and answers with a bare
 * ResultBase.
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
    [RoutePrefix("api/wms/cyclecount")]
    public class WMSCycleCountController : WMSControllerBase
    {
        public WMSCycleCountController( WMSWebAPI webApi, WMSBLL.WMSBLL services ) : base( webApi, services )
        {
        }

        /// <summary>
        /// Needs a valid token, since the action lacks AllowAnonymous. A missing token comes back
        /// as a BadRequest with the message "RequestContext: Token is missing".
        /// </summary>
        [Route("directcyclecountstockrecord")]
        [HttpPost]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult DirectCycleCountStockRecord(DirectCycleCountStockRecordParams directCycleCountStockRecordParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.DirectCycleCountStockRecord( this.GetRequestContext(), directCycleCountStockRecordParams );
            }, "DirectCycleCountStockRecord");
        }

        /// <summary>
        /// Same path as the stock record count; only the parameter type and the business method
        /// differ.
        /// </summary>
        [Route("directcyclecountitemonlocation")]
        [HttpPost]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult DirectCycleCountItemOnLocation(DirectCycleCountItemOnLocationParams directCycleCountItemOnLocationParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.DirectCycleCountItemOnLocation(this.GetRequestContext(), directCycleCountItemOnLocationParams);
            }, "DirectCycleCountItemOnLocation");
        }
    }
}
