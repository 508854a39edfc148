namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
	/// <summary>
	/// One cell of a combo product's size map: the product in <see cref="ProductSize"/> goes into the
	/// combo of size <see cref="ComboSize"/> at <see cref="Price"/> a unit. An empty size stands for any.
	/// </summary>
	public class ComboSizeMapItem
	{
		public string ProductSize { get; set; }

		public string ComboSize { get; set; }

		public decimal Price { get; set; }
	}
}
