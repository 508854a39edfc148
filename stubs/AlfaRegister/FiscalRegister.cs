// Stand-in for the fiscal cash register (a device) that part 018's driver talks to over a serial
// port in the Alfa protocol. It answers frames as the driver writes and reads them and keeps the
// state a day at the till needs (session, open document, numbers, cash in drawer, session totals,
// documents not yet sent on, settings table, paper), so every answer is computed from what was
// done before. Listen() puts it behind a pseudo-terminal: Debian's socat makes the pair, links the
// port name the driver opens (COMn in the working directory) to it and carries the bytes to this
// object over a loopback TCP connection.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AlfaRegister
{
    public sealed class FiscalRegister : IDisposable
    {
        private const byte Stx = 0x02, Etx = 0x03, Enq = 0x05, Ack = 0x06, Separator = 0x1C;
        private const int NoError = 0x00, WrongState = 0x01, WrongCommand = 0x02, WrongParameter = 0x03,
            WrongPassword = 0x06, WrongCrc = 0x07, SessionOver24H = 0x0A, NegativeResult = 0x0E;
        private const int ServiceDocument = 1, Income = 2, IncomeReturn = 3, PayIn = 4, PayOut = 5, Outgo = 6,
            OutgoReturn = 7, Correction = 8;
        private const int PaymentNames = 0x20, PaymentTypes = 0x21;
        private static readonly Encoding Text = Encoding.GetEncoding(866);
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public string Password = "PIRI";
        public string SerialNumber = "00000000000000000000000000001234";
        public int Firmware = 4520;
        public string TaxpayerId = "7701234567";
        public string RegistrationNumber = "0000000001012345";
        /// <summary>What the register answers an enquiry with (ACK; a test may set NAK).</summary>
        public byte EnquiryAnswer = Ack;

        public bool SessionOpen { get; private set; }
        public int SessionNumber { get; private set; }
        public int NextDocumentNumber { get; private set; } = 1;
        public int NextReceiptNumber { get; private set; } = 1;
        public decimal CashInDrawer { get; private set; }
        public int DrawerOpenings { get; private set; }
        public int LastPacketId { get; private set; }
        /// <summary>What the register printed, one entry a line.</summary>
        public readonly List<string> Paper = new List<string>();
        /// <summary>The settings table by number and index; the payment slots live in it.</summary>
        public readonly Dictionary<string, string> Settings = new Dictionary<string, string>
        {
            { Key(PaymentNames, 0), "НАЛИЧНЫЕ" }, { Key(PaymentTypes, 0), "1" },
            { Key(PaymentNames, 1), "БЕЗНАЛИЧНЫЕ" }, { Key(PaymentTypes, 1), "2" },
            { Key(PaymentNames, 2), "ПРЕДОПЛАТА" }, { Key(PaymentTypes, 2), "3" },
            { Key(PaymentNames, 3), "КРЕДИТ" }, { Key(PaymentTypes, 3), "4" },
        };

        private DateTime sessionOpened;
        private Document document;
        private int taxation;
        private readonly Dictionary<int, decimal[]> totals = new Dictionary<int, decimal[]>();
        private readonly List<Tuple<int, DateTime>> unsent = new List<Tuple<int, DateTime>>();

        private TcpListener listener;
        private TcpClient client;
        private Process socat;
        private string link;

        private sealed class Document
        {
            public int Type, State, Section;
            public decimal Items, Sum;
            public decimal? Total;
            public readonly decimal[] Paid = new decimal[16];
        }

        private static string Key(int number, int index) => number + "/" + index;

        /// <summary>
        /// Makes the pseudo-terminal and its link (the port name the driver opens) and answers
        /// whatever arrives on it until Dispose.
        /// </summary>
        public void Listen(string portLink)
        {
            link = Path.GetFullPath(portLink);
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            File.Delete(link);
            var start = new ProcessStartInfo("socat", $"pty,raw,echo=0,link={link} tcp:127.0.0.1:{port}") { UseShellExecute = false };
            socat = Process.Start(start);
            var accept = listener.AcceptTcpClientAsync();
            if (!accept.Wait(10000))
                throw new IOException("socat made no pseudo-terminal at " + link);
            client = accept.Result;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            try { if (socat != null && !socat.HasExited) socat.Kill(); } catch (InvalidOperationException) { }
            client?.Close();
            listener?.Stop();
            if (link != null) File.Delete(link);
        }

        private void Serve()
        {
            var frame = new List<byte>();
            var buffer = new byte[512];
            try
            {
                var stream = client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (var i = 0; i < count; i++)
                    {
                        var b = buffer[i];
                        if (frame.Count == 0)
                        {
                            if (b == Enq) stream.WriteByte(EnquiryAnswer);
                            else if (b == Stx) frame.Add(b);
                            continue;
                        }
                        frame.Add(b);
                        var end = frame.IndexOf(Etx);
                        if (end < 0 || frame.Count < end + 3) continue;
                        var reply = Answer(frame.ToArray());
                        stream.Write(reply, 0, reply.Length);
                        frame.Clear();
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        private static string Crc(byte[] bytes, int from, int to)
        {
            byte xor = 0;
            for (var i = from; i <= to; i++) xor ^= bytes[i];
            return xor.ToString("X2");
        }

        /// <summary>
        /// Request: STX, password (4), packet id, command (2 hex), fields each ended by 0x1C, ETX,
        /// XOR of all after STX up to ETX (2 hex). Reply: STX, packet id, command, error code (2 hex),
        /// fields, ETX, XOR.
        /// </summary>
        private byte[] Answer(byte[] request)
        {
            var end = Array.IndexOf(request, Etx);
            var id = request[5];
            LastPacketId = id;
            var command = Text.GetString(request, 6, 2);
            var fields = new List<string>();
            for (int from = 8, to; (to = Array.IndexOf(request, Separator, from, end - from)) >= 0; from = to + 1)
                fields.Add(Text.GetString(request, from, to - from));
            int error;
            var data = new List<string>();
            if (Crc(request, 1, end) != Text.GetString(request, end + 1, 2)) error = WrongCrc;
            else if (Text.GetString(request, 1, 4) != Password) error = WrongPassword;
            else
            {
                int code;
                if (!int.TryParse(command, NumberStyles.HexNumber, Invariant, out code)) error = WrongCommand;
                else
                    lock (this)
                    {
                        try { error = Execute(code, fields, data); }
                        catch (FormatException) { error = WrongParameter; }
                        catch (ArgumentOutOfRangeException) { error = WrongParameter; }
                    }
            }
            var bytes = new List<byte> { Stx, id };
            bytes.AddRange(Text.GetBytes(command + error.ToString("X2")));
            foreach (var field in data)
            {
                bytes.AddRange(Text.GetBytes(field));
                bytes.Add(Separator);
            }
            bytes.Add(Etx);
            var array = bytes.ToArray();
            bytes.AddRange(Text.GetBytes(Crc(array, 1, array.Length - 1)));
            return bytes.ToArray();
        }

        private static int Int(string field) => field.Length == 0 ? 0 : int.Parse(field, Invariant);

        private static decimal Dec(string field) => field.Length == 0 ? 0m : decimal.Parse(field, NumberStyles.Number, Invariant);

        private static string Str(decimal value) => value.ToString("0.00", Invariant);

        private bool IsCheque => document != null && (document.Type == Income || document.Type == IncomeReturn || document.Type == Outgo || document.Type == OutgoReturn);

        private decimal[] Totals(int type)
        {
            decimal[] sums;
            if (!totals.TryGetValue(type, out sums)) totals[type] = sums = new decimal[5];
            return sums;
        }

        private void Fiscal()
        {
            unsent.Add(Tuple.Create(NextDocumentNumber, DateTime.Now));
        }

        private int Execute(int command, List<string> f, List<string> data)
        {
            switch (command)
            {
                case 0x01:
                    var request = Int(f[0]);
                    data.Add(f[0]);
                    if (request == 1) data.Add(SessionNumber.ToString(Invariant));
                    else if (request == 2) data.Add(NextReceiptNumber.ToString(Invariant));
                    else
                    {
                        var types = new Dictionary<int, int> { { 3, Income }, { 4, IncomeReturn }, { 9, Outgo }, { 10, OutgoReturn } };
                        if (!types.ContainsKey(request)) return WrongParameter;
                        data.AddRange(Totals(types[request]).Select(Str));
                    }
                    return NoError;
                case 0x02:
                    data.Add(f[0]);
                    switch (Int(f[0]))
                    {
                        case 1: data.Add(SerialNumber); break;
                        case 2: data.Add(Firmware.ToString(Invariant)); break;
                        case 3: data.Add(TaxpayerId); break;
                        case 4: data.Add(RegistrationNumber); break;
                        case 7: data.Add(Str(CashInDrawer)); break;
                        case 8: data.Add(NextDocumentNumber.ToString(Invariant)); break;
                        default: return WrongParameter;
                    }
                    return NoError;
                case 0x05:
                    var flags = 0x10 | (SessionOpen ? 0x04 : 0) | (SessionOpen && DateTime.Now - sessionOpened > TimeSpan.FromHours(24) ? 0x08 : 0);
                    data.Add(flags.ToString(Invariant));
                    data.Add((document == null ? 0 : document.State << 4 | document.Type).ToString(Invariant));
                    return NoError;
                case 0x11:
                    string value;
                    data.Add(Settings.TryGetValue(Key(Int(f[0]), Int(f[1])), out value) ? value : "");
                    return NoError;
                case 0x12:
                    Settings[Key(Int(f[0]), Int(f[1]))] = f[2];
                    return NoError;
                case 0x13:
                    data.Add(DateTime.Now.ToString("ddMMyy", Invariant));
                    data.Add(DateTime.Now.ToString("HHmmss", Invariant));
                    return NoError;
                case 0x20:
                    if (document != null) return WrongState;
                    Paper.Add($"X-ОТЧЕТ {f[0]} НАЛИЧНЫЕ {Str(CashInDrawer)}");
                    NextDocumentNumber++;
                    return NoError;
                case 0x21:
                    if (document != null || !SessionOpen) return WrongState;
                    Paper.Add($"Z-ОТЧЕТ {f[0]} СМЕНА {SessionNumber} НАЛИЧНЫЕ {Str(CashInDrawer)}");
                    Fiscal();
                    NextDocumentNumber++;
                    SessionOpen = false;
                    CashInDrawer = 0m;
                    totals.Clear();
                    return NoError;
                case 0x30:
                    var type = Int(f[0]);
                    if (document != null) return WrongState;
                    if (type < ServiceDocument || type > Correction) return WrongParameter;
                    if (type != ServiceDocument && !SessionOpen) return WrongState;
                    if (type != ServiceDocument && DateTime.Now - sessionOpened > TimeSpan.FromHours(24)) return SessionOver24H;
                    document = new Document { Type = type, State = 1, Section = Int(f[1]) };
                    return NoError;
                case 0x31:
                    if (document == null) return WrongState;
                    return Close(data);
                case 0x32:
                    if (document == null) return WrongState;
                    Paper.Add("ДОКУМЕНТ АННУЛИРОВАН");
                    document = null;
                    return NoError;
                case 0x40:
                    if (document == null) return WrongState;
                    Paper.Add($"[{Int(f[1])}] {f[0]}");
                    return NoError;
                case 0x41:
                    if (document == null) return WrongState;
                    if (Int(f[3]) == 2 && (f[4].Length < 12 || f[4].Length > 13 || !f[4].All(char.IsDigit))) return WrongParameter;
                    Paper.Add($"[ШК {Int(f[3])}] {f[4]}");
                    return NoError;
                case 0x42:
                    if (!IsCheque || document.State > 2) return WrongState;
                    var quantity = Dec(f[2]);
                    var price = Dec(f[3]);
                    if (quantity <= 0m || Int(f[4]) < 0 || Int(f[4]) > 5) return WrongParameter;
                    var sum = decimal.Round(quantity * price, 2, MidpointRounding.AwayFromZero);
                    document.Items += sum;
                    document.State = 2;
                    Paper.Add($"{f[0]} {quantity.ToString(Invariant)} x {Str(price)} = {Str(sum)} НДС{Int(f[4])}");
                    return NoError;
                case 0x47:
                case 0x49:
                    if (!IsCheque || document.State < 2) return WrongState;
                    var slot = Int(f[0]);
                    if (slot < 0 || slot > 15 || !Settings.ContainsKey(Key(PaymentNames, slot))) return WrongParameter;
                    if (command == 0x49)
                    {
                        var total = Dec(f[3]);
                        if (total > document.Items || document.Items - total >= 1m) return WrongParameter;
                        document.Total = total;
                    }
                    document.Paid[slot] += Dec(f[1]);
                    document.State = 3;
                    Paper.Add($"{Settings[Key(PaymentNames, slot)]} {Str(Dec(f[1]))}");
                    return NoError;
                case 0x48:
                    if (document == null || (document.Type != PayIn && document.Type != PayOut)) return WrongState;
                    var amount = Dec(f[1]);
                    if (amount <= 0m) return WrongParameter;
                    if (document.Type == PayOut && document.Sum + amount > CashInDrawer) return NegativeResult;
                    document.Sum += amount;
                    return NoError;
                case 0x54:
                    if (SessionOpen || document != null) return WrongState;
                    SessionOpen = true;
                    sessionOpened = DateTime.Now;
                    SessionNumber++;
                    NextReceiptNumber = 1;
                    Paper.Add($"ОТКРЫТИЕ СМЕНЫ {SessionNumber} {f[0]}");
                    Fiscal();
                    NextDocumentNumber++;
                    return NoError;
                case 0x55:
                    if (document == null) return WrongState;
                    if (Int(f[1]) < 1 || Int(f[1]) > 16 || Int(f[2]) < 0 || Int(f[2]) > 3 || f[3].Length == 0) return WrongParameter;
                    Paper.Add($"[QR {Int(f[1])}/{Int(f[2])}] {f[3]}");
                    return NoError;
                case 0x80:
                    DrawerOpenings++;
                    return NoError;
                case 0xB0:
                    var first = unsent.Count > 0 ? unsent[0] : Tuple.Create(0, DateTime.Now);
                    data.Add((unsent.Count > 0 ? 2 : 0).ToString(Invariant));
                    data.Add("0");
                    data.Add(unsent.Count.ToString(Invariant));
                    data.Add(first.Item1.ToString(Invariant));
                    data.Add(first.Item2.ToString("ddMMyy", Invariant));
                    data.Add(first.Item2.ToString("HHmmss", Invariant));
                    return NoError;
                case 0xB8:
                case 0xBD:
                    return IsCheque ? NoError : WrongState;
                case 0xB9:
                    if (document == null || document.Type != Correction) return WrongState;
                    var operation = Int(f[0]);
                    if (operation != 1 && operation != 3) return WrongParameter;
                    document.Sum = Dec(f[1]) * (operation == 1 ? 1 : -1);
                    document.Items = Dec(f[1]) + Dec(f[2]) + Dec(f[3]) + Dec(f[4]) + Dec(f[5]);
                    Paper.Add($"КОРРЕКЦИЯ {operation} {Str(document.Items)} НДС{Int(f[6])} {f[8]} {f[10]}");
                    return NoError;
                case 0xBF:
                    var system = Int(f[0]);
                    if (!new[] { 1, 2, 4, 8, 16, 32 }.Contains(system)) return WrongParameter;
                    taxation = system;
                    return NoError;
                default:
                    return NoError;
            }
        }

        /// <summary>
        /// Closes the open document: a cheque must be paid in full, change comes out of the cash
        /// paid; the drawer, the session totals by payment slot and the numbers move on.
        /// </summary>
        private int Close(List<string> data)
        {
            var cash = 0m;
            if (IsCheque)
            {
                var total = document.Total ?? document.Items;
                var paid = document.Paid.Sum();
                if (document.State < 3 || paid < total) return WrongState;
                var change = paid - total;
                if (change > document.Paid[0]) return WrongParameter;
                cash = document.Paid[0] - change;
                var sign = document.Type == Income || document.Type == OutgoReturn ? 1 : -1;
                if (CashInDrawer + sign * cash < 0m) return NegativeResult;
                cash *= sign;
                var sums = Totals(document.Type);
                for (var i = 0; i < sums.Length; i++) sums[i] += i == 0 ? document.Paid[0] - change : document.Paid[i];
                Paper.Add($"ИТОГ {Str(total)} СДАЧА {Str(change)} СНО {taxation}");
            }
            else if (document.Type == PayIn || document.Type == PayOut)
            {
                cash = document.Type == PayIn ? document.Sum : -document.Sum;
                Paper.Add((document.Type == PayIn ? "ВНЕСЕНИЕ " : "ВЫПЛАТА ") + Str(document.Sum));
            }
            else if (document.Type == Correction)
            {
                if (CashInDrawer + document.Sum < 0m) return NegativeResult;
                cash = document.Sum;
            }
            if (document.Type != ServiceDocument)
            {
                Fiscal();
                if (IsCheque || document.Type == Correction) NextReceiptNumber++;
            }
            CashInDrawer += cash;
            data.Add(NextDocumentNumber.ToString(Invariant));
            data.Add((NextReceiptNumber - 1).ToString(Invariant));
            NextDocumentNumber++;
            document = null;
            return NoError;
        }
    }
}
