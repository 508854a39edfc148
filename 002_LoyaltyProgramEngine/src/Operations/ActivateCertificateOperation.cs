/*
 * Records a certificate activation for an optional guest. ActivationDate is taken from
 * SystemTime.NowOffset once, in the constructor, and ToString prints an empty guest when GuestId
 * is null.
 */
using System;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
	public class ActivateCertificateOperation : BaseOperation, IMarketingCampaignOperation
	{
		public override string Code => "ActivateCertificate";

		public string Comment { get; private set; }

		public Guid? GuestId { get; private set; }

		public DateTimeOffset ActivationDate { get; private  set; }

		public ActivateCertificateOperation (Guid? guestId, Guid actionId) : base(actionId)
		{
			GuestId = guestId;
			ActivationDate = SystemTime.NowOffset;
		}

		public override string ToString() => $"{base.ToString()} for {GuestId}";
	}
}
