using System;
using System.Collections.Generic;

namespace TellaLin.Module.Infrastructure.LicensingService
{
    /// <summary>
    /// All methods take a connection string that picks the tenant database.
    /// </summary>
    public interface ILicensingService
    {
        /// <summary>
        /// Ermittelt den Lizenz-Status für den aktuellen Benutzer.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="userId">angemeldeter Benutzer.</param>
        /// <param name="daysLeft">verbleibende Test-Tage.</param>
        /// <returns>der Lizenz-Status.</returns> 
        LicensingState GetLicensingState(string connection, Guid userId, out int daysLeft);

        /// <summary>
        /// Fügt eine Anwendungs-Lizenz hinzu.
        /// </summary>
        /// <param name="licensedFor">Lizenziert für..</param>
        /// <param name="licenseCode">Lizenzschlüssel.</param>
        /// <returns>angelegte Anwendungslizenz.</returns>
        IApplicationLicense AddApplicationLicense(string connection, string licensedFor, string licenseCode);

        /// <summary>
        /// Anwendungslizenz entfernen.
        /// </summary>
        /// <param name="applicationLicenseId">Identifikator der Anwendungslizenz.</param>
        void RemoveApplicationLicense(string connection, Guid applicationLicenseId);

        /// <summary>
        /// Registriert eine Benutzergruppe auf gültige Anwendungslizenzen.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="userIds">zu registrierende Benutzer.</param>
        void RegisterUsers(string connection, List<Guid> userIds);

        /// <summary>
        /// "Freigeben" einer Benutzergruppe (Freigabe der Benutzer-Lizenzen).
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="userIds">freizugebende Benuzer.</param>
        void UnregisterUsers(string connection, List<Guid> userIds);

        /// <summary>
        /// Liefert alle bekannten Anwendungslizenzen.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        List<IApplicationLicense> GetApplicationLicenses(string connection);

        /// <summary>
        /// Liefert die Anwendungslizenz mit der angegebenen ID.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="applicationLicenseId">ID der Anwendungslizenz.</param>
        /// <returns>Anwendungslizenz oder <c>null</c>.</returns>
        IApplicationLicense GetApplicationLicense(string connection, Guid applicationLicenseId);

        /// <summary>
        /// Liefert die Benutzerlizenz zur angegebenen Benutzer-ID.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="userId">Benutzer-ID.</param>
        /// <returns>Benutzerlizenz oder <c>null</c>.</returns>
        IUserLicense GetUserLicense(string connection, Guid userId);

        /// <summary>
        /// Ermittelt, ob eine Lizenz gültig ist.
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung.</param>
        /// <param name="validUntil">Ablaufdatum.</param>
        /// <param name="validForVersion">Major-Version der Anwendung.</param>
        /// <param name="daysLeft">Out: Anzahl der noch verbleibenden Tage.</param>
        /// <returns><c>true</c>=> ok; <c>false</c>=> Lizenz ungültig.</returns>
        bool IsLicenseValid(string connection, DateTime validUntil, string validForVersion, out int daysLeft);
    }
}
