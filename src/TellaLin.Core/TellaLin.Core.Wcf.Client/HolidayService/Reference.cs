/*
 * Client-side contract and proxy for the holiday service, which reads and saves a list of
 * countries and offers a sanity call that returns a DateTime. Each synchronous method passes
 * straight through to the WCF channel. Service errors come back as a TpFault, either in an out
 * parameter or as the return value, so callers must check it. The Begin/End pairs are not
 * operation contracts, so they never go over the wire. The client builds them by wrapping the
 * matching synchronous channel call in a private delegate and running it with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.HolidayService
{
    /// <summary>
    /// The known types let the serializer accept these concrete types when they arrive where the
    /// contract declares a base type such as TpFault.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IHolidayService : ICommunicationObject
    {
        [OperationContract]
        List<CountryDto> GetCountries(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetCountries(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<CountryDto> EndGetCountries(out TpFault fault, IAsyncResult result);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Naming the return part "fault" puts the returned TpFault into the reply under that name
        /// rather than the default operation name plus "Result".
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCountries(TpAuthentication authentication, List<CountryDto> countries);
        IAsyncResult BeginSaveCountries(TpAuthentication authentication, List<CountryDto> countries, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCountries(IAsyncResult result);
    }

    public class HolidayServiceClient : ClientBase<IHolidayService>, IHolidayService
    {
        public HolidayServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public List<CountryDto> GetCountries(out TpFault fault, TpAuthentication authentication) => Channel.GetCountries(out fault, authentication);
        /// <summary>
        /// Mirrors the synchronous signature, out fault included, so EndInvoke can hand back the
        /// fault that the worker thread received.
        /// </summary>
        private delegate List<CountryDto> GetCountriesCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// The call runs on a thread-pool thread. The out fault is discarded here because it only
        /// exists once the call ends, and it is read back through EndGetCountries.
        /// </summary>
        public IAsyncResult BeginGetCountries(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetCountriesCall(Channel.GetCountries).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// The result must come from BeginGetCountries, because the delegate cast throws
        /// InvalidCastException for any other Begin. EndInvoke blocks until the call finishes,
        /// rethrows any exception the call raised, and should be called once per Begin.
        /// </summary>
        public List<CountryDto> EndGetCountries(out TpFault fault, IAsyncResult result) => ((GetCountriesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveCountries(TpAuthentication authentication, List<CountryDto> countries) => Channel.SaveCountries(authentication, countries);
        private delegate TpFault SaveCountriesCall(TpAuthentication authentication, List<CountryDto> countries);
        public IAsyncResult BeginSaveCountries(TpAuthentication authentication, List<CountryDto> countries, AsyncCallback callback, object asyncState = null) => new SaveCountriesCall(Channel.SaveCountries).BeginInvoke(authentication, countries, callback, asyncState);
        /// <summary>
        /// This operation returns its fault as the value instead of through an out parameter, so
        /// this delegate has no out argument to unpack.
        /// </summary>
        public TpFault EndSaveCountries(IAsyncResult result) => ((SaveCountriesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
