/*
 * Reads the machine host name, port and URL scheme from appSettings, using a default when a key is
 * missing or unusable. Because the Obsolete attribute has its error flag set to true, any use of
 * these members fails to compile.
 */
using System;
using System.Configuration;
using System.Net.NetworkInformation;

namespace TellaLin.Web.Infrastructure
{
   /// <summary>
   /// Deprecated. Use Registry instead (web.config is deprecated)
   /// </summary>
   [Obsolete("This class can be deleted, if no error occurs", true)]
   public class ServerConfiguration
   {
      /// <summary>
      /// Dns.GetHostName is called on every access, even when the key is present.
      /// </summary>
      public static string MachineDns => GetAppSettingsValue("Machine.Dns", System.Net.Dns.GetHostName());

      public static int MachinePort => GetAppSettingsValue("Machine.Port", 80);

      public static string MachineScheme => GetAppSettingsValue("Machine.Scheme", "http");

      private static int GetAppSettingsValue(string key, int defaultValue)
      {
         // Missing, non-numeric and zero values all fall back to the default: "0" or "abc" yields
         // defaultValue, while "8080" yields 8080.
         if (!int.TryParse(ConfigurationManager.AppSettings[key], out int value) || value == 0)
         {
            value = defaultValue;
         }
         return value;
      }

      private static string GetAppSettingsValue(string key, string defaultValue)
      {
         string value = ConfigurationManager.AppSettings[key];
         // Both a missing key (null) and an empty value return the default.
         if (!string.IsNullOrEmpty(value))
         {
            return value;
         }

         return defaultValue;
      }
   }
}
