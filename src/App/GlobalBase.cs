/*
 * Handles the application and session events of the site. When a session starts, it stores the
 * value from Seed.GetSeed(8) and a flag for JavaScript support in the session. On each
 * authentication pass it accepts only forms identities. If a roles array is cached under the
 * user's name, it replaces the request principal with a GenericPrincipal that carries those roles.
 * The other handlers are empty.
 */
namespace FenviTec.Publisher.WebUI.App
{
    using System;
    using System.Security.Principal;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Security;
    using FenviTec.Common.UI.Security;

    using FenviTec.Publisher.Common.Keys;

    /// <summary>
    /// Represents the core functionality of the application
    /// </summary>
    public class GlobalBase : HttpApplication
    {
        #region Protected Methods

        protected virtual void Application_Start(Object sender, EventArgs e)
        {
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
            var session = HttpContext.Current.Session;
            // A request without session state gets no values.
            if(session != null)
            {
                session[SessionKeys.Captcha] = Seed.GetSeed(8);
                // The flag is true when the browser reports an EcmaScript major version of 1 or
                // higher, and false for version 0.
                session[SessionKeys.Javascript] = HttpContext.Current.Request.Browser.EcmaScriptVersion.Major >=
                                                  1;
            }
        }

        // Fires at the beginning of each request
        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        // Fires upon attempting to authenticate the user
        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
            if (HttpContext.Current.User != null)
            {
                if (!(HttpContext.Current.User.Identity is FormsIdentity))
                {
                    // Any other identity type fails the request with an exception naming that
                    // type.
                    throw new Exception("Only forms authentication is supported, not " +
                                        HttpContext.Current.User.Identity.AuthenticationType);
                }

                IIdentity id = HttpContext.Current.User.Identity;
                // The key is the roles prefix with the identity name appended, so each user has a
                // separate cache entry.
                var cacheKey = SessionKeys.RolesKey + id.Name;

                // On a cache miss the principal is left as forms authentication set it.
                if (HttpContext.Current.Cache.Get(cacheKey) != null)
                {
                    // The cached value must be a string array, or the cast throws.
                    HttpContext.Current.User = new GenericPrincipal(id, (string[]) HttpContext.Current.Cache.Get(cacheKey));
                }
            }
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
        }

        protected void Session_End(Object sender, EventArgs e)
        {
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }

        #endregion
    }
}
