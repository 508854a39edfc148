/*
 * Runs a terminal host process under mono in a temporary copy of its build output, loads the
 * delivery SMS plugin into it, and feeds it XML scripts of SMS templates followed by order
 * changes. Each run's standard output and error come back as one log string, and Terminal.Sms
 * picks from it the texts sent for one delivery number. Fixtures built with IClassFixture play a
 * script once and share the log or texts among a class's facts. A Terminal keeps its folder, and
 * with it the plugin's stored data, across every Play on the same instance, so a second Play sees
 * what the first left behind. Each new Terminal starts without a PluginData folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.DeliverySms
{
    /// <summary>
    /// The README's start: the terminal (FrontHost) runs the delivery SMS plugin through the example
    /// delivery work (examples/data/DeliverySms.xml).
    /// </summary>
    public sealed class ExampleDeliveryWorkTests : IClassFixture<ExampleDeliveryWorkTests.Run>
    {
        /// <summary>
        /// xUnit creates this once for the whole class, so the example work is played a single time
        /// for all four facts.
        /// </summary>
        public sealed class Run
        {
            public readonly string Log;

            public Run()
            {
                using (var terminal = new Terminal())
                    Log = terminal.Play("data/DeliverySms.xml");
            }
        }

        private readonly string log;

        public ExampleDeliveryWorkTests(Run run) => log = run.Log;

        [Fact]
        public void EachStatusSendsItsRenderedTemplateOnceAndASumChangeSendsTheSumSms()
        {
            // Order 101 sends each status text once, and its sum text comes between the first and
            // second status texts.
            Assert.Equal(new[]
            {
                "Здравствуйте, Иван! Заказ №101 принят: 900 руб., адрес: г. Москва, ул. Тверская, д. 7, кв. 12",
                "Order 101: the sum is now 810",
                "Order 101: cooking 2 x Pizza Margherita, 1 x Tiramisu",
                "Order 101: courier Пётр (+79007654321) is on the way",
                "Заказ №101 доставлен. Спасибо, что выбрали нас!",
            }, Terminal.Sms(log, 101));
        }

        [Fact]
        public void SelfServiceOptedOutClientAndStaleDeliveredOrderSendNothing()
        {
            // Orders 102 and 103 send nothing and 104 sends only its on-the-way text; the log
            // lines checked below give the reason for each silent case.
            Assert.Empty(Terminal.Sms(log, 102));
            Assert.Empty(Terminal.Sms(log, 103));
            Assert.Equal(new[] { "Order 104: courier Oleg (+79004444444) is on the way" }, Terminal.Sms(log, 104));
            Assert.Contains("order is self service, there is no sms for status Accepted", log);
            Assert.Contains("client doesn't receive notifications", log);
            Assert.Contains("order is set delivered when it's outdated", log);
        }

        [Fact]
        public void TemplateThatFailsToCompileIsLoggedAndSendsNothing()
        {
            // The failing template's compile error appears in the log, and no 'is ready' text
            // reaches order 101.
            Assert.Contains("does not contain a definition for `NoSuchProperty'", log);
            Assert.DoesNotContain(Terminal.Sms(log, 101), sms => sms.Contains("is ready"));
        }

        [Fact]
        public void SettingsWithAllTemplatesEmptyStopTheListening()
        {
            // Only two Created, Updated or Removed lines are logged for order 104 in the whole
            // run.
            Assert.Equal(2, Regex.Matches(log, @"Delivery order 104 \(.*\): (Created|Updated|Removed)\.").Count);
        }
    }

    public sealed class DeliverySmsRulesTests
    {
        [Fact]
        public void MissedStatusesSendTheLatestThatHasATemplateAndAnEarlierStatusSendsNothing()
        {
            using (var terminal = new Terminal())
            {
                // Only New and CookingCompleted have templates. The jump from Created to OnTheWay
                // passes CookingCompleted, so its text, cooked, is sent; the later step back to
                // Created sends nothing.
                var log = terminal.Play(terminal.Script(
                    "<ChangeToNewStatus>new @Model.Number</ChangeToNewStatus><ChangeToCookingCompletedStatus>cooked @Model.Number</ChangeToCookingCompletedStatus>",
                    "<Order Number='1' DeliveryStatus='Created' Phone='1' />",
                    "<Order Number='1' DeliveryStatus='OnTheWay' />",
                    "<Order Number='1' DeliveryStatus='Created' />"));

                Assert.Equal(new[] { "new 1", "cooked 1" }, Terminal.Sms(log, 1));
            }
        }

        [Fact]
        public void SentStatusAndSumsOutliveARestart()
        {
            using (var terminal = new Terminal())
            {
                const string settings = "<ChangeToNewStatus>new @Model.Number</ChangeToNewStatus><SumChange>sum @Model.Order.PercentageServicesSum</SumChange>";
                const string order = "<Order Number='1' DeliveryId='6f1c1b9e-7d5f-4c53-9a43-2b1f0e4a8d11' DeliveryStatus='Created' Phone='1' FullSum='500' ";

                // Both Plays run in the same Terminal, so the second starts with the data the
                // first left in the folder.
                var first = terminal.Play(terminal.Script(settings, order + "ResultSum='450' />"));
                // The repeated creation sends no second New text. The drop of ResultSum from 450
                // to 400 sends the sum text.
                var second = terminal.Play(terminal.Script(settings, order + "ResultSum='450' />", "<Order Number='1' ResultSum='400' />"));

                Assert.Equal(new[] { "new 1" }, Terminal.Sms(first, 1));
                Assert.Equal(new[] { "sum 400" }, Terminal.Sms(second, 1));
            }
        }
    }

    /// <summary>
    /// The template model the plugin builds from an order.
    /// </summary>
    public sealed class SmsTemplateModelTests : IClassFixture<SmsTemplateModelTests.Run>
    {
        /// <summary>
        /// Plays a single template that touches the customer, items, modifiers, payments and close
        /// time, and keeps the texts sent for order 1.
        /// </summary>
        public sealed class Run
        {
            public readonly string[] Sms;

            public Run()
            {
                using (var terminal = new Terminal())
                {
                    Sms = Terminal.Sms(terminal.Play(terminal.Script(
                        "<ChangeToNewStatus><![CDATA[@Model.Customer.Name: @foreach (var i in Model.Order.Items) {<text>@i.Product.Name @(i.Amount) [@(string.Join(\",\", i.Modifiers.Select(m => m.Name + \" \" + m.Amount)))]; </text>}prepay @Model.Order.PrepaySum, cash @Model.Order.Payments.Count(p => p.Type.IsCash), closed @Model.CloseTime.Value.Year]]></ChangeToNewStatus>",
                        @"<Order Number='1' DeliveryStatus='Created' Phone='1' FullSum='1000' ResultSum='1000' ConfirmTime='2020-01-01' DeliveryCloseTime='2021-01-01'>
                            <Client Name='Ann' />
                            <Items>
                              <CompoundItem Amount='3'>
                                <PrimaryComponent><Product Name='Pepperoni' /><Modifiers><ModifierItem Amount='3'><Product Name='Cheese' /></ModifierItem></Modifiers></PrimaryComponent>
                                <SecondaryComponent><Product Name='Hawaii' /></SecondaryComponent>
                                <CommonModifiers><ModifierItem Amount='3'><Product Name='Crust' /></ModifierItem></CommonModifiers>
                              </CompoundItem>
                              <ProductItem Amount='2'><Product Name='Cola' /><Modifiers><ModifierItem Amount='2'><Product Name='Ice' /></ModifierItem></Modifiers></ProductItem>
                            </Items>
                            <Payments>
                              <PaymentItem Sum='700'><Type Kind='Cash' /></PaymentItem>
                              <PaymentItem Sum='500'><Type Kind='Card' /></PaymentItem>
                            </Payments>
                          </Order>")), 1);
                }
            }
        }

        private readonly string sms;

        /// <summary>
        /// Assert.Single fails unless exactly one text was sent.
        /// </summary>
        public SmsTemplateModelTests(Run run) => sms = Assert.Single(run.Sms);

        [Fact]
        public void CompoundItemsSplitInHalvesWithTheirModifiersAndPaymentsBeyondTheSumArePrepay()
        {
            // The compound item's amount of 3 becomes 1.5 for each half, and its common modifier
            // is listed before the component's own. Payments of 700 and 500 make 1200 against a
            // result sum of 1000, leaving 200 as prepay. One payment is cash, and the year comes
            // from DeliveryCloseTime.
            Assert.EndsWith(": Pepperoni 1.5 [Crust 1,Cheese 2]; Hawaii 1.5 []; Cola 2 [Ice 2]; prepay 200, cash 1, closed 2021", sms);
        }
    }

    /// <summary>
    /// A terminal (a copy of FrontHost's output with its Plugins folder) in a temporary folder; it keeps
    /// its plugin data between runs.
    /// </summary>
    internal sealed class Terminal : IDisposable
    {
        /// <summary>
        /// CodeBase is a file URI, so LocalPath turns it into a folder path.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(Terminal).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// Climbs from the test output to the host's build folder and picks the same configuration
        /// folder name as this assembly's output, under net48.
        /// </summary>
        private static readonly string FrontHostBin = Path.Combine(Bin, "..", "..", "..", "..", "stubs", "FrontHost", "bin", new DirectoryInfo(Bin).Parent.Name, "net48");
        /// <summary>
        /// A GUID in the name gives each Terminal its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "DeliverySmsTest" + Guid.NewGuid().ToString("N"));

        public Terminal() => Copy(FrontHostBin, folder);

        /// <summary>
        /// Deletes the folder together with any plugin data and scripts the runs left there.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// The SMS texts the terminal sent for the delivery of that number, in order.
        /// </summary>
        public static string[] Sms(string log, int number)
        {
            // The closing parenthesis in the prefix keeps number 1 from matching delivery #101.
            var prefix = $" (delivery #{number}): ";
            // For a line such as 'SMS to X (delivery #1): new 1' this yields 'new 1'. TrimEnd
            // drops the carriage return left when CRLF output is split on line feeds.
            return log.Split('\n').Where(line => line.StartsWith("SMS to ") && line.Contains(prefix))
                .Select(line => line.Substring(line.IndexOf(prefix) + prefix.Length).TrimEnd('\r')).ToArray();
        }

        /// <summary>
        /// Writes delivery work: the starting templates, then the changes.
        /// </summary>
        public string Script(string templates, params string[] changes)
        {
            // Scripts sit inside the terminal folder, so Dispose removes them too.
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".xml");
            // The templates go into the Settings element, followed by the changes in the order
            // given.
            File.WriteAllText(path, $"<DeliveryScript><Settings>{templates}</Settings>{string.Concat(changes)}</DeliveryScript>");
            return path;
        }

        /// <summary>
        /// Runs the delivery SMS plugin in the terminal through the delivery work; returns the terminal's output.
        /// </summary>
        public string Play(string script)
        {
            // The script path is quoted so that a path containing spaces stays one argument.
            var start = new ProcessStartInfo("mono", $"FrontHost.exe Plugins/DeliverySms/Brarovo.Front.Api.DeliverySms.dll \"{script}\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to its end,
                // so a full pipe on either stream cannot block the process.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                // Waits at most 180000 ms, three minutes, and then requires exit code 0.
                Assert.True(process.WaitForExit(180000));
                Assert.Equal(0, process.ExitCode);
                // Error text is appended after all the output, so the order of lines between the
                // two streams is not kept.
                return output + error.Result;
            }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            // Any folder named PluginData, at any depth, is left out, so a new terminal starts
            // with no stored data.
            foreach (var directory in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) != "PluginData"))
                Copy(directory, Path.Combine(to, Path.GetFileName(directory)));
        }
    }
}
