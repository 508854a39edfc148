/*
 * An operation that adds a guest to a category or removes the guest from it, depending on Mode.
 * Two operations are equal when category, guest and mode match. AffectedGuest and the action id
 * are not part of equality or the hash code, so two operations from different actions can compare
 * equal.
 */
#region

using System;

using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Helpers;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public class ChangeGuestCategoryOperation : BaseOperation, IEquatable<ChangeGuestCategoryOperation>
	{
		public enum ChangeCategoryMode
		{
			Add,
			Remove
		}

		public override string Code
		{
			get
			{
				// Each Mode maps to its own operation code. A Mode value outside the two enum
				// members reaches the throw below.
				switch (Mode)
				{
					case ChangeCategoryMode.Add:
						return "SetGuestCategory";
					case ChangeCategoryMode.Remove:
						return "RemoveGuestCategory";
				}
				throw new ArgumentOutOfRangeException();
			}
		}

		public Guid GuestCategoryId { get; }

		public Guid GuestId { get; }

		public ChangeCategoryMode Mode { get; }

		public AffectedGuest AffectedGuest { get; }

		public ChangeGuestCategoryOperation(ChangeCategoryMode mode, Guid guestCategoryId, Guid guestId, Guid actionId,
			AffectedGuest affectedGuest) : base(actionId)
		{
			GuestCategoryId = guestCategoryId;
			GuestId = guestId;
			AffectedGuest = affectedGuest;
			Mode = mode;
		}

		public override string ToString() => $"{base.ToString()},cat. {GuestCategoryId}";

		public bool Equals(ChangeGuestCategoryOperation other)
		{
			// The casts to object make these checks use reference comparison, so they do not call
			// the overloaded == operator, which would call Equals again.
			if ((object)other == null)
				return false;
			if ((object)this == other)
				return true;
			return GuestCategoryId.Equals(other.GuestCategoryId) && GuestId.Equals(other.GuestId) && Mode == other.Mode;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if ((object)this == obj)
				return true;
			// Exact type matching means an instance of a derived class never equals a base
			// instance through this overload. The typed Equals above does not check the type.
			if (obj.GetType() != GetType())
				return false;
			return Equals((ChangeGuestCategoryOperation) obj);
		}

		/// <summary>
		/// Combines the same three fields that Equals compares, multiplying by 397 between them, so
		/// equal operations get equal hashes.
		/// </summary>
		public override int GetHashCode() => (GuestCategoryId.GetHashCode()*397 ^ GuestId.GetHashCode())*397 ^ (int) Mode;

		/// <summary>
		/// object.Equals handles a null on either side first and then calls the Equals(object)
		/// override.
		/// </summary>
		public static bool operator ==(ChangeGuestCategoryOperation left, ChangeGuestCategoryOperation right)
			=> Equals(left, right);

		public static bool operator !=(ChangeGuestCategoryOperation left, ChangeGuestCategoryOperation right)
			=> !Equals(left, right);
	}
}
