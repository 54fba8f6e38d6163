/*
 * WCF contract for reading and saving countries with their regions. Every operation returns a
 * TpFault out parameter along with its result. Only Sanity takes no authentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.Core.Services.HolidayService
{
    [ServiceContract]
    public interface IHolidayService
    {
        [OperationContract]
        List<CountryDto> GetCountries(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SaveCountries(out TpFault fault, TpAuthentication authentication, List<CountryDto> countries);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
