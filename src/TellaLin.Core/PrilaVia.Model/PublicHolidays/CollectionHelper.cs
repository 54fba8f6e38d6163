/*
 * Gives typed read and write access to one shared list, sorting each item into the kind that its
 * class adds over its base class. Reads filter the list through Is. Writes first remove every item
 * of the kind and then append the new ones, turning other implementations into TClass by copying
 * their interface properties. The list is held by reference, so every change shows in the list the
 * caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Typed views on one list. An entry belongs to interface I when I is the most specific
	/// interface its own class adds (so an Ascension is no EasterDay here).
	/// </summary>
	public class CollectionHelper<T> where T : class
	{
		public CollectionHelper(List<T> innerList)
		{
			InnerList = innerList;
		}

		public List<T> InnerList { get; set; }

		public TI FindByInterface<TI>() where TI : class
		{
			// Null when no item of that kind is in the list.
			return FindAllByInterface<TI>().FirstOrDefault();
		}

		public TI[] FindAllByInterface<TI>() where TI : class
		{
			return InnerList.Where(Is<TI>).Cast<TI>().ToArray();
		}

		public void SetByInterface<TClass, TI>(TI value) where TClass : T, TI, new() where TI : class
		{
			// A null value clears the kind: every item of TI is removed and nothing is added.
			SetAllByInterface<TClass, TI>(value == null ? new TI[0] : new[] { value });
		}

		public void SetAllByInterface<TClass, TI>(TI[] values) where TClass : T, TI, new() where TI : class
		{
			// Removal runs before adding, so the items of this kind end up at the end of the list
			// in the order of values; a null array only clears the kind.
			InnerList.RemoveAll(Is<TI>);
			foreach (var value in values ?? new TI[0])
			{
				// An item that already is a TClass goes in as the same reference; any other
				// implementation is copied into a new TClass.
				InnerList.Add(value is TClass same ? same : Convert<TClass, TI>(value));
			}
		}

		static bool Is<TI>(T item)
		{
			if (!(item is TI))
			{
				return false;
			}
			var type = item.GetType();
			// own holds the interfaces this class adds over its base: a class whose base
			// implements IOfficialHoliday and IEasterDay, and which adds IAscension, gets own =
			// {IAscension}, plus any interface IAscension extends that the base lacks.
			var own = type.GetInterfaces().Except(type.BaseType?.GetInterfaces() ?? new Type[0]).ToList();
			// TI must be among the added interfaces, and no other added interface may derive from
			// TI: with IX and IY : IX both added, only Is<IY> is true.
			return own.Contains(typeof(TI)) && !own.Any(j => j != typeof(TI) && typeof(TI).IsAssignableFrom(j));
		}

		static TClass Convert<TClass, TI>(TI value) where TClass : TI, new()
		{
			var result = new TClass();
			// GetProperties on an interface leaves out the properties of the interfaces it
			// extends, so TI and all of its base interfaces are walked.
			foreach (var property in new[] { typeof(TI) }.Concat(typeof(TI).GetInterfaces()).SelectMany(i => i.GetProperties()))
			{
				// Only plain properties that can be both read and written are copied; all others
				// keep the values the TClass constructor gives them.
				if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					property.SetValue(result, property.GetValue(value));
				}
			}
			return result;
		}
	}
}
