using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
	/// <summary>
	/// Shared data every receipt model exposes to its template.
	/// </summary>
	public interface ICheque
	{
		/// <summary>
		/// Организация, от лица которой выдается чек
		/// </summary>
		Organization Organization { get; }

		/// <summary>
		/// Режим генерации чека, определяет места в которых могут появляться блоки чека
		/// </summary>
		ChequeGenerationMode ChequeGenerationMode { get; }
	}
}
