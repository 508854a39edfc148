/*
 * Holds a caption and an action for a closed-order button.
 * PluginIntegrationServiceExtensions.AddButtonOnClosedOrderView builds it, and PerformAction runs
 * the action.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Orders;

namespace Brarovo.Front.Api.UI
{
    /// <summary>
    /// Кнопка на формах Журнала продаж с чеком и Закрытого просмотра заказа
    /// </summary>
    public sealed class ButtonOnClosedOrderView: MarshalByRefObject
    {
        /// <summary>
        /// Null lease: remoting never expires this object, so the host can keep calling it.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public ButtonOnClosedOrderView(string caption, Action<IOrder, ICashRegisterInfo, IViewManager> action)
        {
            this.caption = caption;
            this.action = action;
        }

        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// Arguments reach the action unchanged and in order, and exceptions from the action
        /// propagate to the caller.
        /// </summary>
        public void PerformAction(IOrder closedOrder, ICashRegisterInfo cashRegister, [NotNull] IViewManager viewManager)
        {
            action.Invoke(closedOrder, cashRegister, viewManager);
        }

        private readonly string caption;
        private readonly Action<IOrder, ICashRegisterInfo, IViewManager> action;
    }
}
