using System;
using Brarovo.Front.Api.UI;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.Extensions
{
    /// <summary>
    /// Extension methods that wrap a caption and delegate into the button types the integration
    /// service accepts.
    /// </summary>
    public static class PluginIntegrationServiceExtensions
    {
        /// <summary>
        /// Добавление кнопки внизу главного экрана
        /// </summary>
        /// <returns>Объект реализующий интерфейс <see cref="IDisposable"/></returns>
        [NotNull]
        [PublicAPI]
        public static IDisposable AddButton(
            [NotNull] this IPluginIntegrationService service,
            [NotNull] string caption,
            [NotNull] Action<IViewManager, IReceiptPrinter> action)
        {
            // The button holds an infinite remoting lease, so it stays reachable while this
            // registration is kept.
            return service.AddButton(new Button(caption, action));
        }

        /// <summary>
        /// Добавление кнопки на форму Журнала продаж с чеком
        /// </summary>
        /// <returns>Объект реализующий интерфейс <see cref="IDisposable"/></returns>
        [NotNull]
        [PublicAPI]
        public static IDisposable AddButtonOnClosedOrderView(
            [NotNull] this IPluginIntegrationService service,
            [NotNull] string caption,
            [NotNull] Action<IOrder, ICashRegisterInfo, IViewManager> action)
        {
            // The action receives the closed order object together with cash register info and a
            // view manager.
            return service.AddButtonOnClosedOrderView(new ButtonOnClosedOrderView(caption, action));
        }

        /// <summary>
        /// Добавление кнопки на форму Закрытого просмотра заказа
        /// </summary>
        /// <returns>Объект реализующий интерфейс <see cref="IDisposable"/></returns>
        [NotNull]
        [PublicAPI]
        public static IDisposable AddButtonOnPastOrderView(
            [NotNull] this IPluginIntegrationService service,
            [NotNull] string caption,
            [NotNull] Action<Guid, ICashRegisterInfo, IViewManager> action)
        {
            // Unlike the closed-order variant, the action gets only the order's id.
            return service.AddButtonOnPastOrderView(new ButtonOnPastOrderView(caption, action));
        }
    }
}
