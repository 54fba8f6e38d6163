using System;

namespace TellaLin.Module.Infrastructure.LicensingService
{
    public interface IUserLicense 
    {
        Guid Id { get; set; }        
        bool IsNew { get; set; } 

        /// <summary>
        /// Benutzer, welcher lizenziert ist.
        /// </summary>
        Guid UserId { get; set; }

        /// <summary>
        /// Anwendungs-Schlüssel.
        /// </summary>
        string AppKey { get; set; }

        /// <summary>
        /// Bezug auf ApplicationLicense.
        /// </summary>
        Guid ApplicationLicenseId { get; set; }
    }
}
