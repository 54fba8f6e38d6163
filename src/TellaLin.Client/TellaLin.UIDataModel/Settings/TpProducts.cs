/*
 * Reads the product name from the entry assembly's AssemblyProductAttribute, falling back to this
 * library's own assembly, and caches it and a design-time check in static fields. ProductLine
 * requires that name to end in "ONE" and reports TellaLinOne, throwing otherwise. ApplicationKey
 * is fixed. The design-time check runs before any attribute lookup, so under a designer the name
 * is always empty.
 */
namespace TellaLin.UIDataModel.Settings
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// TP Application Product Line Information
    /// </summary>
    public static class TpProducts
    {
        private static string productName;
        private static bool? isDesignMode;

        /// <summary>
        /// Get the ProductName from Assembly Info.
        /// </summary>
        private static string ProductName
        {
            get
            {
                // Use lazy initialization to read it only once.
                if (productName != null)
                {
                    return productName;
                }

                // Ignore errors if designmode causes Entry Assembly to not find Application Settings Info
                if (IsDesignMode)
                {
                    // An empty name never ends with "ONE", so ProductLine throws while in design
                    // mode.
                    return string.Empty;
                }

                // Get Product Name from the assembly information.
                var t = Assembly.GetEntryAssembly() ?? typeof(TpProducts).Assembly;
                var attributes = t.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                var productAttribute = attributes.Cast<AssemblyProductAttribute>().FirstOrDefault();
                // When no product attribute exists, the field stays null, so the lookup reruns on
                // every call and null is returned.
                if (productAttribute != null)
                {
                    productName = productAttribute.Product;
                }

                return productName;
            }
        }

        /// <summary>
        /// Check if we're running the assembly and debugging at design time.
        /// </summary>
        private static bool IsDesignMode
        {
            get
            {
                // Use lazy initialization to calculate it only once.
                if (isDesignMode.HasValue && isDesignMode.HasValue)
                {
                    return isDesignMode.Value;
                }

                // Ignore errors if designmode causes Entry Assembly to not find Application Settings Info
                var executionPath = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
                // The executable's file name without extension is compared case-sensitively, so
                // "devenv.exe" matches but "DevEnv.exe" does not. The result is cached for the
                // life of the process.
                isDesignMode = executionPath == null || executionPath.Equals("devenv");
                return isDesignMode.Value;
            }
        }

        /// <summary>
        /// Get the Application Key of the product line.
        /// </summary>
        public static string ApplicationKey
        {
            get
            {
                // Returned unchanged whatever the assembly's product name is.
                return "One";
            }      
        }

        /// <summary>
        /// Get the product line.
        /// </summary>
        public static TpProduct ProductLine
        {
            get
            {
                // A case-sensitive suffix test: "TellaLin ONE" passes, while "TellaLin One"
                // throws.
                if (!ProductName.EndsWith("ONE"))
                {
                    throw new InvalidProgramException(String.Format("TellaLin ONE Defined, but wrong Assembly Info found ({0}).", ProductName));          
                }

                return TpProduct.TellaLinOne;
            }
        }
    }
}
