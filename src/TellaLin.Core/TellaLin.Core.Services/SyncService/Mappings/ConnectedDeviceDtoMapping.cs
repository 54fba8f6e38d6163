/*
 * Registers two-way mappings between connected-device records and their DTOs, and offers extension
 * methods that use them. Init must run before either conversion method, because both call
 * Mapper.Map on these registrations. Going to the DTO, the user profile is attached afterwards and
 * checked against the record's user id. Going back, the user id is taken from that profile.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.MobileSync;

namespace TellaLin.Core.Services.SyncService.Mappings {
    public static class ConnectedDeviceDtoMapping {
        public static void Init() {
            // TryRegister is keyed on this class's full name; when it returns false, Init returns
            // without creating the maps again.
            if (!Mapper.TryRegister(typeof(ConnectedDeviceDtoMapping).FullName)) return;

            // Copies the six shared fields. UserProfile and BindingState are ignored here, and
            // ToConnectedDeviceDto sets UserProfile afterwards.
            Mapper.CreateMap<IConnectedDevice, ConnectedDeviceDto>()
                  .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                  .ForMember(dto => dto.SyncState, opt => opt.MapFrom(src => src.SyncState))
                  .ForMember(dto => dto.DeviceConnectionId, opt => opt.MapFrom(src => src.DeviceConnectionId))
                  .ForMember(dto => dto.DeviceName, opt => opt.MapFrom(src => src.DeviceName))
                  .ForMember(dto => dto.DeviceUser, opt => opt.MapFrom(src => src.DeviceUser))
                  .ForMember(dto => dto.SyncMail, opt => opt.MapFrom(src => src.SyncMail))
                  .ForMember(dto => dto.UserProfile, opt => opt.Ignore())
                  .ForMember(dto => dto.BindingState, opt => opt.Ignore())
                  // Not carried by IConnectedDevice (or computed by the query): left at the default.
                  .ForMember(d => d.SyncedUserProfileName, opt => opt.Ignore())
                  .AssertConfigurationIsValid();

            // UserId comes from the attached profile, so a DTO with no profile maps to Guid.Empty.
            // Validation takes a stub instance because the destination is an interface.
            Mapper.CreateMap<ConnectedDeviceDto, IConnectedDevice>()
                  .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                  .ForMember(dto => dto.SyncState, opt => opt.MapFrom(src => src.SyncState))
                  .ForMember(dto => dto.DeviceConnectionId, opt => opt.MapFrom(src => src.DeviceConnectionId))
                  .ForMember(dto => dto.DeviceName, opt => opt.MapFrom(src => src.DeviceName))
                  .ForMember(dto => dto.DeviceUser, opt => opt.MapFrom(src => src.DeviceUser))
                  .ForMember(dto => dto.SyncMail, opt => opt.MapFrom(src => src.SyncMail))
                  .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserProfile?.Id ?? Guid.Empty))
                  .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                  .AssertConfigurationIsValid(new ConnectedDeviceStub());
        }

        public static ConnectedDeviceDto ToConnectedDeviceDto(this IConnectedDevice connectedDevice, SyncUserProfileDto syncUserProfileDto) {
            var dto = Mapper.Map<IConnectedDevice, ConnectedDeviceDto>(connectedDevice);
            // Throws when the profile's Id differs from the record's UserId, so the returned DTO's
            // profile always matches the record's user.
            if (connectedDevice.UserId != syncUserProfileDto.Id) throw new ArgumentException("User Id does not match", nameof(syncUserProfileDto));
            dto.UserProfile = syncUserProfileDto;
            return dto;
        }

        public static IConnectedDevice ToConnectedDevice(this ConnectedDeviceDto connectedDeviceDto) {
            // A new ConnectedDeviceStub is the destination because an interface cannot be created
            // directly. IsNew is ignored by the map, so it keeps the stub's own value.
            return Mapper.Map<ConnectedDeviceDto, IConnectedDevice>(connectedDeviceDto, new ConnectedDeviceStub());
        }
    }
}
