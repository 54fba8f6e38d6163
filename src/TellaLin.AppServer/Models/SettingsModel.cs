/*
 * Form model for the settings page. It carries the UI language as a two-letter ISO code, as filled
 * by SettingsController, plus the proxy options copied to and from AppSettings. Labels come from
 * the Settings resource keys.
 */
using System.ComponentModel.DataAnnotations;
using TellaLin.AppServer.Resources;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Models
{
    public class SettingsModel : BaseModel
    {
        [Required]
        [Display(ResourceType = typeof(Settings), Name = "SystemLanguage")]
        public string Language { get; set; }

        [Required]
        [Display(ResourceType = typeof(Settings), Name = "UseProxy")]
        public bool UseProxy { get; set; }

        [Display(ResourceType = typeof(Settings), Name = "ProxyServer")]
        public string ProxyServer { get; set; }

        /// <summary>
        /// Non-nullable, so it always holds a number; the controller ignores it when UseProxy is
        /// off.
        /// </summary>
        [Display(ResourceType = typeof(Settings), Name = "ProxyPort")]
        public int ProxyPort { get; set; }

        [Required]
        [Display(ResourceType = typeof(Settings), Name = "UseProxyAuthentication")]
        public bool UseProxyAuthentication { get; set; }

        [Display(ResourceType = typeof(Settings), Name = "ProxyUser")]
        public string ProxyUser { get; set; }

        [Display(ResourceType = typeof(Settings), Name = "ProxyPassword")]
        public string ProxyPassword { get; set; }
    }
}
