/*
 * Same caption-plus-action shape as ButtonOnClosedOrderView, but the action gets only the order's
 * Guid, not an IOrder. AddButtonOnPastOrderView builds it.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;
using Brarovo.Front.Api.Data.Device;

namespace Brarovo.Front.Api.UI
{
    /// <summary>
    /// Кнопка на формах Журнала продаж с чеком и Закрытого просмотра заказа
    /// </summary>
    public sealed class ButtonOnPastOrderView : MarshalByRefObject
    {
        /// <summary>
        /// Infinite remoting lease, as in the other button classes.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public ButtonOnPastOrderView(string caption, Action<Guid, ICashRegisterInfo, IViewManager> action)
        {
            this.caption = caption;
            this.action = action;
        }

        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// Only a Guid is passed, so an action needing order details has to fetch them itself.
        /// </summary>
        public void PerformAction(Guid pastOrderId, ICashRegisterInfo cashRegister,
            [NotNull] IViewManager viewManager)
        {
            action.Invoke(pastOrderId, cashRegister, viewManager);
        }

        private readonly string caption;
        private readonly Action<Guid, ICashRegisterInfo, IViewManager> action;
    }
}
