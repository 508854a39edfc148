namespace Brarovo.Front.Api.Data.Assortment
{
    using System.Runtime.Serialization;
    using Brarovo.Front.Api;
    using Brarovo.Front.Api.Attributes.JetBrains;
    using Brarovo.Front.Api.Data.Common;
    using Brarovo.Front.Api.Data.Orders;
    using Brarovo.Front.Api.Data.Cashing;
    using Brarovo.Front.Api.Data.Device;
    using Brarovo.Front.Api.Data.Integration;
    using Brarovo.Front.Api.Data.Kitchen;
    using Brarovo.Front.Api.Data.Admin;
    using Brarovo.Front.Api.Data.Quality;
    using Brarovo.Front.Api.Data.Views;
    using Brarovo.Front.Api.Data.Images;
    using Brarovo.Front.Api.Plugins;
    using Brarovo.Front.Api.Data.Orders.PaymentRelatedData;
    using Brarovo.Front.Api.Data.Payments;
    using Brarovo.Front.Api.Data.Assortment.MeasureTypeReferences;
    using Brarovo.Front.Api.Data.Assortment.GoodsRestaurantLink;
    using Brarovo.Front.Api.Data.Schedules;
    using Brarovo.Front.Api.Data.Assortment.ExciseStamps;
    using Brarovo.Front.Api.Data.Sales;
    using Brarovo.Front.Api.Data.CashlessPayments;
    using Brarovo.Front.Api.Data.Assortment.Commands;
    using Brarovo.Front.Api.Data.Souvenirs;
    using Brarovo.Front.Api.Data.Organization;
    using Brarovo.Front.Api.Data.Brd;
    using Brarovo.Front.Api.Data.Security;
    using Brarovo.Front.Api.Data.Payroll;
    using Brarovo.Front.Api.Data.MediaSystem;
    using Brarovo.Front.Api.Data.ElectronicWaybill;
    using Brarovo.Front.Api.Data.Checking;
    using Brarovo.Front.Api.Data.Options;
    using Brarovo.Front.Api.Data.MoneyTransfers;
    using Brarovo.Front.Api.Data.Delivery;
    using Brarovo.Front.Api.Data.LimitedAssortment;
    using Brarovo.Front.Api.Data.Assortment.Maintenance;
    using Brarovo.Front.Api.Data.Orders.RemoteOrders;
    using Brarovo.Front.Api.Data.Menu;
    using Brarovo.Front.Api.Data.Fiscalisation;
    using Brarovo.Front.Api.Data.Assortment.Goods_Recipe;
    using Brarovo.Front.Api.Data.Marking;
    using Brarovo.Front.Api.Data.CashFlow;
    using Brarovo.Front.Api.Data.Kds;
    using Brarovo.Front.Api.Data.Payroll.Salary;
    using Brarovo.Front.Api.Data.Assortment.Packaging;
    using Brarovo.Front.Api.Data.Common.Commands;
    using Brarovo.Front.Api.Data.Analytics;
    using Brarovo.Front.Api.Data.Common.Context;
    using Brarovo.Front.Api.Data.Discounts;
    using Brarovo.Front.Api.Data.Integration.DishDiscountsContracts;
    using Brarovo.Front.Api.Data.Integration.DishDiscountsContracts.CheckInfos;
    using Brarovo.Front.Api.Modules;

    /// <summary>
    /// Код маркировки для для номенклатурной позиции с признаком "Передавать маркировку внешней системе" и внешним кодом ЭКА.
    /// </summary>
    public interface IOuterEconomicActivityNomenclatureCode : System.Runtime.Serialization.ISerializable, Brarovo.Front.Api.Data.Common.IEntity
    {
        /// <summary>
        /// True when the item carries a marking code that is passed to the outside system rather
        /// than checked locally.
        /// </summary>
        bool IsMarked
        {
            get;
        }
        
        /// <summary>
        /// Lets the cashier go on without scanning the mark; this only has meaning when IsMarked is
        /// true.
        /// </summary>
        bool AllowSkipMarkScan
        {
            get;
        }
        
        /// <summary>
        /// Callers may rely on a non-null value here, so an implementation with no barcode has to
        /// return an empty string rather than null.
        /// </summary>
        [Brarovo.Front.Api.Attributes.JetBrains.NotNull()]
        string OuterEanCode
        {
            get;
        }
    }
}
