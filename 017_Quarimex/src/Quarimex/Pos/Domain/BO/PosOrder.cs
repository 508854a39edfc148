namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Заказ кассы
	/// </summary>
	public class PosOrder
	{
	}
}
