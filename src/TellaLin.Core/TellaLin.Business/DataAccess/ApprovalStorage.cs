/*
 * Reads, saves and deletes approver records, each linking a user id to an approval origin.
 * GetApprovers filters by a list of user ids in one of two ways. It either uses an in-list query
 * or, when UseJoinTable returns true, joins against a temporary join group that is deleted in a
 * finally block. Material-order lookups and deletes match on user id alone, while every other
 * origin must also match the approver's origin. SaveApprover and DeleteApprovers make their
 * changes inside a Transaction that is committed at the end. InitBinding binds the class as the
 * singleton IApprovalStorage when Mapper.TryRegister returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;

using Ninject;
using Ninject.Activation;

using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Approval;
using TellaLin.Module.Infrastructure.DatabaseProvider;
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable PossibleMultipleEnumeration

namespace TellaLin.Business.DataAccess
{
	public class ApprovalStorage : TellaLinDataAccessBase, IApprovalStorage
	{
		public static void InitBinding()
		{
			if(Mapper.TryRegister(typeof(ApprovalStorage).FullName) == false)
				return;

			IoC.Kernel.Bind<IApprovalStorage>().To<ApprovalStorage>().InSingletonScope();
		}

		#region public members

		public List<IApprover> GetApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
		{
			List<Approver> result;

			// A null or empty list skips the database and returns null, not an empty list, so
			// callers must test for null.
			if (userIds != null && userIds.Count > 0)
			{
				using (var linq = new LinqProvider(connection))
				{
					// Guid.Empty means no join group was created, which selects the in-list query
					// below.
					var joinGroup = Guid.Empty;

					if (UseJoinTable(connection, userIds)) joinGroup = CreateJoinGroup(connection, userIds);

					try
					{
						// Material orders match approvers of any origin: the join and the query
						// match on user id, while other origins also require a matching origin.
						if (origin == ApprovalOrigin.MaterialOrder)
						{
							if (joinGroup != Guid.Empty)
							{
								result = (from a in linq.Approvers
										  join ji in linq.JoinIds.Where(j => j.GroupId == joinGroup)
											on a.UserId equals ji.Id
										  select a).ToList();
							}
							else
							{
								result = (from a in linq.Approvers
										  where userIds.Contains(a.UserId)
										  select a).ToList();
							}
						}
						else
						{
							if (joinGroup != Guid.Empty)
							{
								// This anonymous-type join matches both user id and origin, just
								// like the where clause in the in-list branch.
								result = (from a in linq.Approvers
										  join ji in linq.JoinIds.Where(j => j.GroupId == joinGroup)
											on new { a.UserId, a.Origin } equals new { UserId = ji.Id, Origin = origin }
										  select a).ToList();
							}
							else
							{
								result = (from a in linq.Approvers
										  where a.Origin == origin && userIds.Contains(a.UserId)
										  select a).ToList();
							}
						}
					}
					finally
					{
						// The join group is deleted even when the query throws.
						if (joinGroup != Guid.Empty) DeleteJoinGroup(connection, joinGroup);
					}
				}
				// The query already ran inside the using block, so converting to IApprover here
				// does not touch the closed provider.
				return result.Cast<IApprover>().ToList();
			}
			return null;
		}

		public IApprover SaveApprover(ITellaLinConnection connection, IApprover approver)
		{
			// Only the approver is checked; the connection goes straight to the Transaction.
			if (approver.IsNull()) throw new ArgumentNullException("approver");

			using (var trans = new Transaction(this, connection))
			{
				// The clone, not the caller's object, is saved and returned, so the caller gets
				// the saved copy.
				var tmp = ObjectHelper.Clone<Approver, IApprover>(approver);
				trans.Mapper.FlatSave(tmp);
				trans.Commit();
				return tmp;
			}
		}

		public void DeleteApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin)
		{
			// An empty list returns before any connection or transaction is opened.
			if (userIds.Any() == false) return;

			using (var linq = new LinqProvider(connection))
			using (var trans = new Transaction(linq.Mapper))
			{
				if (origin == ApprovalOrigin.MaterialOrder)//material order has userId for UserId 
				{
					// This removes every approver of the listed users, whatever their origin. The
					// commit runs even when nothing matched.
					var apps = (from a in linq.Approvers
								where userIds.Contains(a.UserId)
								select a).ToList();
					foreach (var app in apps)
					{
						trans.Mapper.Delete(app);
					}
					trans.Commit();
				}
				else
				{
					var apps = from a in linq.Approvers
							   where userIds.Contains(a.UserId) && a.Origin == origin
							   select a;
					// For other origins, the commit runs only when at least one approver with the
					// given origin matched.
					if (apps.Any())
					{
						foreach (var app in apps)
						{
							trans.Mapper.Delete(app);
						}
						trans.Commit();
					}
				}
			}
		}
		#endregion
	}
}
