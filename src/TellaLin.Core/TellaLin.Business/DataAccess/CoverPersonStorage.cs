/*
 * Reads, saves and deletes cover-person records keyed by approver id, with the SignOn origin
 * matching records of every origin and any other origin matching only itself. Large approver lists
 * are matched through a temporary join group that is always deleted afterwards. One lookup runs a
 * stored procedure to find leaders for a user and wraps the loaded users as unsaved
 * CoverPersonStub records. InitBinding registers the class once as the singleton for its
 * interface.
 */
#region USings

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Linq;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Enums.Approval;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Business.DataAccess
{
	public class CoverPersonStorage : TellaLinDataAccessBase, ICoverPersonStorage
	{
		public static void InitBinding()
		{
			if (!Mapper.TryRegister(typeof(CoverPersonStorage).FullName))
				return;
			IoC.Kernel.Bind<ICoverPersonStorage>().To<CoverPersonStorage>().InSingletonScope();
		}

		/// <summary>
		/// Returns null, not an empty list, when userIds is null or empty.
		/// </summary>
		public List<ICoverPerson> GetCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
		{
			if (userIds != null && userIds.Count > 0)
			{
				using (var provider = new LinqProvider(connection))
				{
					var joinGroup = Guid.Empty;
					if (UseJoinTable(connection, userIds))
						joinGroup = CreateJoinGroup(connection, userIds);

					try
					{
						// SignOn applies no origin filter, so records of all origins for the
						// approvers are returned.
						if (origin == ApprovalOrigin.SignOn)
						{
							if (joinGroup != Guid.Empty)
							{
								return
									provider.CoverPersons.Join(provider.JoinIds.Where(j => j.GroupId == joinGroup), a => a.ApproverId, ji => ji.Id, (a, ji) => a)
										.Level<CoverPerson>(2)
										.ToList<ICoverPerson>();
							}

							return
								provider.CoverPersons.Where(a => userIds.Contains(a.ApproverId))
									.Level<CoverPerson>(2)
									.ToList<ICoverPerson>();
						}

						if (joinGroup != Guid.Empty)
						{
							// The anonymous-type keys join on ApproverId and Origin together, so
							// only rows whose Origin equals the requested origin survive the join.
							return
								provider.CoverPersons.Join(provider.JoinIds.Where(j => j.GroupId == joinGroup), a => new { a.ApproverId, a.Origin }, ji => new { ApproverId = ji.Id, Origin = origin }, (a, ji) => a)
									.Level<CoverPerson>(2)
									.ToList<ICoverPerson>();
						}

						return
							provider.CoverPersons.Where(a => userIds.Contains(a.ApproverId) && a.Origin == origin)
								.Level<CoverPerson>(2)
								.ToList<ICoverPerson>();
					}
					finally
					{
						if (joinGroup != Guid.Empty)
							DeleteJoinGroup(connection, joinGroup);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// the name of the tenant-specific stored procedure
		/// </summary>
		private const string UPDATE_GET_LEADERS_WITH_SAME_USERS_SQL = "EXEC GET_LEADERS_WITH_SAME_USERS @LeaderA = @p01";

		/// <summary>
		/// Returns null for an empty id and also for any failure, which is logged in the catch
		/// block; callers cannot tell these cases apart.
		/// </summary>
		public List<ICoverPerson> GetAvailableCoverPersonForIdentity(ITellaLinConnection connection, Guid currentUserId)
		{
			if (currentUserId == Guid.Empty)
				return null;
			try
			{
				using (var mapper = CreateMapper(connection))
				{
					var persister = (ITpDatabase)mapper.Persister;

					var listOfLeaderId = new List<Guid>();

					// create command for tenant-specific stored procedure GET_LEADERS_WITH_SAME_USERS
					IDbCommand sqlTenantSpecificCommand = persister.CreateCommand();

					sqlTenantSpecificCommand.CommandText = UPDATE_GET_LEADERS_WITH_SAME_USERS_SQL;

					// The parameter name must match @p01 in the command text, where it is passed
					// as @LeaderA.
					sqlTenantSpecificCommand.Parameters.Add(persister.CreateParameter("@p01", typeof(Guid), currentUserId, new PropertyMetaInfo("LeaderA", typeof(Guid))));

					var resultsTenantSpecific = persister.FillTable(sqlTenantSpecificCommand);

					if (resultsTenantSpecific != null)
					{
						var r = resultsTenantSpecific.Rows;
						if (r != null && r.Count > 0)
						{
							foreach (DataRow value in resultsTenantSpecific.Rows)
							{
								// Each row must carry a Guid in LEADER_ID; a DBNull value makes
								// the cast throw and the whole method returns null.
								var leaderId = (Guid)value["LEADER_ID"];
								listOfLeaderId.Add(leaderId);
							}
						}
					}

					var coverPersons = mapper.Select(typeof(User), new InCondition(typeof(User), nameof(User.Id), listOfLeaderId), null, 2).OfType<User>().ToList();

					// Every stub has the current user as approver and one leader as default cover
					// person, with origin SignOn.
					return coverPersons.Select(u => new CoverPersonStub { Origin = ApprovalOrigin.SignOn, ApproverId = currentUserId, DefaultCoverPersonId = u.Id, DefaultCoverPerson = u }).ToList<ICoverPerson>();
				}
			}
			catch (Exception ex)
			{
				IoC.TechLogService.LogException(typeof(CoverPersonStorage), ex);
				return null;
			}
		}

		public List<ICoverPerson> SaveCoverPersons(ITellaLinConnection connection, List<ICoverPerson> coverPersons)
		{
			// An empty list is rejected like a null one.
			if (coverPersons.IsNullOrEmpty())
				throw new ArgumentNullException(nameof(coverPersons));

			var result = new List<ICoverPerson>();
			using (var tx = new Transaction(this, connection))
			{
				foreach (var coverPerson in coverPersons)
				{
					var clone = coverPerson.Clone<CoverPerson, ICoverPerson>();
					// Set explicitly from the source so the saved clone carries the id whatever
					// Clone copies.
					clone.DefaultCoverPersonId = coverPerson.DefaultCoverPersonId;
					tx.Mapper.FlatSave(clone);
					result.Add(clone);
				}
				// Clones are returned only after the single commit covering all of them.
				tx.Commit();
			}

			return result;
		}

		public void DeleteCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
		{
			// Any on a null list throws ArgumentNullException, so null is not treated like an
			// empty list.
			if (!userIds.Any())
				return;

			using (var provider = new LinqProvider(connection))
			{
				// The transaction wraps the provider's mapper, so the query and the deletes go
				// through the same mapper.
				using (var tx = new Transaction(provider.Mapper))
				{
					// As in GetCoverPersons, SignOn deletes the approvers' records of every
					// origin; other origins delete only matching records.
					if (origin == ApprovalOrigin.SignOn)
					{
						var coverPersons = provider.CoverPersons.Where(e => userIds.Contains(e.ApproverId));

						if (coverPersons.IsNotNull())
						{
							foreach (var coverPerson in coverPersons)
							{
								tx.Mapper.Delete(coverPerson);
							}
							tx.Commit();
						}
					}
					else
					{
						var coverPersons = provider.CoverPersons.Where(e => userIds.Contains(e.ApproverId) && e.Origin == origin);

						if (coverPersons.IsNotNull())
						{
							foreach (var coverPerson in coverPersons)
							{
								tx.Mapper.Delete(coverPerson);
							}
							tx.Commit();
						}
					}
				}
			}
		}
	}
}
