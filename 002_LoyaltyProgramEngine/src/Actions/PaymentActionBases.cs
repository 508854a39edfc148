namespace LoyaltyProgramEngine.Actions
{
	// Minimal declarations: the payment bases (with the wallet payment's GetOperations) are still to be
	// written; until then a payment action gives no operation of its own.

	public abstract class BasePaymentAction : BaseAction<PaymentActionSettings>
	{
	}

	public abstract class BaseCertificatePaymentAction : BaseAction<CertificatePaymentActionSettings>
	{
	}
}
