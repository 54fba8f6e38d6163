/*
 * Shows the signed-in user's name, logon name and profile picture. A PermissionsChangedEvent
 * stores the new authentication and asks the authentication service for the principal and identity
 * profiles, and the principal becomes SelectedUserProfile. Setting that property copies the names
 * and starts an asynchronous JPEG download through the profile service. The downloaded picture is
 * decoded into a WPF BitmapSource on the dispatcher. Both service calls raise IsLoading until
 * their callback runs, and each passes EvaluateFault a command that repeats the same call.
 * Clearing the selection restores the default user icon.
 */
namespace TellaLin.Wpf.Common.UI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using PrilaVia.Utils.Bitmaps;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using Ninject;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ProfileService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Enums.Users;
    using TellaLin.MVVM.Commands;
    using TellaLin.MVVM.EventAggregation;
    using TellaLin.Wpf.Common.UI.Core;
    using TellaLin.Wpf.Common.UI.Events;
    using TellaLin.Wpf.Common.UI.Icons;
    using TellaLin.Wpf.Common.UI.Configuration;

    public class UserProfileControlViewModel : TpViewModelBase, IHandleMessage<PermissionsChangedEvent>
    {
        /// <summary>
        /// These are factories, not instances: each use of AuthenticationService or
        /// UserProfileService invokes them again, so without injected ones every call resolves the
        /// delegate from the IoC kernel anew.
        /// </summary>
        private Func<AuthenticationServiceDelegate> authenticationServiceFunc;
        private Func<UserProfileServiceDelegate> userProfileServiceFunc;

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The bitmap as a WPF image; the GDI handle made for the copy is released again.
        /// </summary>
        internal static BitmapSource ToBitmapSource(Bitmap bmp)
        {
            // GetHbitmap creates an unmanaged GDI bitmap, and the finally block releases it even
            // when building the BitmapSource throws.
            var hBitmap = bmp.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(bmp.Width, bmp.Height));
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        public UserProfileControlViewModel(
            Func<AuthenticationServiceDelegate> authenticationService = null,
            Func<UserProfileServiceDelegate> userProfileService = null,
            IClientRegistry clientRegistry = null,
            ITechLogService techLogService = null,
            IEventAggregator eventAggregator = null) : base(clientRegistry, techLogService, eventAggregator)
        {
            // In the designer both factories stay null, so nothing that reaches
            // AuthenticationService or UserProfileService can run there; CreateVm skips Initialize
            // in that mode for the same reason.
            if (IsDesignMode)
            {
                return;
            }

            this.authenticationServiceFunc = authenticationService ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            this.userProfileServiceFunc = userProfileService ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
        }


        private AuthenticationServiceDelegate AuthenticationService
        {
            get { return this.authenticationServiceFunc.Invoke(); }
        }

        private UserProfileServiceDelegate UserProfileService
        {
            get { return this.userProfileServiceFunc.Invoke(); }
        }

        public static UserProfileControlViewModel CreateVm
        {
            get
            {
                // Initialize is what sets the default icon, so a view model created with new has
                // no ProfileImage until its caller runs Initialize or an image loads.
                var result = new UserProfileControlViewModel();
                if (!IsDesignMode)
                {
                    result.Initialize();
                }

                return result;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.ResetUserProfileImage();
        }

        private void ResetUserProfileImage()
        {
            // Goes through Dispatch because this is also reached from service callbacks when a
            // null profile is selected.
            Dispatch(() => this.ProfileImage = CommonImages.User);
        }

        public String UserName
        {
            get { return (String)GetPropertyValue(() => this.UserName); }
            set { SetPropertyValue(() => this.UserName, value); }
        }

        public String LogonName
        {
            get { return (String)GetPropertyValue(() => this.LogonName); }
            set { SetPropertyValue(() => this.LogonName, value); }
        }

        public BitmapSource ProfileImage
        {
            get { return (BitmapSource)GetPropertyValue(() => this.ProfileImage); }
            set { SetPropertyValue(() => this.ProfileImage, value); }
        }

        public UserProfileDto SelectedUserProfile
        {
            get { return (UserProfileDto)GetPropertyValue(() => this.SelectedUserProfile); }
            set
            {
                // SetPropertyValue reports whether the value changed, so selecting the same
                // profile again neither clears the fields nor downloads the image again.
                if (!SetPropertyValue(() => this.SelectedUserProfile, value))
                {
                    return;
                }

                // Clear
                if (value == null)
                {
                    this.UserName = string.Empty;
                    this.LogonName = string.Empty;
                    ResetUserProfileImage();
                    return;
                }

                // The previous picture stays visible until the new one arrives, and it stays if
                // the service returns no image; the empty okAction means nothing further runs
                // after the picture is shown.
                this.UserName = value.UserName;
                this.LogonName = value.LogonName;
                LoadUserProfileImage(this.SelectedUserProfile.Id, () => { });
            }
        }

        protected void LoadUserProfileImage(Guid userId, Action okAction)
        {
            // A request for a user other than the selected one is dropped, while with no selection
            // at all the download still goes ahead.
            if ((this.SelectedUserProfile != null) && (this.SelectedUserProfile.Id != userId))
            {
                return;
            }

            this.UserProfileService.Invoke(service =>
            {
                this.IsLoading = true;

                // The credentials are captured so the fault check uses those the request was sent
                // with, even if a permissions change replaces this.Authentication while the
                // download is in flight.
                var authentication = this.Authentication;
                service.BeginDownloadProfileImages(authentication, ImageFormat.Jpeg, new List<Guid> { userId }, async =>
                {
                    TpFault fault = null;
                    List<UserProfileImageDto> images = null;
                    var secured = this.SecuredWebCall(service, () => images = service.EndDownloadProfileImages(out fault, async));
                    this.IsLoading = false;
                    // The retry command repeats this method with the same user and okAction.
                    if (this.EvaluateFault(secured, fault, new DynamicCommand(x => this.LoadUserProfileImage(userId, okAction)), authentication))
                    {
                        // Checked again because the selection can change during the download, and
                        // a picture for an older user must not overwrite the newer one.
                        if ((this.SelectedUserProfile != null) && (this.SelectedUserProfile.Id != userId))
                        {
                            return;
                        }

                        // Only one Id was requested and only the first image is used; if none
                        // comes back, neither the picture nor okAction is touched.
                        var data = images.FirstOrDefault();
                        if (data != null)
                        {
                            // Decoding and assignment run on the dispatcher, and the using blocks
                            // dispose the GDI+ image and bitmap once ToBitmapSource has copied
                            // them into a WPF bitmap.
                            Dispatch(() =>
                            {
                                using (var image = Image.FromStream(new MemoryStream(data.ImageData)))
                                using (var bmp = image.ToBitmap())
                                {
                                    this.ProfileImage = ToBitmapSource(bmp);
                                }

                                okAction.Invoke();
                            });
                        }
                    }
                }, null);

            });
        }

        #region PermissionsChange

        /// <summary>
        /// Runs for each PermissionsChangedEvent. The new authentication is kept for later calls,
        /// including image downloads, and the returned principal replaces the selection. The retry
        /// command repeats the whole handling with the same message.
        /// </summary>
        public void Handle(PermissionsChangedEvent message)
        {
            this.Authentication = message.Authentication;

            this.AuthenticationService.Invoke(service =>
            {
                this.IsLoading = true;

                service.BeginGetPrincipalAndIdentityProfile(this.Authentication, async =>
                {
                    TpFault fault = null;
                    UserProfileDto principal = null;
                    UserProfileDto identity = null;
                    var secured = this.SecuredWebCall(service, () => service.EndGetPrincipalAndIdentityProfile(out principal, out identity, async));
                    this.IsLoading = false;

                    if (this.EvaluateFault(secured, fault, new DynamicCommand(x => this.Handle(message)), this.Authentication))
                    {
                        this.SelectedUserProfile = principal;
                    }
                }, null);
            });
        }

        #endregion PermissionsChange
    }
}
