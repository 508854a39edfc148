/*
 * These enums list the metrics a counter can track and the periods over which it is measured.
 */
using daldeZa.Common.Types;

namespace LoyaltyProgramEngine.Context.Counter
{
   public enum CounterMetric
   {
      RefillWalletCount,
      OrdersSum,
      OrdersCount,
      PayFromWallet
   }

   public enum CounterPeriod
   {
      AllTime = 0,
      Day = 1,
      Week = 2,
      Month = 3,
      Quarter = 4,
      Year = 5,
      WeekBegin = 6,
      MonthBegin = 7
   }
}
