using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Users {
	/// <summary>
	/// Unpersisted weekly schedule; also holds the lookups shared with <see cref="WorkModel"/>.
	/// </summary>
	[Serializable]
	public class WorkModelStub : EntityStub, IWorkModel {
		public WorkModelStub() {
			Monday = new WorkdayStub( true );
			Tuesday = new WorkdayStub( true );
			Wednesday = new WorkdayStub( true );
			Thursday = new WorkdayStub( true );
			Friday = new WorkdayStub( true );
			Saturday = new WorkdayStub( false );
			Sunday = new WorkdayStub( false );
		}

		object PrilaVia.Data.IValueObject.Id { get { return Id; } set { Id = (Guid)value; } }
		public DateTime ValidSince { get; set; }
		public IWorkday Monday { get; set; }
		public IWorkday Tuesday { get; set; }
		public IWorkday Wednesday { get; set; }
		public IWorkday Thursday { get; set; }
		public IWorkday Friday { get; set; }
		public IWorkday Saturday { get; set; }
		public IWorkday Sunday { get; set; }
		public bool IsShortTimeWork { get; set; }
		public Guid UserId { get; set; }
		public double WorkdaysPerWeek { get; set; }
		public double HoursPerWeek { get; set; }
		public string DisplayName => GetDisplayName( ValidSince );

		public void SetCoreTime( DateTime? beginOfCoreTime, DateTime? endOfCoreTime ) {
			InternalSetCoreTime( this, beginOfCoreTime, endOfCoreTime );
		}

		/// <summary>The model's day for the weekday of the given date.</summary>
		public static IWorkday GetWorkday( IWorkModel model, DayOfWeek day ) {
			switch (day) {
				case DayOfWeek.Monday: return model.Monday;
				case DayOfWeek.Tuesday: return model.Tuesday;
				case DayOfWeek.Wednesday: return model.Wednesday;
				case DayOfWeek.Thursday: return model.Thursday;
				case DayOfWeek.Friday: return model.Friday;
				case DayOfWeek.Saturday: return model.Saturday;
				default: return model.Sunday;
			}
		}

		/// <summary>A copy of the model's workday, moved onto the given date.</summary>
		public static IWorkday GetWorkDayModel( IWorkModel model, DateTime date ) {
			var workday = new WorkdayStub( GetWorkday( model, date.DayOfWeek ) );
			WorkdayStub.SetDate( workday, date );
			return workday;
		}

		/// <summary>
		/// The current model's day; under short-time work it carries the regular model's day.
		/// </summary>
		public static IWorkday GetWorkDayModel( IWorkModels models, DateTime date ) {
			var workday = GetWorkDayModel( models.CurrentWorkModel, date );
			if (models.CurrentWorkModel.IsShortTimeWork && models.RegularWorkModel != null) {
				workday.SetRegularModel( true, GetWorkDayModel( models.RegularWorkModel, date ) );
			}
			return workday;
		}

		/// <summary>Gives every working day of the model the core time; days off get none.</summary>
		public static void InternalSetCoreTime( IWorkModel model, DateTime? beginOfCoreTime, DateTime? endOfCoreTime ) {
			foreach (DayOfWeek day in Enum.GetValues( typeof( DayOfWeek ) )) {
				var workday = GetWorkday( model, day );
				workday.BeginOfCoreTime = workday.HasToWork ? beginOfCoreTime : null;
				workday.EndOfCoreTime = workday.HasToWork ? endOfCoreTime : null;
			}
		}

		/// <summary>The start date; the default model (no start date) has an empty name.</summary>
		public static string GetDisplayName( DateTime validSince ) {
			return validSince == DateTime.MinValue ? string.Empty : validSince.ToShortDateString();
		}
	}
}
