/*
 * Exposes one POST endpoint under api/wms/purchasedeliverynote that adds a purchase delivery note
 * for a list of logistic units through the business layer and returns its typed result.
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
    [RoutePrefix("api/wms/purchasedeliverynote")]
    public class WMSPurchaseDeliveryNoteController : WMSControllerBase
    {
        public WMSPurchaseDeliveryNoteController( WMSWebAPI webApi, WMSBLL.WMSBLL services ) : base( webApi, services )
        {
        }

        /// <summary>
        /// Needs a valid token and a known database. A failure at any step, including a binding
        /// error in the parameters, returns a 400 whose body holds the error message.
        /// </summary>
        [Route("addpurchasedeliverynotelistoflogisticunits")]
        [HttpPost]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<AddPurchaseDeliveryNoteListOfLogisticUnitsResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<AddPurchaseDeliveryNoteListOfLogisticUnitsResult>))]
        public IHttpActionResult AddPurchaseDeliveryNoteListOfLogisticUnits(AddPurchaseDeliveryNoteListOfLogisticUnitsParams addPurchaseDeliveryNoteListOfLogisticUnitsParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.AddPurchaseDeliveryNoteListOfLogisticUnits( this.GetRequestContext(), addPurchaseDeliveryNoteListOfLogisticUnitsParams );
            }, "AddPurchaseDeliveryNoteListOfLogisticUnits");
        }
    }
}
