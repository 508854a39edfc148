/*
 * Holds a combo price and the ids of incorrectly filled groups; callers add ids to the one list
 * created with the object.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Operations
{
    public class CalculateComboPriceResult
    {
        public decimal Price { get; set; }

        public List<Guid> IncorrectlyFilledGroups => incorrectlyFilledGroups;

        private readonly List<Guid> incorrectlyFilledGroups = new List<Guid>();
    }
}
