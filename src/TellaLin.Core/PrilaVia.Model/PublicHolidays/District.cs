/*
 * Models a region and its public holidays, which are all held in one list wrapped by a
 * CollectionHelper. The explicit IDistrict properties read and write that single list by interface
 * type: one property for each movable feast, and arrays for fixed and weekday-based holidays.
 * OfficialHolidays exposes the same list for persistence. ConvertAllToDaoObjects pushes every
 * current value back through the typed setters, and Name serves as both display text and audit
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable, Table("PH_DISTRICT")]
	public class District : ValueObject, ICreateObject, IDistrict, IAuditDisplay
	{
		/// <summary>
		/// This is the only store behind every holiday property, so a change made through one
		/// property is seen by all the others.
		/// </summary>
		private readonly CollectionHelper<IOfficialHoliday> list = new CollectionHelper<IOfficialHoliday>(new List<IOfficialHoliday>());
		private string name;
		
		[PropertyName("NAME")]
		public string Name
		{
			get => name;
			set => name = value;
		}

		/// <summary>
		/// The getter casts the inherited Id to Guid, so Id must hold a Guid when it is read.
		/// </summary>
		Guid IDistrict.Id
		{
			get => (Guid)Id;
			set => Id = value;
		}

		/// <summary>
		/// Each single-holiday setter passes the concrete class, here EasterDay, to the helper
		/// along with the interface type.
		/// </summary>
		IEasterDay IDistrict.EasterDay
		{
			get => list.FindByInterface<IEasterDay>();
			set => list.SetByInterface<EasterDay, IEasterDay>(value);
		}

		IEasterMonday IDistrict.EasterMonday
		{
			get => list.FindByInterface<IEasterMonday>();
			set => list.SetByInterface<EasterMonday, IEasterMonday>(value);
		}

		IAscension IDistrict.Ascension
		{
			get => list.FindByInterface<IAscension>();
			set => list.SetByInterface<Ascension, IAscension>(value);
		}

		IAshWednesday IDistrict.AshWednesday
		{
			get => list.FindByInterface<IAshWednesday>();
			set => list.SetByInterface<AshWednesday, IAshWednesday>(value);
		}

		ICorpusChristi IDistrict.CorpusChristi
		{
			get => list.FindByInterface<ICorpusChristi>();
			set => list.SetByInterface<CorpusChristi, ICorpusChristi>(value);
		}
		
		IGoodFriday IDistrict.GoodFriday
		{
			get => list.FindByInterface<IGoodFriday>();
			set => list.SetByInterface<GoodFriday, IGoodFriday>(value);
		}

		IPentecost IDistrict.Pentecost
		{
			get => list.FindByInterface<IPentecost>();
			set => list.SetByInterface<Pentecost, IPentecost>(value);
		}

		IShroveTuesday IDistrict.ShroveTuesday
		{
			get => list.FindByInterface<IShroveTuesday>();
			set => list.SetByInterface<ShroveTuesday, IShroveTuesday>(value);
		}

		/// <summary>
		/// The array properties handle every entry of that kind at once, rather than a single
		/// entry.
		/// </summary>
		IFixHoliday[] IDistrict.FixHolidays
		{
			get => list.FindAllByInterface<IFixHoliday>();
			set => list.SetAllByInterface<FixHoliday, IFixHoliday>(value);
		}

		INumberedWeekday[] IDistrict.NumberedWeekdays
		{
			get => list.FindAllByInterface<INumberedWeekday>();
			set => list.SetAllByInterface<NumberedWeekday, INumberedWeekday>(value);
		}

		IWeekdayAfterDate[] IDistrict.WeekdayAfterDate
		{
			get => list.FindAllByInterface<IWeekdayAfterDate>();
			set => list.SetAllByInterface<WeekdayAfterDate, IWeekdayAfterDate>(value);
		}

		IWeekdayAfterHoliday[] IDistrict.WeekdayAfterEastern
		{
			get => list.FindAllByInterface<IWeekdayAfterHoliday>();
			// After the set, every WeekdayAfterHoliday in the list, not only those just passed in,
			// has its Reference marked IsNew = false. Each such entry needs a non-null Reference,
			// or the loop throws NullReferenceException.
			set
			{
				list.SetAllByInterface<WeekdayAfterHoliday, IWeekdayAfterHoliday>(value);

				foreach (var x in list.InnerList.OfType<WeekdayAfterHoliday>())
				{
					x.Reference.IsNew = false;
				}
			}
		}

		/// <summary>
		/// This is the same list the typed properties use. Assigning here replaces the inner list,
		/// so all typed getters then read from the new list.
		/// </summary>
		[PropertyName("OFFICIALHOLIDAYS")]
		[GeneralLink(typeof(OfficialHoliday))]
		public List<IOfficialHoliday> OfficialHolidays
		{
			get => list.InnerList;
			set => list.InnerList = value;
		}

		/// <summary>
		/// Reads each typed property and assigns it back, so the current values go through the
		/// setters and their concrete class arguments; dropping a line leaves that kind of holiday
		/// unchanged. WeekdayAfterEastern comes last, so its IsNew reset runs after all other kinds
		/// are set.
		/// </summary>
		public void ConvertAllToDaoObjects()
		{
			((IDistrict)this).Ascension = ((IDistrict)this).Ascension;
			((IDistrict)this).AshWednesday = ((IDistrict)this).AshWednesday;
			((IDistrict)this).CorpusChristi = ((IDistrict)this).CorpusChristi;
			((IDistrict)this).EasterDay = ((IDistrict)this).EasterDay;
			((IDistrict)this).EasterMonday = ((IDistrict)this).EasterMonday;
			((IDistrict)this).FixHolidays = ((IDistrict)this).FixHolidays;
			((IDistrict)this).GoodFriday = ((IDistrict)this).GoodFriday;
			((IDistrict)this).NumberedWeekdays = ((IDistrict)this).NumberedWeekdays;
			((IDistrict)this).Pentecost = ((IDistrict)this).Pentecost;
			((IDistrict)this).ShroveTuesday = ((IDistrict)this).ShroveTuesday;
			((IDistrict)this).WeekdayAfterDate = ((IDistrict)this).WeekdayAfterDate;
			((IDistrict)this).WeekdayAfterEastern = ((IDistrict)this).WeekdayAfterEastern;
		}

		/// <summary>
		/// Returns the raw field, which stays null until Name is set.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		public string ToAuditString()
		{ 
			return Name;
		}

		public virtual IValueObject CreateNewObject()
		{
			return new District();
		}
	}
}
