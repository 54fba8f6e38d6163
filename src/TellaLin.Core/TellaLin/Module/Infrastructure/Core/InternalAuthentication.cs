using System;
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Module.Infrastructure.Core
{
    /// <summary>
    /// Lets a caller pass in how exceptions get logged instead of throwing them.
    /// </summary>
    public delegate void LogExceptionDelegate(Exception exception);

    /// <summary>
    ///     Interface, welches dem WebService den benötigten Zugriff auf interne Elemente der TellaLin bereitstellt.
    /// </summary>
    public interface IInternalAuthentication
    {
        /// <summary>
        /// IdentityId and PrincipalId are separate values; an identity switch can make them differ.
        /// </summary>
        Guid IdentityId { get; }
        Guid PrincipalId { get; }

        /// <summary>
        /// Marks a technical account, as opposed to a regular user sign-in.
        /// </summary>
        bool IsTechnicalAccount { get; }

        /// <summary>
        /// Mapping der TellaLin-Verbindung.
        /// </summary>
        /// <param name="authentication">TpAuthentication-Eintrag</param>
        /// <param name="fault">Out: Protokollfehler.</param>
        /// <returns>von Identität verwendete Verbindung; <c>null</c>, falls die Identität abgelehnt wurde.</returns>
        ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault);

        /// <summary>
        /// Mapping der TellaLin-Verbindung.
        /// </summary>
        /// <param name="authentication">TpAuthentication-Eintrag</param>
        /// <param name="fault">Out: Protokollfehler.</param>
        /// <returns>von Identität verwendete Verbindung; <c>null</c>, falls die Identität abgelehnt wurde.</returns>
        ITellaLinConnection MapTellaLinConnection(TpAuthentication authentication, out TpFault fault, out ICoreUser user);

        /// <summary>
        /// Testet eine Identität.
        /// </summary>
        /// <param name="authentication">TpAuthentication-Eintrag</param>
        /// <param name="fault">Out: Protokollfehler.</param>
        /// <param name="neededRight">Permission-Key (Standardwert: core@logon)</param>
        /// <param name="applicationKeys">zu prüfende Anwendungsschlüssel. Null=> Alle. Bei Leerstring: Nur core</param>
        /// <returns>von Identität verwendete Verbindung; <c>null</c>, falls die Identität abgelehnt wurde.</returns>
        ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string neededRight = "core@logon", string[] applicationKeys = null);

        /// <summary>
        /// validates license of identity.
        /// </summary>
        /// <param name="connection">Verbindung, die zur Lizenzverwaltung verwendet werden soll.</param>
        /// <param name="applicationKeys">zu prüfende Anwendungsschlüssel. Null=> Alle. Bei Leerstring: Nur core</param>
        /// <param name="licenseFault">Out: bei fehlender ApplicationLizenz; sonst null.</param>
        /// <param name="applicationKey">Out: betroffene Anwendung; Null, wenn ok</param>
        /// <returns>Lizenz gültig?</returns>
        bool CheckLicenseForIdentity(ITellaLinConnection connection, string[] applicationKeys, out TpLicenseFault licenseFault,
            out string applicationKey);

        /// <summary>
        /// Narrows the given user IDs to those the connection's user may cover; the reason for a
        /// rejection comes back in fault.
        /// </summary>
        IEnumerable<ICoreUser> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, IEnumerable<Guid> userIds);
        /// <summary>
        /// Same coverage filter for entities of one source; sensitiveData asks for the stricter
        /// check.
        /// </summary>
        IEnumerable<IEntity> ApplyCoverage(ITellaLinConnection connection, out TpFault fault, SourceData source, IEnumerable<Guid> staticIds, bool sensitiveData = false);


        /// <summary>
        /// Checks the sign-in and the licenses for the given application keys in one call; the
        /// reason for a rejection is returned in fault.
        /// </summary>
        ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication,
                                                          string[] applicationKeys);
        /// <summary>
        /// Like ValidateAuthentication, and also reports which product line the license covers.
        /// </summary>
        ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication,
            string[] applicationKeys,
            out Enums.Core.ProductLine licensedProductLine);

        /// <summary>
        /// tests, if a user switch from connection for another identity will be acceptable.
        /// </summary>
        /// <param name="connection">connection, which should be tested.</param>
        /// <param name="fault">Out: protocol-error.</param>
        /// <returns>true, or false if rejected.</returns>
        bool ValidateIdentitySwitch(ITellaLinConnection connection, out TpFault fault);

        /// <summary>
        ///     tests, if a user switch from connection for another identity will be acceptable.
        /// </summary>
        /// <param name="connection">connection, which should be tested.</param>
        /// <param name="identityId">Id of requested identity.</param>
        /// <param name="fault">Out: protocol-error.</param>
        /// <returns>true, or false if rejected.</returns>
        bool ValidateIdentitySwitch(ITellaLinConnection connection, Guid identityId, out TpFault fault);

        /// <summary>
        ///     tests, if a user switch from connection for another identity will be acceptable.
        /// </summary>
        /// <param name="connection">connection, which should be tested.</param>
        /// <param name="identity">requested identity.</param>
        /// <param name="fault">Out: protocol-error.</param>
        /// <returns>true, or false if rejected.</returns>
        bool ValidateIdentitySwitch(ITellaLinConnection connection, ICoreUser identity, out TpFault fault);
        /// <summary>
        /// Drops an authentication so that later checks no longer accept it.
        /// </summary>
        void InvalidateAuthentication(TpAuthentication authentication);
    }
}
