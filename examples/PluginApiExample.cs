/*
 * Shows a plugin's callback and button working against a Host whose data folder sits under the
 * temp directory. A cafe-session-opening callback is subscribed, the notification is raised, the
 * subscription is disposed and the notification is raised again, so the two openings show what
 * disposal does to the callback. A button is then added, pressed by its caption and disposed, and
 * the number of buttons the host still lists is printed.
 */
using System;
using System.IO;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.RemotingHelpers;
using Brarovo.Front.Api.UI;
using FrontHost;

namespace Examples
{
    /// <summary>
    /// A plugin's callback and button (001) against the terminal stand-in's services: plugin-api
    /// </summary>
    public static class PluginApiExample
    {
        public static int Run(string[] args)
        {
            var host = new Host(Path.Combine(Path.GetTempPath(), "FrontHostData"));

            var subscription = host.Notifications.SubscribeOnCafeSessionOpening(
                (printer, viewManager) => Console.WriteLine("plugin: the cafe session opens"));
            // The order here is needed: the first opening runs with the subscription live, and the
            // second runs only after Dispose.
            OpenCafeSession(host);
            subscription.Dispose();
            OpenCafeSession(host);

            // The caption "Hello" passed here is the same string PressButton uses to find the
            // button below.
            var button = host.Integration.AddButton("Hello", (viewManager, printer) => Console.WriteLine("plugin: button Hello pressed"));
            Console.WriteLine("host: user presses Hello");
            host.Integration.PressButton("Hello");
            button.Dispose();
            // Counts the host's buttons after the one above was disposed.
            Console.WriteLine($"host: {host.Integration.Buttons.Count} buttons left");
            return 0;
        }

        private static void OpenCafeSession(Host host)
        {
            Console.WriteLine("host: opening the cafe session");
            // The notification is found by the subscribe method's name, taken with nameof so it
            // stays in step with INotificationService. Each registered callback gets host.Screen
            // as both the receipt printer and the view manager.
            host.Notifications.Raise<RemotableAction<IReceiptPrinter, IViewManager>>(
                nameof(INotificationService.SubscribeOnCafeSessionOpening), callback => callback.Invoke(host.Screen, host.Screen));
        }
    }
}
