using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Wcf.Client.UserGroupService
{
	/// <summary>
	/// Search for groups of one type; passed where a UserGroupSearchDto is expected.
	/// </summary>
	public class SearchGroupSettings
	{
		public GroupType GroupType { get; set; }

		public static implicit operator UserGroupSearchDto(SearchGroupSettings settings) => new UserGroupSearchDto { GroupType = settings.GroupType };
	}
}
