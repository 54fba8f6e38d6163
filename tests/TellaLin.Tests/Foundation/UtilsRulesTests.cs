/*
 * Checks three helpers: the overlap of two time periods, picking the culture's text out of inline
 * translations, and copying or comparing only the members an interface declares itself.
 */
using System;
using System.Globalization;
using PrilaVia.Utils;
using Xunit;

namespace TellaLin.Tests.Foundation
{
	public class UtilsRulesTests
	{
		public interface IEntityPart { Guid Id { get; set; } }

		public interface ICustomerPart : IEntityPart { string Name { get; set; } }

		public class CustomerPart : ICustomerPart
		{
			public Guid Id { get; set; }
			public string Name { get; set; }
		}

		[Fact]
		public void UnionOfPeriodsIsTheirOverlapAndEmptyWithoutOne()
		{
			var day = new DateTime(2024, 3, 1);
			var night = Tuple.Create(day.AddHours(20), day.AddDays(1));
			var entry = Tuple.Create(day.AddHours(18), day.AddHours(22.5));

			// Night runs from 20:00 to midnight and the entry from 18:00 to 22:30; they share
			// 20:00 to 22:30, which is 2.5 hours.
			Assert.Equal(2.5, TimeHelper.TotalHours(TimeHelper.Union(night, entry)));
			// Moved a day back, the night ends at this day's midnight start, so nothing overlaps.
			Assert.Equal(0, TimeHelper.TotalHours(TimeHelper.Union(TimeHelper.Add(night, TimeSpan.FromDays(-1)), entry)));
		}

		[Fact]
		public void TranslatePicksTheCultureElseEnglish()
		{
			const string text = "Mit {{de:Pause}{en:Break}} und {{fr:Pause}{en:break}}";

			Assert.Equal("Mit Pause und break", text.Translate(new CultureInfo("de-DE")));
			// Italian has no block of its own, so both blocks fall back to their en text: Break
			// and break.
			Assert.Equal("Mit Break und break", text.Translate(new CultureInfo("it-IT")));
		}

		[Fact]
		public void MemberCopyWithoutInheritedMembersKeepsTheTargetsIdentity()
		{
			var existing = new CustomerPart { Id = Guid.NewGuid(), Name = "Old" };
			var update = new CustomerPart { Id = Guid.NewGuid(), Name = "New" };

			Assert.False(ObjectHelper.MemberCompare<ICustomerPart>(existing, update, false));
			// Without inherited members only Name is copied, and Id from IEntityPart keeps its old
			// value. Comparing with inherited members therefore finds a difference.
			ObjectHelper.CopyMembers<ICustomerPart>(update, existing, false, false);

			Assert.Equal("New", existing.Name);
			Assert.NotEqual(update.Id, existing.Id);
			Assert.True(ObjectHelper.MemberCompare<ICustomerPart>(existing, update, false));
			Assert.False(ObjectHelper.MemberCompare<ICustomerPart>(existing, update, true));
			Assert.Equal(update.Id, ObjectHelper.Clone<CustomerPart, ICustomerPart>(update).Id);
		}
	}
}
