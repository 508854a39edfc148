/*
 * Builds two name-to-type maps by reflection over the assembly that defines ICondition: one for
 * condition classes and one for action classes. Each map is keyed by the type name with its suffix
 * removed by StripSuffix. Both maps are filled once in the constructor and exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using jalneLio.Common;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.Reflection
{
	public class ActionConditionsTypesContainer
	{
		private const string BaseConditionSuffix = "Condition";

		private const string BaseActionSuffix = "Action";

		private static ActionConditionsTypesContainer instance;

		public static ActionConditionsTypesContainer Instance
		{
			get
			{
				// The instance is created on first access and reused after that. The public
				// constructor still allows separate instances, and each one repeats the assembly
				// scan.
				if (instance != null)
					return instance;

				instance = new ActionConditionsTypesContainer();
				return instance;
			}
		}

		public ReadOnlyDictionary<string, Type> BaseConditions { get; }

		public ReadOnlyDictionary<string, Type> BaseActions { get; }

		public ActionConditionsTypesContainer()
		{
			var baseConditions = new Dictionary<string, Type>();
			var baseActions = new Dictionary<string, Type>();

			var types = typeof(ICondition).Assembly.GetTypes();

			foreach (var type in types)
			{
				// IsClass also lets abstract classes through. A later type with the same stripped
				// name overwrites the earlier one without an exception.
				if (typeof(ICondition).IsAssignableFrom(type) && type.IsClass && type.Name.EndsWith(BaseConditionSuffix))
				{
					baseConditions[type.Name.StripSuffix(BaseConditionSuffix)] = type;
				}

				if (typeof(IAction).IsAssignableFrom(type) && type.IsClass && type.Name.EndsWith(BaseActionSuffix))
				{
					baseActions[type.Name.StripSuffix(BaseActionSuffix)] = type;
				}
			}

			BaseConditions = new ReadOnlyDictionary<string, Type>(baseConditions);
			BaseActions = new ReadOnlyDictionary<string, Type>(baseActions);
		}
	}
}
