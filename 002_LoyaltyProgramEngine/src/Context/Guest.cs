/*
 * Guest profile handed to the loyalty engine: identity, referrer, name, sex, birthday, visit and
 * first-order dates, registration date and source, and categories. Categories arrive as a list and
 * are indexed by category id when the guest is built, so later lookups by id need no search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	public class Guest
	{
		public Guest(
			Guid id,
			Guid? referrerId,
			string name,
			string lastName,
			Sex sex,
			DateTime? birthday,
			DateTime? lastVisitDate,
			IList<GuestCategory> categories,
			DateTime? registeredDate,
			DateTime? firstOrderDate,
			SourceOfChange registrationSource)
		{
			Id = id;
			ReferrerId = referrerId;
			Name = name;
			LastName = lastName;
			Sex = sex;
			Birthday = birthday;
			LastVisitDate = lastVisitDate;
			// ToDictionary throws if categories is null or holds two categories with the same Id.
			Categories = categories.ToDictionary(x => x.Id);
			RegisteredDate = registeredDate;
			FirstOrderDate = firstOrderDate;
			RegistrationSource = registrationSource;
		}

		public Guid Id { get; set; }

		public Guid? ReferrerId { get; }

		public string Name { get; set; }

		public string LastName { get; set; }

		public Sex Sex { get; set; }

		public DateTime? Birthday { get; set; }

		public DateTime? LastVisitDate { get; set; }

		public DateTime? RegisteredDate { get; set; }

		public DateTime? FirstOrderDate { get; set; }

		public SourceOfChange RegistrationSource { get; set; }

		public Dictionary<Guid, GuestCategory> Categories { get; set; }

		public override string ToString() => $"{Name} [{Id}]";
	}
}
