using System;
using System.Windows.Media.Imaging;

namespace TellaLin.Wpf.Common.UI.Icons
{
    /// <summary>Images the common views show; loaded from this assembly's resources.</summary>
    public static class CommonImages
    {
        /// <summary>The picture of a user who has no profile image.</summary>
        public static BitmapSource User => new BitmapImage(new Uri("pack://application:,,,/TpWpfCommonUI;component/Icons/User.png"));
    }
}
