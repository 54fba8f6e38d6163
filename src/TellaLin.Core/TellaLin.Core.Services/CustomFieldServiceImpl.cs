/*
 * Serves custom fields and their definitions as a service endpoint. Each public method first
 * checks the caller with Authentication.Evaluate against a permission string and returns at once
 * if that yields a fault. The work then runs inside ServiceHelper.ExecuteSafeCall, which logs any
 * exception through TechLogService and returns the resulting fault. Results are gathered in locals
 * captured by the lambda and copied to the out parameters afterwards. Loads keep only fields whose
 * AccessPermission role the current principal holds, and content for any other field is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.CustomFieldService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.CustomFields;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
	/// <summary>
	/// One instance serves all calls concurrently, so the class keeps no per-call state in fields;
	/// each call's results live in its own locals.
	/// </summary>
	[ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any, InstanceContextMode = InstanceContextMode.Single)]
	public class CustomFieldServiceImpl : BaseServiceImpl, ICustomFieldService
	{
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public CustomFieldServiceImpl()
			: this(null, null, null)
		{
		}

		/// <summary>
		/// Only the authentication, custom-field and tech-log dependencies are given to the base;
		/// every other base dependency is passed as null.
		/// </summary>
		public CustomFieldServiceImpl(IInternalAuthentication internalAuthentication, TellaLin.Interfaces.CustomFieldService.ICustomFieldService customFieldService, ITechLogService techLogService)
			: base(internalAuthentication, null, null, null, null, null, customFieldService, null, null, null, null, null, null, null, null, null, null, null, null, techLogService, null, null)
		{
		}

		#region ICustomField Implementation

		public void LoadCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, Guid sourceDataId,
			out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields)
		{
			// Out parameters must be set before the early returns below; null means no data was
			// loaded.
			customFieldContent = null;
			customFields = null;

			// An empty id returns null lists and no fault before authentication is even checked.
			if (sourceDataId == Guid.Empty)
			{
				fault = null;
				return;
			}

			var connection = Authentication.Evaluate(authentication, out fault, "customFields@access");

			if (fault != null)
				return;

			List<CustomFieldDto> resultFields = null;
			List<CustomFieldContentDto> resultContent = null;

			// If the call throws partway, the result locals may stay null, and that null is what
			// reaches the out parameters.
			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CustomFieldServiceImpl), exc), () =>
			{
				using (new ProfileRegion("LoadCustomFields"))
				{
					List<ICustomFieldContent> contentList;
					List<TellaLin.Dao.CustomFields.ICustomField> fieldList;
					CustomFieldServiceBl.LoadCustomFields(connection, sourceData, sourceDataId, out contentList, out fieldList);

					resultFields = fieldList.Select(f => f.ToCustomFieldDto()).Where(f => Thread.CurrentPrincipal.IsInRole(f.AccessPermission)).ToList();
					// The join keeps only content whose CustomFieldId matches a visible field. For
					// example, with field A allowed and B not, content a1 and b1 yields only a1.
					// Each content item appears once per matching field.
					resultContent = contentList
						.Select(f => f.ToCustomFieldContentDto())
						.Join(resultFields, c => c.CustomFieldId, f => f.Id, (c, f) => c).ToList();
				}
			});

			customFields = resultFields;
			customFieldContent = resultContent;
		}

		public void ReportCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds,
			out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields)
		{
			customFieldContent = null;
			customFields = null;

			// Unlike LoadCustomFields there is no empty-id shortcut; the list of ids goes to the
			// business layer as given.
			var connection = Authentication.Evaluate(authentication, out fault, "customFields@access");

			if (fault != null)
				return;

			List<CustomFieldDto> resultFields = null;
			List<CustomFieldContentDto> resultContent = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CustomFieldServiceImpl), exc), () =>
			{
				using (new ProfileRegion("ReportCustomFields"))
				{
					List<ICustomFieldContent> contentList;
					List<TellaLin.Dao.CustomFields.ICustomField> fieldList;
					CustomFieldServiceBl.ReportCustomFields(connection, sourceData, sourceDataIds, out contentList, out fieldList);

					resultFields = fieldList.Select(f => f.ToCustomFieldDto()).Where(f => Thread.CurrentPrincipal.IsInRole(f.AccessPermission)).ToList();
					resultContent = contentList
						.Select(f => f.ToCustomFieldContentDto())
						.Join(resultFields, c => c.CustomFieldId, f => f.Id, (c, f) => c).ToList();
				}
			});

			customFields = resultFields;
			customFieldContent = resultContent;
		}

		public void SaveCustomFields(out TpFault fault, TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent)
		{
			var connection = Authentication.Evaluate(authentication, out fault, "customFields@access");

			if (fault != null)
				return;

			// The audit region records this update, and the fault from the call is stored on it so
			// the outcome is audited.
			using (var auditing = new AuditRegion(connection, authentication.Origin, AuditType.Update, () => AuditResource.CF_SaveCustomFieldsTitle,
				() => AuditResource.CF_SaveCustomFieldsHint, Authentication.PrincipalId))
			{
				auditing.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CustomFieldServiceImpl), exc), () =>
				{
					using (new ProfileRegion("SaveCustomFields"))
					{
						// Writing needs ManagePermission, not AccessPermission, so content for
						// fields the caller may see but not manage is silently left out of the
						// save.
						var customFields = CustomFieldServiceBl.LoadCustomFieldDefinitions(connection, sourceData).Where(f => Thread.CurrentPrincipal.IsInRole(f.ManagePermission)).ToList();
						var contentList = customFieldContent.Join(customFields, c => c.CustomFieldId, f => f.Id, (c, f) => c).Select(c => c.ToCustomFieldContent()).ToList();
						CustomFieldServiceBl.SaveCustomFields(connection, sourceData, sourceDataId, contentList);
					}
				});
			}
		}

		#endregion ICustomField Implementation

		#region ICustomFieldDefinitions Implementation

		public List<CustomFieldDto> LoadCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData)
		{
			// Definitions need the "customFields@manage" permission, and the list is returned with
			// no per-field role filter.
			var connection = Authentication.Evaluate(authentication, out fault, "customFields@manage");

			if (fault != null)
				return null;

			List<CustomFieldDto> result = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CustomFieldServiceImpl), exc), () =>
			{
				using (new ProfileRegion("LoadCustomFieldDefinitions"))
				{
					var fieldList = CustomFieldServiceBl.LoadCustomFieldDefinitions(connection, sourceData);
					result = fieldList.Select(f => f.ToCustomFieldDto()).ToList();
				}
			});

			return result;
		}

		public void SaveCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields)
		{
			var connection = Authentication.Evaluate(authentication, out fault, "customFields@manage");

			if (fault != null)
				return;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(CustomFieldServiceImpl), exc), () =>
			{
				using (new ProfileRegion("SaveCustomFieldDefinitions"))
				{
					// Definitions are grouped by RelatedTo and each group is saved separately
					// under its key.
					foreach(var data in customFields.GroupBy(f => f.RelatedTo))
					{
						// Sorting is rebuilt from position after ordering by Group then Name, so
						// incoming sort values are ignored; names "b" and "a" in one group get 1
						// and 0.
						var items = data.OrderBy(f => f.Group).ThenBy(f => f.Name).Select(f => f.ToCustomField()).ToList();
						for (var i = 0; i < items.Count; i++)
						{
							items[i].Sorting = i;
						}
						CustomFieldServiceBl.SaveCustomFieldDefinitions(connection, data.Key, items);
					}
				}
			});
		}

		#endregion ICustomFieldDefinitions Implementation

		#region Utility Methods Implementation

		public virtual DateTime Sanity(out TpFault fault)
		{
			// Needs no authentication; the fault is always null and the current time is returned
			// in UTC.
			fault = null;
			return TimeHelper.Now().ToUniversalTime();
		}

		#endregion Utility Methods Implementation
	}
}
