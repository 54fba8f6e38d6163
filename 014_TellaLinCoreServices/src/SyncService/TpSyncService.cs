/*
 * Accepts projects or time entries from a duplex client and writes them to the database on a
 * thread-pool thread, reporting through the caller's callback channel. Each operation fetches the
 * callback, then authenticates through the inherited Evaluate. An authentication fault is sent
 * back at once with SyncFailed. Otherwise the work is queued, so the operation returns before the
 * sync runs. On the worker, the DTOs are converted, the sync service is called with a progress
 * delegate, and SendFinalCallback reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.SyncService
{
	[ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.PerCall)]
	public class TpSyncService : TpAuthenticationService, ITpSyncService
	{
		public void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects,
		                          IEnumerable<TaskDto> commonTasks)
		{
			TpFault fault;

			// OperationContext.Current is tied to the incoming call's thread, so the callback
			// channel must be captured here, before work moves to the pool thread.
			ITpSyncCallbackService callback = OperationContext.Current.GetCallbackChannel<ITpSyncCallbackService>();

			if (callback == null)
			{
				return;
			}

			// Evaluate sets fault when authentication fails; the connection it returns is used
			// only when fault stays null.
			ITellaLinConnection connection = Evaluate(authentication, out fault, "projects@download");

			if (fault != null)
			{
				callback.SyncFailed(fault);
				return;
			}

			// The lambda captures connection, callback and the input sequences; fault is
			// reassigned on the worker thread with the result of ExecuteSafeCall.
			ThreadPool.QueueUserWorkItem(delegate
			{
				// A non-null fault from ExecuteSafeCall is reported as SyncFailed; null means
				// success.
				fault = ExecuteSafeCall(() =>
				                        	{
				                        		// The inputs are converted and materialized inside
				                        		// the call given to ExecuteSafeCall, so they are
				                        		// first enumerated on the worker thread.
				                        		List<TaskStub> tasks = commonTasks.Select(task => task.ToTaskStub()).ToList();
				                        		List<ProjectStub> projs =
				                        			projects.Select(project => project.ToProjectStub()).ToList();

				                        		decimal lastPercent = 0;
				                        		Dictionary<Guid, Guid> srcProjects;
				                        		Dictionary<Guid, Guid> srcTasks;

				                        		ProjectSyncService.ApplyProjects(connection, connection.CurrentUserId, projs, tasks,
				                        		                                 out srcProjects,
				                        		                                 out srcTasks,
				                        		                                 delegate(int step, int max)
				                        		                                 	{
				                        		                                 	// Converts step/max to a rounded-up percentage, e.g.
				                        		                                 	// max 3 gives 34, 67 and 100 for steps 1 to 3.
				                        		                                 	int percent = (int) Math.Ceiling(100.0/max*step);

				                        		                                 	// Only a rise is reported, so repeated or lower
				                        		                                 	// values do not send duplicate SyncProgress
				                        		                                 	// callbacks.
				                        		                                 	if (percent > lastPercent)
				                        		                                 	{
				                        		                                 		callback.SyncProgress(percent);
				                        		                                 		lastPercent = percent;
				                        		                                 	}
				                        		                                 });
				                        	});

				SendFinalCallback(callback, fault);
			});
		}

		/// <summary>
		/// Follows the same flow as ApplyProjects, but also converts and applies time entries.
		/// </summary>
		public void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries,
		                             IEnumerable<ProjectDto> projects,
		                             IEnumerable<TaskDto> commonTasks)
		{
			TpFault fault;

			ITpSyncCallbackService callback = OperationContext.Current.GetCallbackChannel<ITpSyncCallbackService>();

			if (callback == null)
			{
				return;
			}

			ITellaLinConnection connection = Evaluate(authentication, out fault, "timeEntries@download");

			if (fault != null)
			{
				callback.SyncFailed(fault);
				return;
			}

			ThreadPool.QueueUserWorkItem(delegate
			{
				fault = ExecuteSafeCall(() =>
				                        	{
				                        		List<TaskStub> tasks = commonTasks.Select(task => task.ToTaskStub()).ToList();
				                        		List<ProjectStub> projs = projects.Select(project => project.ToProjectStub()).ToList();
				                        		// Each time entry is converted with IdentityId from
				                        		// the base class, and the same id is passed to the
				                        		// sync call below.
				                        		List<ITimeEntry> times = timeEntries.Select(te => te.ToTimeEntry(IdentityId)).ToList();

				                        		decimal lastPercent = 0;

				                        		TimeEntrySyncService.ApplyTimeEntries(connection, IdentityId, times, projs, tasks,
				                        		                                      delegate(int step, int max)
				                        		                                      	{
				                        		                                      	// The rounding matches ApplyProjects: e.g. step 1 of
				                        		                                      	// 4 gives 25.
				                        		                                      	int percent = (int) Math.Ceiling(100.0/max*step);

				                        		                                      	if (percent > lastPercent)
				                        		                                      	{
				                        		                                      		callback.SyncProgress(percent);
				                        		                                      		lastPercent = percent;
				                        		                                      	}
				                        		                                      });
				                        	});

				SendFinalCallback(callback, fault);
			});
		}

		/// <summary>
		/// Sends the final callback, SyncFailed or SyncSucceeded. The client may have closed or
		/// dropped its channel meanwhile; an exception here would be unhandled on the pool thread
		/// and end the process.
		/// </summary>
		private static void SendFinalCallback(ITpSyncCallbackService callback, TpFault fault)
		{
			try
			{
				if (fault != null)
				{
					callback.SyncFailed(fault);
				}
				else
				{
					callback.SyncSucceeded();
				}
			}
			catch (Exception exc) when (exc is CommunicationException || exc is TimeoutException || exc is ObjectDisposedException)
			{
			}
		}
	}
}
