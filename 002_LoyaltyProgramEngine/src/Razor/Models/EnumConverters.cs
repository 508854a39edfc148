/*
 * Translates enum values between the engine's context types and the types used by print templates,
 * matching each member by name in a switch. Most methods go from context enums to template model
 * enums. The two counter methods go the other way, from the Data model enums to the
 * jalneLio.Common.Enums types. Any value without a case throws, so a member added to a source enum
 * needs a new case here before it can be printed.
 */
using System;
using System.ComponentModel;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models
{
    /// <summary>
    /// Методы расширения для конвертации enum-значений в модели данных, предназначенные для использования в шаблонах Razor.
    /// </summary>
    public static class EnumConverters
    {
        /// <summary>
        /// Maps the six known authentication types by name; for example, AuthType.Phone returns
        /// Data.AuthType.Phone. Any other value, such as an integer cast to the enum, reaches the
        /// default branch.
        /// </summary>
        public static Data.AuthType Convert(this AuthType authType)
        {
            switch (authType)
            {
                case AuthType.None:
                    return Data.AuthType.None;
                case AuthType.CardTrack:
                    return Data.AuthType.CardTrack;
                case AuthType.CardNumber:
                    return Data.AuthType.CardNumber;
                case AuthType.Phone:
                    return Data.AuthType.Phone;
                case AuthType.Certificate:
                    return Data.AuthType.Certificate;
                case AuthType.Email:
                    return Data.AuthType.Email;
                default:
                    // This is the only converter here that throws ArgumentOutOfRangeException,
                    // built from a formatted string containing the value. Code that only catches
                    // InvalidEnumArgumentException will not catch this one.
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected authType: {0}", authType));
            }
        }

        /// <summary>
        /// Used by the Guest model constructor, so a guest whose sex holds an undefined value
        /// cannot be converted.
        /// </summary>
        public static Data.Sex Convert(this Sex sex)
        {
            switch (sex)
            {
                case Sex.NotSpecified:
                    return Data.Sex.NotSpecified;
                case Sex.Male:
                    return Data.Sex.Male;
                case Sex.Female:
                    return Data.Sex.Female;
                default:
                    // The exception carries the parameter name, the raw integer and the enum type;
                    // for a Sex cast from 7 it reports 7.
                    throw new InvalidEnumArgumentException("sex", (int)sex, typeof(Sex));
            }
        }

        /// <summary>
        /// Takes the enum nested in the context OrderItem type and returns the flat Data enum that
        /// the OrderItem model exposes as Type.
        /// </summary>
        public static Data.OrderItemType Convert(this OrderItem.OrderItemType orderItemType)
        {
            switch (orderItemType)
            {
                case OrderItem.OrderItemType.ProductItem:
                    return Data.OrderItemType.ProductItem;
                case OrderItem.OrderItemType.CompoundComponent:
                    return Data.OrderItemType.CompoundComponent;
                case OrderItem.OrderItemType.Modifier:
                    return Data.OrderItemType.Modifier;
                case OrderItem.OrderItemType.CommonModifier:
                    return Data.OrderItemType.CommonModifier;
                default:
                    throw new InvalidEnumArgumentException("orderItemType", (int)orderItemType, typeof(OrderItem.OrderItemType));
            }
        }

        /// <summary>
        /// Called from the Delivery model constructor, so an unmapped delivery type stops that
        /// model from being built.
        /// </summary>
        public static Data.DeliveryType Convert(this DeliveryType deliveryType)
        {
            switch (deliveryType)
            {
                case DeliveryType.Delivery:
                    return Data.DeliveryType.Delivery;
                case DeliveryType.SelfPickup:
                    return Data.DeliveryType.SelfPickup;
                case DeliveryType.Common:
                    return Data.DeliveryType.Common;
                default:
                    throw new InvalidEnumArgumentException("deliveryType", (int)deliveryType, typeof(DeliveryType));
            }
        }

        /// <summary>
        /// Returns the ChequeGenerationMode of this namespace, not a Data type. None has no
        /// counterpart and throws NotSupportedException, so callers must pass Bill, CashRegister or
        /// DeliveryBill.
        /// </summary>
        public static ChequeGenerationMode Convert(this Context.ChequeGenerationMode chequeGenerationMode)
        {
            switch (chequeGenerationMode)
            {
                case Context.ChequeGenerationMode.None:
                    throw new NotSupportedException();
                case Context.ChequeGenerationMode.Bill:
                    return ChequeGenerationMode.Bill;
                case Context.ChequeGenerationMode.CashRegister:
                    return ChequeGenerationMode.CashRegister;
                case Context.ChequeGenerationMode.DeliveryBill:
                    return ChequeGenerationMode.DeliveryBill;
                default:
                    throw new InvalidEnumArgumentException("chequeGenerationMode", (int)chequeGenerationMode, typeof(Context.ChequeGenerationMode));
            }
        }

        /// <summary>
        /// Maps in the reverse direction, from the template model metric back to the
        /// jalneLio.Common.Enums type. All three model values have a case.
        /// </summary>
        public static jalneLio.Common.Enums.CounterMetric Convert(this Razor.Models.Data.CounterMetric counterMetric)
        {
            switch (counterMetric)
            {
                case Data.CounterMetric.OrdersCount:
                    return jalneLio.Common.Enums.CounterMetric.OrdersCount;
                case Data.CounterMetric.OrdersSum:
                    return jalneLio.Common.Enums.CounterMetric.OrdersSum;
                case Data.CounterMetric.PayFromWallet:
                    return jalneLio.Common.Enums.CounterMetric.PayFromWallet;
                default:
                    throw new InvalidEnumArgumentException("counterMetric", (int)counterMetric, typeof(Data.CounterMetric));
            }
        }

        /// <summary>
        /// Maps periods in the same reverse direction, covering all eight model values by name.
        /// WeekBegin and MonthBegin are separate members from Week and Month and map to their own
        /// targets.
        /// </summary>
        public static jalneLio.Common.Enums.CounterPeriod Convert(this Razor.Models.Data.CounterPeriod counterPeriod)
        {
            switch (counterPeriod)
            {
                case Data.CounterPeriod.AllTime:
                    return jalneLio.Common.Enums.CounterPeriod.AllTime;
                case Data.CounterPeriod.Day:
                    return jalneLio.Common.Enums.CounterPeriod.Day;
                case Data.CounterPeriod.Week:
                    return jalneLio.Common.Enums.CounterPeriod.Week;
                case Data.CounterPeriod.Month:
                    return jalneLio.Common.Enums.CounterPeriod.Month;
                case Data.CounterPeriod.Quarter:
                    return jalneLio.Common.Enums.CounterPeriod.Quarter;
                case Data.CounterPeriod.Year:
                    return jalneLio.Common.Enums.CounterPeriod.Year;
                case Data.CounterPeriod.WeekBegin:
                    return jalneLio.Common.Enums.CounterPeriod.WeekBegin;
                case Data.CounterPeriod.MonthBegin:
                    return jalneLio.Common.Enums.CounterPeriod.MonthBegin;
                default:
                    throw new InvalidEnumArgumentException("counterPeriod", (int)counterPeriod, typeof(Data.CounterPeriod));
            }
        }
    }
}
