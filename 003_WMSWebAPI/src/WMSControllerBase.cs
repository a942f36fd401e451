/*
 * Shared base for the WMS controllers: each action hands its work as a delegate to one of two
 * wrappers. The wrappers build the request context, count the call for the company, check binding
 * errors, run the delegate and turn any exception into a 400 carrying its message. The context is
 * made from the access token and database name read from the request properties, and actions
 * marked AllowAnonymous skip the token check. The delegates call GetRequestContext again, so its
 * checks run twice per request.
 */
using BLServicesBaseInterfaces;
using Produmex.Sbo.Logex.Shared.DataObjects;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Http;
using WMSBLL;
using WMSWebAPI.Results;

namespace WMSWebAPI
{
    public class WMSControllerBase : System.Web.Http.ApiController
    {
        /// <summary>
        /// Set once by the constructor. The token and company checks and the derived controllers'
        /// business calls all go through it.
        /// </summary>
        private WMSBLL.WMSBLL myServices;
        private WMSWebAPI myWebApi;
        
        protected WMSBLL.WMSBLL Services
        {
            get { return myServices; }
        }
     
        public WMSControllerBase( WMSWebAPI webApi, WMSBLL.WMSBLL services )
        {
            myWebApi = webApi;
            myServices = services;
        }

        /// <summary>
        /// Returns a context whose AuthenticationContext is the database name, which is the key the
        /// feedback counters use. Any failed check throws a plain Exception, and the wrappers
        /// return its message.
        /// </summary>
        protected BLRequestContext GetRequestContext()
        {
            ApiController component = (ApiController)base.ControllerContext.Controller;

            // The attribute is looked up on the current action's descriptor. Without it, a token
            // must be present and must pass CheckToken.
            if( !component.ActionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any() )
            {
                object token;
                if( !Request.Properties.TryGetValue( "WMS_ACCESSTOKEN", out token ) )
                {
                    throw new Exception( "RequestContext: Token is missing" );
                }

                if( !myServices.CheckToken( new CheckTokenParams() { Token = token.ToString() } ).IsValid )
                {
                    throw new Exception( "RequestContext: Token is invalid" );
                }
            }

            object database;
            if( !Request.Properties.TryGetValue( "WMS_DATABASE", out database ) )
            {
                throw new Exception( "RequestContext: Database is missing" );
            }
            if( !myServices.CheckCompany( database.ToString() ) )
            {
                throw new Exception( "RequestContext: Database is invalid" );
            }

            return new BLRequestContext()
            {
                AuthenticationContext = database.ToString() 
            };
        }

        /// <summary>
        /// For actions with no return value. The body is a ResultBase with Success and status 200,
        /// or with Error, the exception message and status 400.
        /// </summary>
        protected IHttpActionResult InvokeMethodForResultBase( Action value, [CallerMemberName] string caller = null)
        {
            ResultBase resBase = new ResultBase();

            try
            {
                // Counting runs inside the try, so a missing or invalid token or database also
                // becomes a BadRequest with its message.
                WMSFeedbackController.RegisterCalledFunctionality(this.GetRequestContext().AuthenticationContext, caller);
                ValidateModelState();
                value.Invoke();

                resBase.ResultType = ResultTypeEnum.Success;
            }
            catch( Exception exc )
            {
                resBase.ResultType = ResultTypeEnum.Error;
                // Only one level of inner exception is added: "A" with inner "B" gives "A
                // InnerException: B". Appending null leaves the message unchanged when there is no
                // inner exception.
                resBase.ErrorMessage = exc.Message + ( exc.InnerException != null ? " InnerException: " + exc.InnerException.Message : null );
            }

            return this.Content(resBase.ResultType == ResultTypeEnum.Success ? System.Net.HttpStatusCode.OK : HttpStatusCode.BadRequest, resBase);
        }

        /// <summary>
        /// Same flow as InvokeMethodForResultBase, but the delegate's return value goes into
        /// Result. On error, Result is not assigned.
        /// </summary>
        protected IHttpActionResult InvokeMethodForResultType<T>( Func<T> value, [CallerMemberName] string caller = null )
        {
            TypedResult<T> resType = new TypedResult<T>();

            try
            {
                WMSFeedbackController.RegisterCalledFunctionality(this.GetRequestContext().AuthenticationContext, caller);
                ValidateModelState();
                resType.Result = value.Invoke();

                resType.ResultType = ResultTypeEnum.Success;
            }
            catch( Exception exc )
            {
                resType.ResultType = ResultTypeEnum.Error;
                resType.ErrorMessage = exc.Message + ( exc.InnerException != null ? " InnerException: " + exc.InnerException.Message : null );
            }

            return this.Content<ResultBase>(resType.ResultType == ResultTypeEnum.Success ? System.Net.HttpStatusCode.OK : HttpStatusCode.BadRequest, resType);
        }

        /// <summary>
        /// Gathers only binding errors that carry an exception, one message per line, and throws
        /// them as one exception. The wrapper then reports them as a 400 before the delegate runs.
        /// Errors that have only message text are not gathered.
        /// </summary>
        private void ValidateModelState()
        {
            string message = string.Empty;

            if (this.ModelState.Values.Count > 0)
            {
                foreach (var value in this.ModelState.Values)
                {
                    foreach (var modelError in value.Errors)
                    {
                        if (modelError.Exception != null)
                        {
                            message += modelError.Exception.Message + System.Environment.NewLine;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(message))
            {
                throw new Exception(message);
            }
        }
    }
}
