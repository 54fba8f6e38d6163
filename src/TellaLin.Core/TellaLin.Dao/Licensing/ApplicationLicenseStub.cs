using System;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.Licensing
{
    /// <summary>An application license pack not yet stored; it behaves as the model class.</summary>
    [Serializable]
    public class ApplicationLicenseStub : ApplicationLicense
    {
        /// <summary>The product line an application key stands for, or the key itself when it names none.</summary>
        public static string ApplicationKeyToString(string applicationKey)
        {
            var productLine = applicationKey.ToProductLine();
            return productLine == ProductLine.ProductLineUndefined ? applicationKey : productLine.ToString();
        }
    }
}
