using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// Вариант <see cref="Organization"/>, необходимый для работы движка лояльности.
	/// </summary>
	/// <remarks>
	/// Оригинальная сущность <see cref="Organization"/> содержит отношения со связанными сущностями, что мешает
	/// проинициализировать её без доступа к БД.
	/// </remarks>
	public interface ILoyaltyOrganization
	{
		/// <summary>
		/// Reduced organization data the engine needs for naming, currency and rounding.
		/// </summary>
		string Name { get; }
		ICurrency Currency { get; }
		/// <summary>
		/// Smallest amount the currency allows, used together with the fraction length when
		/// rounding.
		/// </summary>
		decimal MinimumDenomination { get; }

		/// <summary>Длина дробной части валюты.</summary>
		int DecimalPartLength { get; }
	}
}
