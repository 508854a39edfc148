/*
 * Serializable tree describing one loyalty calculation: calculation → programs → marketing
 * campaigns → bindings, and each binding holds its actions and conditions. Every class is sealed,
 * and its constructor copies its arguments into settable properties with no checks, so null lists
 * pass through as null. Data-member names are camelCase for the wire format. The classes have no
 * parameterless constructor, which DataContractSerializer does not need because it does not call
 * constructors when it deserializes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
	/// <summary>
	/// Трассировка одного расчёта программы лояльности: программы, их акции и привязки условий к действиям
	/// </summary>
	[DataContract]
	public sealed class LoyaltyTraceCalculation
	{
		public LoyaltyTraceCalculation(IList<ProgramTrace> programs)
		{
			Programs = programs;
		}

		[DataMember(Name = "programs")]
		public IList<ProgramTrace> Programs { get; set; }
	}

	/// <summary>
	/// One program in the trace, holding the campaigns that were evaluated for it.
	/// </summary>
	[DataContract]
	public sealed class ProgramTrace
	{
		public ProgramTrace(string name, IList<MarketingCampaignTrace> marketingCampaigns)
		{
			Name = name;
			MarketingCampaigns = marketingCampaigns;
		}

		[DataMember(Name = "name")]
		public string Name { get; set; }

		[DataMember(Name = "marketingCampaigns")]
		public IList<MarketingCampaignTrace> MarketingCampaigns { get; set; }
	}

	/// <summary>
	/// A campaign is identified by its Guid and carries its bindings in the order the caller
	/// supplies.
	/// </summary>
	[DataContract]
	public sealed class MarketingCampaignTrace
	{
		public MarketingCampaignTrace(Guid id, string name, IList<BindingTrace> bindings)
		{
			Id = id;
			Name = name;
			Bindings = bindings;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "name")]
		public string Name { get; set; }

		[DataMember(Name = "bindings")]
		public IList<BindingTrace> Bindings { get; set; }
	}

	[DataContract]
	public sealed class BindingTrace
	{
		/// <summary>
		/// A binding links its conditions to its actions. IsSatisfied records the outcome of the
		/// condition check, and CheckResultsDescription holds the text that goes with that outcome.
		/// StopFurtherExecution is stored as given and is not interpreted here.
		/// </summary>
		public BindingTrace(Guid id, bool stopFurtherExecution, IList<ActionTrace> actions, IList<ConditionTrace> conditions,
			bool isSatisfied, string checkResultsDescription)
		{
			Id = id;
			StopFurtherExecution = stopFurtherExecution;
			Actions = actions;
			Conditions = conditions;
			IsSatisfied = isSatisfied;
			CheckResultsDescription = checkResultsDescription;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "stopFurtherExecution")]
		public bool StopFurtherExecution { get; set; }

		[DataMember(Name = "actions")]
		public IList<ActionTrace> Actions { get; set; }

		[DataMember(Name = "conditions")]
		public IList<ConditionTrace> Conditions { get; set; }

		[DataMember(Name = "isSatisfied")]
		public bool IsSatisfied { get; set; }

		/// <summary>
		/// Операции выполненной привязки или результаты проверки условий невыполненной
		/// </summary>
		[DataMember(Name = "checkResultsDescription")]
		public string CheckResultsDescription { get; set; }
	}

	/// <summary>
	/// ActionTrace and ConditionTrace have the same shape: an id plus a type name kept as a string
	/// rather than an enum.
	/// </summary>
	[DataContract]
	public sealed class ActionTrace
	{
		public ActionTrace(Guid id, string type)
		{
			Id = id;
			Type = type;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "type")]
		public string Type { get; set; }
	}

	[DataContract]
	public sealed class ConditionTrace
	{
		public ConditionTrace(Guid id, string type)
		{
			Id = id;
			Type = type;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "type")]
		public string Type { get; set; }
	}
}
