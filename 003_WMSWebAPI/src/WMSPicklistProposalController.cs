/*
 * Exposes picklist proposal operations as POST endpoints under api/wms/picklistproposal. Each
 * action wraps a call to the matching Services method in a lambda, passing the context from
 * GetRequestContext. It hands that lambda and the operation name to a base-class helper:
 * InvokeMethodForResultBase for actions that return nothing, InvokeMethodForResultType for the one
 * whose service call returns a value.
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
    [RoutePrefix("api/wms/picklistproposal")]
    public class WMSPicklistProposalController : WMSControllerBase
    {
        public WMSPicklistProposalController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        [HttpPost]
        [Route("closepicklistproposal")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult ClosePickListProposal(ClosePickListProposalParams closePickListProposalParams)
        {
            // GetRequestContext runs inside the lambda, so it is evaluated only when the helper
            // invokes the delegate.
            return InvokeMethodForResultBase(
                () => { Services.ClosePickListProposal(GetRequestContext(), closePickListProposalParams); },
                   "ClosePickListProposal");
        }

        [HttpPost]
        [Route("closeallpicklistproposals")]
        [SwaggerResponse(200, "", typeof(ResultBase))]
        [SwaggerResponse(400, "", typeof(ResultBase))]
        public IHttpActionResult CloseAllPickListProposals()
        {
            // No request body is bound; the request context is the only input passed to the
            // service.
            return InvokeMethodForResultBase(
                () => { Services.CloseAllPickListProposals(GetRequestContext()); },
                   "CloseAllPickListProposals");
        }

        [HttpPost]
        [Route("generatepicklistproposalsforsalesorders")]
        [SwaggerResponse(200, "", typeof(TypedResult<GeneratePickListProposalsForSalesOrdersResult>))]
        [SwaggerResponse(400, "", typeof(TypedResult<GeneratePickListProposalsForSalesOrdersResult>))]
        public IHttpActionResult GeneratePickListProposalsForSalesOrders(GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams)
        {
            // This lambda returns the service's value, which is why the typed helper is used here
            // and the documented responses are TypedResult of that result type.
            return InvokeMethodForResultType(() =>
            {
                var result = Services.GeneratePickListProposalsForSalesOrders(GetRequestContext(), generatePickListProposalsForSalesOrdersParams);
                return result;
            },
                "GeneratePickListProposalsForSalesOrders");
        }
    }
}
