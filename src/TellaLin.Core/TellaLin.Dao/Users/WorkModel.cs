/*
 * Holds one user's weekly working schedule as seven Workday objects plus a validity start date and
 * a short-time flag, mapped to TP_WORKMODEL. It is built either empty, with the weekend days set
 * to not require work, or from a FlatWeekWorkModel row whose per-day columns are unpacked into
 * Workday objects marked as not new. UpdateWorkDates anchors each day's begin and core times onto
 * concrete dates taken from ValidSince. The computed properties total day fractions and hours
 * across the week. Core-time changes and display names are handed to WorkModelStub, and the nested
 * comparer orders models by ValidSince.
 */
using PrilaVia.Data;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users {
    [Serializable, Table( "TP_WORKMODEL" )]
	public class WorkModel : Entity, IWorkModel {
		/// <summary>
		/// Builds a fresh, unsaved model. ValidSince stays at DateTime.MinValue, which
		/// UpdateWorkDates treats as today. Only Saturday and Sunday get HasToWork explicitly set
		/// to false; the other five days keep whatever a new Workday starts with.
		/// </summary>
		public WorkModel() {
			ValidSince = DateTime.MinValue;
			Monday = new Workday();
			Tuesday = new Workday();
			Wednesday = new Workday();
			Thursday = new Workday();
			Friday = new Workday();
			Saturday = new Workday();
			Sunday = new Workday();
			Saturday.HasToWork = false;
			Sunday.HasToWork = false;
		}

		/// <summary>
		/// Rebuilds a stored model from a flat row that carries every weekday's columns side by
		/// side. The model and each Workday take the row's ids and IsNew = false, so they count as
		/// existing records rather than new ones.
		/// </summary>
		public WorkModel( FlatWeekWorkModel wm ) {
			Id = wm.WorkModelId;
			IsNew = false;
			this.UserId = wm.UserId;
			// A missing ValidSince becomes DateTime.MinValue, the same value the default
			// constructor uses, so ValidSinceComparer sorts such models before any dated one.
			ValidSince = ( wm.ValidSince ?? DateTime.MinValue );
			IsShortTimeWork = wm.IsShortTimeWork;
			Sunday = new Workday() {
				IsNew = false,
				Id = wm.SundayId,
				HasToWork = wm.SundayHasToWork,
				WorkTime = wm.SundayWorkTime,
				BeginOfWork = wm.SundayBeginOfWork,
				FractionOfDay = wm.SundayFractionOfDay,
				WorktimeOffset = wm.SundayWorkTimeOffset,
				DynamicWorktime = wm.SundayDynamicWorkTime,
				BeginOfCoreTime = wm.SundayBeginOfCoreTime,
				EndOfCoreTime = wm.SundayEndOfCoreTime,
			};
			Monday = new Workday() {
				IsNew = false,
				Id = wm.MondayId,
				HasToWork = wm.MondayHasToWork,
				WorkTime = wm.MondayWorkTime,
				BeginOfWork = wm.MondayBeginOfWork,
				FractionOfDay = wm.MondayFractionOfDay,
				WorktimeOffset = wm.MondayWorkTimeOffset,
				DynamicWorktime = wm.MondayDynamicWorkTime,
				BeginOfCoreTime = wm.MondayBeginOfCoreTime,
				EndOfCoreTime = wm.MondayEndOfCoreTime,
			};
			Tuesday = new Workday() {
				IsNew = false,
				Id = wm.TuesdayId,
				HasToWork = wm.TuesdayHasToWork,
				WorkTime = wm.TuesdayWorkTime,
				BeginOfWork = wm.TuesdayBeginOfWork,
				FractionOfDay = wm.TuesdayFractionOfDay,
				WorktimeOffset = wm.TuesdayWorkTimeOffset,
				DynamicWorktime = wm.TuesdayDynamicWorkTime,
				BeginOfCoreTime = wm.TuesdayBeginOfCoreTime,
				EndOfCoreTime = wm.TuesdayEndOfCoreTime,
			};
			Wednesday = new Workday() {
				IsNew = false,
				Id = wm.WednesdayId,
				HasToWork = wm.WednesdayHasToWork,
				WorkTime = wm.WednesdayWorkTime,
				BeginOfWork = wm.WednesdayBeginOfWork,
				FractionOfDay = wm.WednesdayFractionOfDay,
				WorktimeOffset = wm.WednesdayWorkTimeOffset,
				DynamicWorktime = wm.WednesdayDynamicWorkTime,
				BeginOfCoreTime = wm.WednesdayBeginOfCoreTime,
				EndOfCoreTime = wm.WednesdayEndOfCoreTime,
			};
			Thursday = new Workday() {
				IsNew = false,
				Id = wm.ThursdayId,
				HasToWork = wm.ThursdayHasToWork,
				WorkTime = wm.ThursdayWorkTime,
				BeginOfWork = wm.ThursdayBeginOfWork,
				FractionOfDay = wm.ThursdayFractionOfDay,
				WorktimeOffset = wm.ThursdayWorkTimeOffset,
				DynamicWorktime = wm.ThursdayDynamicWorkTime,
				BeginOfCoreTime = wm.ThursdayBeginOfCoreTime,
				EndOfCoreTime = wm.ThursdayEndOfCoreTime,
			};
			Friday = new Workday() {
				IsNew = false,
				Id = wm.FridayId,
				HasToWork = wm.FridayHasToWork,
				WorkTime = wm.FridayWorkTime,
				BeginOfWork = wm.FridayBeginOfWork,
				FractionOfDay = wm.FridayFractionOfDay,
				WorktimeOffset = wm.FridayWorkTimeOffset,
				DynamicWorktime = wm.FridayDynamicWorkTime,
				BeginOfCoreTime = wm.FridayBeginOfCoreTime,
				EndOfCoreTime = wm.FridayEndOfCoreTime,
			};
			Saturday = new Workday() {
				IsNew = false,
				Id = wm.SaturdayId,
				HasToWork = wm.SaturdayHasToWork,
				WorkTime = wm.SaturdayWorkTime,
				BeginOfWork = wm.SaturdayBeginOfWork,
				FractionOfDay = wm.SaturdayFractionOfDay,
				WorktimeOffset = wm.SaturdayWorkTimeOffset,
				DynamicWorktime = wm.SaturdayDynamicWorkTime,
				BeginOfCoreTime = wm.SaturdayBeginOfCoreTime,
				EndOfCoreTime = wm.SaturdayEndOfCoreTime,
			};
		}

		[PropertyName("MONDAY")]
		public Workday Monday { get; set; }

		[PropertyName( "TUESDAY" )]
		public Workday Tuesday { get; set; }

		[PropertyName( "WEDNESDAY" )]
		public Workday Wednesday { get; set; }

		[PropertyName( "THURSDAY" )]
		public Workday Thursday { get; set; }

		[PropertyName( "FRIDAY" )]
		public Workday Friday { get; set; }

		[PropertyName( "SATURDAY" )]
		public Workday Saturday { get; set; }

		[PropertyName( "SUNDAY" )]
		public Workday Sunday { get; set; }

		[PropertyName( "SHORT_WORK" )]
		public bool IsShortTimeWork { get; set; }

		/// <summary>
		/// Passes this model and both bounds to WorkModelStub.InternalSetCoreTime; either bound may
		/// be null.
		/// </summary>
		public void SetCoreTime( DateTime? beginOfCoreTime, DateTime? endOfCoreTime ) {
			WorkModelStub.InternalSetCoreTime( this, beginOfCoreTime, endOfCoreTime );
		}

		[PropertyName( "VALIDSINCE" )]
		public DateTime ValidSince { get; set; }

		/// <summary>
		/// Rewrites each day's stored DateTime values so they refer to a concrete calendar day. The
		/// weekday that TimeHelper.NextWeekday finds from baseDate is merged with the day's
		/// existing BeginOfWork. The core times are then merged with that new BeginOfWork.
		/// </summary>
		public void UpdateWorkDates() {
			DateTime baseDate = this.ValidSince;
			// MinValue means no validity start is set, so today's date from TimeHelper.Today is
			// used as the anchor instead.
			if (baseDate == DateTime.MinValue) {
				baseDate = TimeHelper.Today;
            }

			// BeginOfWork must be rewritten for all seven days before the core-time blocks below,
			// because those blocks take their date from the already rewritten BeginOfWork.
			Sunday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Sunday, baseDate ), Sunday.BeginOfWork );
			Monday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Monday, baseDate ), Monday.BeginOfWork );
			Tuesday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Tuesday, baseDate ), Tuesday.BeginOfWork );
			Wednesday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Wednesday, baseDate ), Wednesday.BeginOfWork );
			Thursday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Thursday, baseDate ), Thursday.BeginOfWork );
			Friday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Friday, baseDate ), Friday.BeginOfWork );
			Saturday.BeginOfWork = TimeHelper.MergeDateTime( TimeHelper.NextWeekday( DayOfWeek.Saturday, baseDate ), Saturday.BeginOfWork );

			// A null core-time bound is left null; only bounds that are set are moved onto the
			// day's BeginOfWork.
			if (Sunday.BeginOfCoreTime != null) {
				Sunday.BeginOfCoreTime = TimeHelper.MergeDateTime( Sunday.BeginOfWork, Sunday.BeginOfCoreTime.Value );
			}
			if (Monday.BeginOfCoreTime != null) {
				Monday.BeginOfCoreTime = TimeHelper.MergeDateTime( Monday.BeginOfWork, Monday.BeginOfCoreTime.Value );
			}
			if (Tuesday.BeginOfCoreTime != null) {
				Tuesday.BeginOfCoreTime = TimeHelper.MergeDateTime( Tuesday.BeginOfWork, Tuesday.BeginOfCoreTime.Value );
			}
			if (Wednesday.BeginOfCoreTime != null) {
				Wednesday.BeginOfCoreTime = TimeHelper.MergeDateTime( Wednesday.BeginOfWork, Wednesday.BeginOfCoreTime.Value );
			}
			if (Thursday.BeginOfCoreTime != null) {
				Thursday.BeginOfCoreTime = TimeHelper.MergeDateTime( Thursday.BeginOfWork, Thursday.BeginOfCoreTime.Value );
			}
			if (Friday.BeginOfCoreTime != null) {
				Friday.BeginOfCoreTime = TimeHelper.MergeDateTime( Friday.BeginOfWork, Friday.BeginOfCoreTime.Value );
			}
			if (Saturday.BeginOfCoreTime != null) {
				Saturday.BeginOfCoreTime = TimeHelper.MergeDateTime( Saturday.BeginOfWork, Saturday.BeginOfCoreTime.Value );
			}

			// End bounds are merged with the same BeginOfWork as the begin bounds, so both ends of
			// one day's core time are placed on the same date.
			if (Sunday.EndOfCoreTime != null) {
				Sunday.EndOfCoreTime = TimeHelper.MergeDateTime( Sunday.BeginOfWork, Sunday.EndOfCoreTime.Value );
			}
			if (Monday.EndOfCoreTime != null) {
				Monday.EndOfCoreTime = TimeHelper.MergeDateTime( Monday.BeginOfWork, Monday.EndOfCoreTime.Value );
			}
			if (Tuesday.EndOfCoreTime != null) {
				Tuesday.EndOfCoreTime = TimeHelper.MergeDateTime( Tuesday.BeginOfWork, Tuesday.EndOfCoreTime.Value );
			}
			if (Wednesday.EndOfCoreTime != null) {
				Wednesday.EndOfCoreTime = TimeHelper.MergeDateTime( Wednesday.BeginOfWork, Wednesday.EndOfCoreTime.Value );
			}
			if (Thursday.EndOfCoreTime != null) {
				Thursday.EndOfCoreTime = TimeHelper.MergeDateTime( Thursday.BeginOfWork, Thursday.EndOfCoreTime.Value );
			}
			if (Friday.EndOfCoreTime != null) {
				Friday.EndOfCoreTime = TimeHelper.MergeDateTime( Friday.BeginOfWork, Friday.EndOfCoreTime.Value );
			}
			if (Saturday.EndOfCoreTime != null) {
				Saturday.EndOfCoreTime = TimeHelper.MergeDateTime( Saturday.BeginOfWork, Saturday.EndOfCoreTime.Value );
			}
		}
		
		[Ignore]
		public double WorkdaysPerWeek { 
			get { 
				return Math.Round(Sunday.EstimatedFractionOfDay + Monday.EstimatedFractionOfDay + Tuesday.EstimatedFractionOfDay + Wednesday.EstimatedFractionOfDay + Thursday.EstimatedFractionOfDay + Friday.EstimatedFractionOfDay + Saturday.EstimatedFractionOfDay, 2); 
			} 
			set {} 
		}

		[Ignore]
		public double HoursPerWeek {
			get {
				double retVal = 0;

				if (Monday.HasToWork) {
					retVal += Monday.EstimatedWorkTime;
				}
				if (Tuesday.HasToWork) {
					retVal += Tuesday.EstimatedWorkTime;
				}
				if (Wednesday.HasToWork) {
					retVal += Wednesday.EstimatedWorkTime;
				}
				if (Thursday.HasToWork) {
					retVal += Thursday.EstimatedWorkTime;
				}
				if (Friday.HasToWork) {
					retVal += Friday.EstimatedWorkTime;
				}
				if (Saturday.HasToWork) {
					retVal += Saturday.EstimatedWorkTime;
				}
				if (Sunday.HasToWork) {
					retVal += Sunday.EstimatedWorkTime;
				}
				return retVal;
			}
			set { }
		}

		/// <summary>
		/// Filled from the flat row by the second constructor. It is overwritten by WorkModels,
		/// whose constructor writes its own user id into each model it holds.
		/// </summary>
		[Ignore]
		public Guid UserId { get; set; }

		[Ignore]
		public string DisplayName {
			get {
				return WorkModelStub.GetDisplayName( ValidSince );
			}
		}

		/// <summary>
		/// The IWorkModel day getters return the stored Workday instance itself. The setters pass
		/// the incoming IWorkday through ObjectHelper.Clone&lt;Workday, IWorkday&gt; and store the
		/// Workday it returns, instead of casting the value directly.
		/// </summary>
		IWorkday IWorkModel.Monday {
			get {
				return this.Monday;
			}
			set {
				this.Monday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Tuesday {
			get {
				return this.Tuesday;
			}
			set {
				this.Tuesday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Wednesday {
			get {
				return this.Wednesday;
			}
			set {
				this.Wednesday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Thursday {
			get {
				return this.Thursday;
			}
			set {
				this.Thursday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Friday {
			get {
				return this.Friday;
			}
			set {
				this.Friday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Saturday {
			get {
				return this.Saturday;
			}
			set {
				this.Saturday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		IWorkday IWorkModel.Sunday {
			get {
				return this.Sunday;
			}
			set {
				this.Sunday = ObjectHelper.Clone<Workday, IWorkday>( value );
			}
		}

		/// <summary>
		/// Returns a model built by the default constructor, so its weekend HasToWork is false and
		/// its ValidSince is MinValue.
		/// </summary>
		public override IValueObject CreateNewObject() {
			return new WorkModel();
		}

		/// <summary>
		/// Orders models ascending by ValidSince alone. Models with equal dates compare as 0, and a
		/// null argument raises NullReferenceException.
		/// </summary>
		public class ValidSinceComparer : IComparer<IWorkModel> {

			public int Compare( IWorkModel x, IWorkModel y ) {
				return x.ValidSince.CompareTo( y.ValidSince );
			}
		}

		/// <summary>
		/// Creates a new ValidSinceComparer on every call; the comparer holds no state, so
		/// instances are interchangeable.
		/// </summary>
		public static IComparer<IWorkModel> GetComparer() {
			return new ValidSinceComparer();
		}

	}
}
