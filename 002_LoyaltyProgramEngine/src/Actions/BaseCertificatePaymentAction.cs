namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Base of the payment from a certificate's balance, with its settings (no day, week or month limits).
	/// </summary>
	public abstract class BaseCertificatePaymentAction : BaseAction<CertificatePaymentActionSettings>
	{
	}
}
