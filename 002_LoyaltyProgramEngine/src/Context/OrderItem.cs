/*
 * One order item as the engine receives it: product code, name, category and size, quantity, sums,
 * print time, comment, combo membership and item kind. Most members are marked for data-contract
 * serialization. SumForPayment, the bonus and money-wallet sums and PrintTime carry no DataMember,
 * so a data-contract serializer does not write them. SetSumForPayment is the only member that
 * changes one of the item's own values after construction.
 */
using System;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Context
{
	[DataContract]
	[System.Diagnostics.DebuggerDisplay("{Amount} x {ProductName} ({ProductCode})")]
	public class OrderItem
	{
		public OrderItem(
			OrderItemType type,
			Guid id,
			Guid? parentId,
			ComboItemInformation comboInformation,
			string productCode,
			string productName,
			string productCategory,
			string size,
			decimal amount,
			decimal sumAfterDiscount,
			string comment,
			DateTimeOffset? printTime,
			decimal? sumForPayment,
			decimal sumPaidByBonuses,
			decimal sumPaidByMoneyWallet,
			bool isSplitBill)
		{
			Type = type;
			Id = id;
			ParentId = parentId;
			ComboInformation = comboInformation;
			ProductCode = productCode;
			ProductName = productName;
			ProductCategory = productCategory;
			Size = size;
			Amount = amount;
			SumAfterDiscount = sumAfterDiscount;
			PrintTime = printTime;
			// When no payable sum is given it falls back to the sum after discount; for example,
			// null with a sum after discount of 250 gives 250.
			SumForPayment = sumForPayment ?? sumAfterDiscount;
			SumPaidByBonuses = sumPaidByBonuses;
			SumPaidByMoneyWallet = sumPaidByMoneyWallet;
			IsSplitBill = isSplitBill;
			Comment = comment;
		}

		[DataMember]
		public Guid Id { get; private set; }

		[DataMember]
		public Guid? ParentId { get; private set; }

		[DataMember]
		public ComboItemInformation ComboInformation { get; private set; }

		[DataMember]
		public string ProductCode { get; private set; }

		[DataMember]
		public string ProductName { get; private set; }

		[DataMember]
		public string ProductCategory { get; private set; }

		[DataMember]
		public string Size { get; private set; }

		[DataMember]
		public decimal Amount { get; private set; }

		[DataMember]
		public decimal SumAfterDiscount { get; private set; }

		/// <summary>
		/// Not serialized, and changed later only through SetSumForPayment.
		/// </summary>
		public decimal SumForPayment { get; private set; }

		public decimal SumPaidByBonuses { get; }

		public decimal SumPaidByMoneyWallet { get; }

		[DataMember]
		public string Comment { get; private set; }

		public DateTimeOffset? PrintTime { get; }

		[DataMember]
		public OrderItemType Type { get; private set; }

		[DataMember]
		public bool IsSplitBill { get; private set; }

		/// <summary>
		/// Both modifier kinds count as modifiers; ProductItem and CompoundComponent do not.
		/// </summary>
		public bool IsModifier => Type == OrderItemType.Modifier || Type == OrderItemType.CommonModifier;

		/// <summary>
		/// Overwrites the payable sum as given, with no check against SumAfterDiscount or its sign.
		/// </summary>
		public void SetSumForPayment(decimal sumForPayment)
		{
			SumForPayment = sumForPayment;
		}

		public enum OrderItemType
		{
			/// <summary>
			/// Обычный заказанный товар
			/// </summary>
			ProductItem,

			/// <summary>
			/// Компонент комбо-продукта
			/// </summary>
			CompoundComponent,

			/// <summary>
			/// Модификатор из набора(включен в меню)
			/// </summary>
			Modifier,

			/// <summary>
			/// Модифицатор без заданной группы
			/// </summary>
			CommonModifier
		}

		/// <summary>
		/// Links the item to a combo through the combo id, its source id and the group id, and
		/// serializes them under camel-case names. Size is optional and defaults to null in the
		/// constructor.
		/// </summary>
		[DataContract(Name = "comboItemInformation")]
		public class ComboItemInformation
		{
			public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId, string size = null)
			{
				ComboId = comboId;
				ComboSourceId = sourceId;
				GroupId = groupId;
				Size = size;
			}

			[DataMember(Name = "comboId")]
			public Guid ComboId { get; private set; }

			[DataMember(Name = "comboSourceId")]
			public Guid ComboSourceId { get; private set; }

			[DataMember(Name = "groupId")]
			public Guid GroupId { get; private set; }

			[DataMember(Name = "size", IsRequired = false)]
			public string Size { get; set; }
		}
	}
}
