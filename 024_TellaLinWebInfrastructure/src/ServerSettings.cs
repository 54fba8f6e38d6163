/*
 * Exposes server-wide settings read from the ApplicationServer section of TellaLin\TellaLin.ini
 * under the common application data folder. Register binds IRegistry to one shared
 * AppServerSection, but only for injection into ServerSettings. Resolving ServerSettings from
 * IoC.Kernel afterwards supplies that registry, and CultureInfo reads SystemCulture from it,
 * falling back to "de".
 */
using System;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;

namespace TellaLin.Web.Infrastructure
{
   /// <summary>
   /// General Server settings. Stored in TellaLin.ini
   /// </summary>
   public class ServerSettings
   {
      public static void Register()
      {
         // When Mapper.TryRegister returns false, the method returns at once and no binding is
         // added.
         if (!Mapper.TryRegister(typeof(ServerSettings).FullName))
         {
            return;
         }

         IoC.Kernel
            .Bind<IRegistry>()
            .To<AppServerSection>()
            .WhenInjectedInto<ServerSettings>()
            .InSingletonScope();
      }

      public ServerSettings(IRegistry registry)
      {
         Registry = registry;
      }

      public class AppServerSection : RegistryBase
      {
         public AppServerSection()
         : base(Environment.SpecialFolder.CommonApplicationData, "TellaLin\\TellaLin.ini", "ApplicationServer", true) { }
      }

      public IRegistry Registry { get; }

      /// <summary>
      /// The culture as string that is used server wide. Defaults to <c>de</c>.
      /// </summary>
      public string CultureInfo => Registry.GetValue<string>("SystemCulture", "de", null);
   }
}
