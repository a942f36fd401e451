/*
 * Exposes the login and two logout operations as POST endpoints under api/wms/authentication. Each
 * forwards its body to the business layer through the base class wrappers, which turn the outcome
 * into an OK or BadRequest response. All three are marked AllowAnonymous, so the request context
 * they build skips the token check but still needs a known database.
 */
using BLServicesBaseInterfaces;
using Produmex.Sbo.Logex.Shared.DataObjects;
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Http;
using WMSBLL;
using System.Web.Http.Description;
using WMSWebAPI.Results;
using Swashbuckle.Swagger.Annotations;

namespace WMSWebAPI
{
    [RoutePrefix("api/wms/authentication")]
    public class WMSAuthenticationController : WMSControllerBase
    {
        public WMSAuthenticationController(WMSWebAPI webApi, WMSBLL.WMSBLL services) : base(webApi, services)
        {
        }

        /// <summary>
        /// Returns the business layer's login result inside a typed result. A caller with no token
        /// can reach this action, because of AllowAnonymous.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [Route("login")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(TypedResult<LoginResult>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(TypedResult<LoginResult>))]
        public IHttpActionResult Login(LoginParams loginParams)
        {
            return InvokeMethodForResultType(() =>
            {
                return Services.Login(this.GetRequestContext(), loginParams);
            }, "Login");
        }

        /// <summary>
        /// Answers with a bare ResultBase: success, or the message of whatever the business layer
        /// threw.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [Route("logoutuser")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult LogoutUser(LogoutUserParams logoutUserParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.LogoutUser(this.GetRequestContext(), logoutUserParams);
            }, "LogoutUser");
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("logouttoken")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ResultBase))]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(ResultBase))]
        public IHttpActionResult LogoutToken(LogoutTokenParams logoutTokenParams)
        {
            return InvokeMethodForResultBase(() =>
            {
                Services.LogoutToken(this.GetRequestContext(), logoutTokenParams);
            }, "LogoutToken");
        }
    }
}
