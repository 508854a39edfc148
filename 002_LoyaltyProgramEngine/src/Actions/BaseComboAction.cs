using braratro.Rms.Common.Enums.Actions;
using jalneLio.Common.Enums;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.Actions
{
   public abstract class BaseComboAction : BaseAction<ComboActionSettings>
   {
      protected override ComboActionSettings SetSettings(Dictionary<string, string> values)
      {
         // Throws KeyNotFoundException when the values lack a "ComboModel" entry.
         var settings = JsonConvert.DeserializeObject<ComboActionSettings>(values["ComboModel"]);

         // An all-zero Guid is treated as no category, so CategoryId reads null rather than
         // Guid.Empty.
         if (settings.CategoryId == Guid.Empty)
            settings.CategoryId = null;

         // When a combo-wide price modification is set, per-product amounts are cleared so only
         // the combo-level one applies.
         if (settings.PriceModificationType != PriceModificationType.None)
         {
            foreach (var product in settings.Groups.SelectMany(g => g.Products))
            {
               product.PriceModificationAmount = null;
            }
         }

         // No stored limit means every lacking group may be suggested.
         if (!settings.LackingGroupsToSuggest.HasValue)
         {
            settings.LackingGroupsToSuggest = int.MaxValue;
         }

         return settings;
      }

      public Guid? CategoryId
      {
         get
         {
            return settings.CurrentSettings.CategoryId;
         }
      }

      public string Name => settings.CurrentSettings.Name;
   }
}
