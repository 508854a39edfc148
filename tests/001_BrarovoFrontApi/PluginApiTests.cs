/*
 * Checks that plugin registrations last only as long as their handles, using an in-process host. A
 * notification subscription reaches its handler while held; disposing it stops the callbacks and
 * disconnects the remoting wrapper the host was given. A button can be pressed by its caption
 * until it is disposed.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.RemotingHelpers;
using Brarovo.Front.Api.UI;
using FrontHost;
using Xunit;

namespace Tests.FrontApi
{
    public class PluginApiTests
    {
        /// <summary>
        /// Each test gets its own host, because xUnit builds a new class instance for every test.
        /// </summary>
        private readonly Host host = new Host(Path.GetTempPath());

        [Fact]
        public void SubscriptionCallsBackUntilItsHandleUnsubscribesAndDisconnects()
        {
            Guid[] received = null;
            var subscription = host.Notifications.SubscribeOnOrderSplitByCashRegisters((order, parts) => received = parts);
            RemotableAction<Guid, Guid[]> wrapper = null;
            var parts1 = new[] { Guid.NewGuid() };
            // Raise hands the callback registered under that method name to the lambda. The first
            // call keeps the wrapper so that its remoting identity can be checked after
            // unsubscribing.
            host.Notifications.Raise<RemotableAction<Guid, Guid[]>>(nameof(INotificationService.SubscribeOnOrderSplitByCashRegisters),
                callback => (wrapper = callback).Invoke(Guid.NewGuid(), parts1));
            Assert.Same(parts1, received);
            Assert.NotNull(RemotingServices.GetObjectUri(wrapper));

            subscription.Dispose();
            host.Notifications.Raise<RemotableAction<Guid, Guid[]>>(nameof(INotificationService.SubscribeOnOrderSplitByCashRegisters),
                callback => callback.Invoke(Guid.NewGuid(), new Guid[0]));
            // The earlier array is still in place, so the empty array raised after Dispose never
            // reached the handler. The wrapper has no URI any more, so it was disconnected.
            Assert.Same(parts1, received);
            Assert.Null(RemotingServices.GetObjectUri(wrapper));
        }

        [Fact]
        public void ButtonIsPressedByTheHostUntilRemoved()
        {
            IViewManager pressedOn = null;
            var button = host.Integration.AddButton("Hello", (viewManager, printer) => pressedOn = viewManager);
            // Pressing by caption must call the handler with the host's screen as its view
            // manager.
            host.Integration.PressButton("Hello");
            Assert.Same(host.Screen, pressedOn);

            button.Dispose();
            Assert.Empty(host.Integration.Buttons);
        }
    }
}
