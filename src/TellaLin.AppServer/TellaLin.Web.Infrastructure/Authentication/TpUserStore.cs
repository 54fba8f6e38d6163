/*
 * Looks up users for ASP.NET Identity by id only, resolving each id to a profile through the
 * remote authentication service. FindByIdAsync cuts the id at its last "@" to get a logon name and
 * reads the customer token from the mandant configuration of the current request URL. It then
 * searches active users with that token and turns the first match into a TpLoginUser. Every other
 * failure is logged and gives null, and the task it returns has already finished.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Microsoft.AspNet.Identity;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Web.Infrastructure.Authentication
{
    public class TpUserStore : IUserStore<TpLoginUser>
    {
        /// <summary>
        /// Called on every read of AuthenticationService, so each access resolves a delegate again.
        /// </summary>
        private readonly Func<AuthenticationServiceDelegate> authenticationService;

        public TpUserStore(Func<AuthenticationServiceDelegate> authenticationServiceFunc = null, ITechLogService techLogService = null)
        {
            // Without an injected factory, each access fetches the delegate from the IoC kernel.
            authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            TechLogService = techLogService ?? IoC.TechLogService;
        }

        /// <summary>
        /// Exposes the garantueed connection to the Service.
        /// </summary>
        public AuthenticationServiceDelegate AuthenticationService => authenticationService();

        public ITechLogService TechLogService { get; }

        public Task CreateAsync(TpLoginUser user)
        {
            throw new NotImplementedException();
        }

        public Task DeleteAsync(TpLoginUser user)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }

        public Task<TpLoginUser> FindByIdAsync(string userId)
        {
            // The task is run synchronously on the calling thread, so it is complete when returned.
            var task = new Task<TpLoginUser>(
                () =>
                {
                    // The id is cut at the last "@": "name@x@y" gives "name@x", and an id without
                    // "@" is used whole.
                    string username = userId.LastIndexOf("@", StringComparison.InvariantCulture) >= 0 ? userId.Substring(0, userId.LastIndexOf("@", StringComparison.InvariantCulture)) : userId;

                    string customerToken;
                    try
                    {
                        // Mandantenkonfiguration
                        customerToken = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(HttpContext.Current.Request.Url)?.CustomerToken;
                    }
                    catch (MandantNotFoundException)
                    {
                        // An unknown mandant ends the lookup with null and nothing is logged.
                        // HttpContext.Current must be set here.
                        return null;
                    }

                    bool success = false;
                    UserProfileDto userProfile = null;
                    TpAuthentication authentication = new TpAuthentication("en", customerToken, string.Empty, string.Empty);
                    UserSearchDto searchDto = new UserSearchDto()
                    {
                        LogonName = username,
                        UserFiltering = UserFiltering.OnlyActiveUser
                    };

                    TpFault fault = null;
                    string errorMsg = string.Empty;
                    // The callbacks fill success, errorMsg, fault and userProfile, which are read
                    // after Invoke returns. FirstOrDefault leaves userProfile null when nothing
                    // matches.
                    AuthenticationService.Invoke(
                        s =>
                        {
                            success = (s as System.ServiceModel.ICommunicationObject).SecuredWebCall(
                                out errorMsg,
                                () =>
                                {
									userProfile = s.SearchAuthorizedUsers(out fault, authentication, searchDto).FirstOrDefault();
                                });
                        });

					// EvaluateFault decides from success and fault and may rewrite errorMsg. A
					// user is built only when it returns true and a profile was found.
					if (fault.EvaluateFault(success, ref errorMsg))
					{
						if(userProfile != null )
						{
							// The full original id, including any "@" part, is kept as Id.
							return new TpLoginUser() { Id = userId, UserName = userProfile.SaveAsName };
						}
					}

                    // A "not found" text is supplied only when no other message exists, so real
                    // errors are not overwritten.
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        if(userProfile == null)
                        {
                            errorMsg = String.Format("User Profile {0} not found.", username);
                        }
                    }

                    // Every path that does not return a user or hit a missing mandant is logged,
                    // even when errorMsg is still empty.
                    TechLogService.LogError(typeof(TpUserStore), errorMsg);
                    return null;
                });
            task.RunSynchronously();
            return task;
        }

        public Task<TpLoginUser> FindByNameAsync(string userName)
        {
            return null;
        }

        public Task UpdateAsync(TpLoginUser user)
        {
            throw new NotImplementedException();
        }
    }
}
