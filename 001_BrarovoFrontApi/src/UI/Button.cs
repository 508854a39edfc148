/*
 * A marshal-by-reference main-screen button holding a caption and an action. PerformAction runs
 * the action with the view manager and printer it is given.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.UI
{
    /// <summary>
    /// Кнопка внизу главного экрана
    /// </summary>
    public sealed class Button : MarshalByRefObject
    {
        /// <summary>
        /// A null lease means remoting never expires this object, so a host holding a proxy can
        /// keep calling it.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public Button(string caption, Action<IViewManager, IReceiptPrinter> action)
        {
            this.caption = caption;
            this.action = action;
        }

        public string Caption
        {
            get { return caption; }
        }

        public void PerformAction([NotNull] IViewManager veiwManager, IReceiptPrinter printer)
        {
            action.Invoke(veiwManager, printer);
        }

        private readonly string caption;
        private readonly Action<IViewManager, IReceiptPrinter> action;
    }
}
