/*
 * Sends the chosen taxation system as the single integer field of the SetTaxation command.
 * GetTaxationSystemName turns an enum value into a Russian display name.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Устанавливает тип системы налогообложения
    /// </summary>
    public class SetTaxationSystem : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Система налогообложения
        /// </summary>
        public enum TaxationSystemEnum
        {
            /// <summary>
            /// Each system is a distinct single bit: 0x01, 0x02, 0x04 and so on up to 0x20.
            /// </summary>
            Common = 0x01,
            SimplifiedIncomeOnly = 0x02,
            SimplifiedIncomeMinusExpenses = 0x04,
            SingleTaxOnImputedIncome = 0x08,
            SingleAgriculturalTax = 0x10,
            Patent = 0x20
        }

        /// <summary>
        /// Maps each named system to its text. Any other value, such as a combined 0x03 or 0, falls
        /// back to the text used for Common.
        /// </summary>
        public static string GetTaxationSystemName(TaxationSystemEnum taxationSystem)
        {
            switch (taxationSystem)
            {
                case TaxationSystemEnum.Common: return "Общая";
                case TaxationSystemEnum.SimplifiedIncomeOnly: return "Упрощенная - доход";
                case TaxationSystemEnum.SimplifiedIncomeMinusExpenses: return "Упрощенная - доход минус расход";
                case TaxationSystemEnum.SingleTaxOnImputedIncome: return "ЕНВД";
                case TaxationSystemEnum.SingleAgriculturalTax: return "Единый сельскохозяйственный налог";
                case TaxationSystemEnum.Patent: return "Патентная система налогообложения";
                default: return "Общая";
            }
        }

        public TaxationSystemEnum TaxationSystem;

        /// <summary>
        /// Only one value is stored, and nothing here checks that it is a named member, so a
        /// combined value would be sent unchanged.
        /// </summary>
        public SetTaxationSystem(string password, int packetId, TaxationSystemEnum taxationSystem) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.SetTaxation, password, packetId)
        {
            TaxationSystem = taxationSystem;
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                // The enum is cast to int before encoding, so SimplifiedIncomeMinusExpenses goes
                // out as 4.
                memoryStream.Append(((int)TaxationSystem).GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
