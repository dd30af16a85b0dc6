/*
 * Web API authentication filter that accepts a request only when its Authorization header uses the
 * Bearer scheme and JwtManager.GetPrincipal validates the token. On success it puts that principal
 * on the request context.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Http.Results;

namespace ApiSimulators.Utilities
{
    /// <summary>
    /// Authentication filter of the simulators' routes: the request must carry a valid bearer
    /// token issued by JwtManager, else it is answered with 401.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class JwtAuthenticationAttribute : Attribute, IAuthenticationFilter
    {
        public bool AllowMultiple => false;

        public Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var authorization = context.Request.Headers.Authorization;
            // The scheme comparison is exact, so a lower-case "bearer" is refused. A missing
            // header, another scheme and an invalid token all end as a null principal and a 401.
            var principal = authorization?.Scheme == "Bearer" ? JwtManager.GetPrincipal(authorization.Parameter) : null;
            if (principal == null)
            {
                context.ErrorResult = new StatusCodeResult(HttpStatusCode.Unauthorized, context.Request);
            }
            else
            {
                context.Principal = principal;
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// No challenge header is added to the 401.
        /// </summary>
        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            return Task.FromResult(0);
        }
    }
}
