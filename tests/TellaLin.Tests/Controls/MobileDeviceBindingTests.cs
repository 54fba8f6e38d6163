using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Business;
using TellaLin.Cloud;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.MobileSync;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Controls
{
    /// <summary>
    /// The calls of the main client's mobile-device binding (Mobile sync › Connect with mobile device and
    /// BindClientToDeviceViewModel, whose WPF base Mono cannot load), through the client's sync delegate to
    /// the hosted sync service and on to stubs/TpCloudSyncServer; then the sync of a profile bound both ways,
    /// from the window and from the update service's timer.
    /// </summary>
    [Collection("Kernel")]
    public class MobileDeviceBindingTests
    {
        /// <summary>The cloud sync client of 025, sent to the stand-in by the programs' setting CloudSyncUrl.</summary>
        private static CloudSyncService CloudSyncServiceAt(string url)
        {
            // TellaLin.ini is put back as found (an absent key absent).
            using (new TellaLin.Tests.Servers.MachineSettings())
            {
                new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "CoreServices").SetValue("CloudSyncUrl", url);
                return new CloudSyncService();
            }
        }

        /// <summary>The update service's mobile-sync timer (029), for the tenant the client services are bound to.</summary>
        private class MobileSyncTimer : TellaLin.Update.Services.MobileDeviceSyncTimer
        {
            public MobileSyncTimer() : base(new TellaLin.Update.AppSettings(new ServerSettings.AppServerSection()), () => true, new FatClientMandantenConfigHandler()) { }
            public void Run() => DoWork(null);
        }

        [Fact]
        public void ProfileBoundBothWaysToTheRegisteredDeviceIsListedSyncedAndReleasedAgain()
        {
            CoreServiceSetup.InitWithNewDatabase();
            using (CoreServiceSetup.ClientHost<TpSyncServiceImpl, TellaLin.Core.Services.SyncService.ITpSyncService>("/Api/TpSync.svc"))
            using (var cloud = new TpCloudSyncServer.CloudSyncServer())
            {
                IoC.Kernel.Rebind<ICloudSyncService>().ToConstant(CloudSyncServiceAt(cloud.Url));
                var sync = IoC.Kernel.Get<SyncServiceDelegate>();
                var anna = CoreServiceSetup.LogOn("anna");
                TpFault fault = null;
                // The mobile app registers its connection with the cloud.
                var mobile = Guid.NewGuid();
                cloud.RegisterDeviceConnection(mobile, "Pixel", "de-DE", "anna@example.org", "Anna");

                ConnectedDeviceDto Info(Guid deviceId)
                {
                    ConnectedDeviceDto info = null;
                    sync(s => info = s.GetDeviceInfo(out fault, anna, deviceId), throwException: true);
                    Assert.True(fault == null, fault?.Message);
                    return info;
                }

                List<ConnectedDeviceDto> Listed()
                {
                    List<ConnectedDeviceDto> devices = null;
                    sync(s => devices = s.GetUseableConnectedDevicesForSync(out fault, anna), throwException: true);
                    Assert.True(fault == null, fault?.Message);
                    return devices;
                }

                SyncUserProfileDto profile = null;
                sync(s => profile = s.GetUseableSyncUserProfiles(out fault, anna).Single(p => p.LogonName == "anna"), throwException: true);
                var device = Info(mobile);
                Assert.Equal(("Pixel", "Anna", "anna@example.org", BindingState.Registered), (device.DeviceName, device.DeviceUser, device.SyncMail, device.BindingState));
                device.Id = profile.Id;
                device.UserProfile = profile;

                // Connect: a profile without a mail address is refused.
                sync(s => fault = s.BindClientToDevice(anna, device), throwException: true);
                Assert.Equal(TellaLin.Core.Services.SyncService.SyncMessages.EmailIsMandatory, fault?.Message);
                var connection = CoreServiceSetup.Connection("anna");
                var user = Factory.UserService.LoadUser(connection, connection.CurrentUserId);
                user.Email = "anna@example.org";
                Factory.UserService.SaveUser(connection, user);
                sync(s => profile = s.GetUseableSyncUserProfiles(out fault, anna).Single(p => p.LogonName == "anna"), throwException: true);
                device.UserProfile = profile;
                sync(s => fault = s.BindClientToDevice(anna, device), throwException: true);
                Assert.True(fault == null, fault?.Message);
                // The app binds itself to the profile: bound both ways, the device is listed as synced.
                cloud.BindClientToDevice(mobile, "Pixel", profile.Id);
                var listed = Assert.Single(Listed());
                Assert.Equal((mobile, SyncState.Both, BindingState.OK), (listed.DeviceConnectionId, listed.SyncState, listed.BindingState));

                // The app's entry (on its own project and task) is stored, and the user's entries go to the app.
                var task = new TpCloudSync.TaskDto { Id = Guid.NewGuid(), TaskName = "Design" };
                var project = new TpCloudSync.ProjectDto { Id = Guid.NewGuid(), ProjectName = "App", TaskList = new List<TpCloudSync.TaskDto> { task } };
                TpCloudSync.TimeEntryDto AppPushes(int hour)
                {
                    var pushed = new TpCloudSync.TimeEntryDto { Id = Guid.NewGuid(), ProjectId = project.Id, TaskId = task.Id, Description = "mobile", LogonTime = DateTime.Today.AddHours(hour), LogoffTime = DateTime.Today.AddHours(hour + 1) };
                    cloud.PushTimeEntries2(new TpCloudSync.PushTimeEntries2Request(new List<Guid> { profile.Id }, null, new List<TpCloudSync.TimeEntryDto> { pushed }, new List<TpCloudSync.ProjectDto> { project }, new List<TpCloudSync.TaskDto>(), new List<TpCloudSync.CustomerDto>()));
                    return pushed;
                }
                var entry = AppPushes(8);
                sync(s => fault = s.PullAndSyncConnectedDevices(anna, profile.Id), throwException: true);
                Assert.True(fault == null, fault?.Message);
                Assert.Equal("mobile", Factory.TimeEntryService.LoadTimeEntry(connection, entry.Id)?.Description);
                Assert.Equal(entry.Id, Assert.Single(cloud.PullTimeEntries2(new TpCloudSync.PullTimeEntries2Request(mobile, profile.Id)).timeEntries).Id);

                // The update service's timer pulls the next one as the background account, for anna.
                entry = AppPushes(10);
                var tenant = IoC.Kernel.Get<IMandantenConfiguration>();
                using (var timer = new MobileSyncTimer())
                    timer.Run();
                IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(tenant);
                Assert.Equal(profile.Id, Factory.TimeEntryService.LoadTimeEntry(connection, entry.Id)?.UserId);

                // The window shows the bound device under its device id.
                var bound = Info(listed.DeviceConnectionId.Value);
                Assert.Equal((profile.Id, BindingState.BoundToDevice), (bound.Id, bound.BindingState));

                // Disconnect.
                bound.UserProfile = profile;
                sync(s => fault = s.ReleaseClientFromDevice(anna, bound), throwException: true);
                Assert.True(fault == null, fault?.Message);
                var released = Info(mobile);
                Assert.Equal((Guid.Empty, BindingState.Registered), (released.Id, released.BindingState));
                Assert.Empty(Listed());
            }
        }
    }
}
