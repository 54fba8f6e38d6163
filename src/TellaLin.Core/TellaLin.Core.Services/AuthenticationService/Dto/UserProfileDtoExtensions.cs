using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    public static class UserProfileDtoExtensions
    {
        /// <summary>The core user a profile stands for, known by its values only.</summary>
        public static ICoreUser ToCoreUser(this UserProfileDto dto) =>
            new CoreUserStub { UserId = dto.Id, LogonName = dto.LogonName, UserName = dto.UserName, Email = dto.Email };
    }
}
