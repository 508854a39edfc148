/*
 * Sends one request packet over a serial port and blocks until a complete response packet has been
 * parsed, cancellation is requested, or an I/O error occurs. Connect must succeed before
 * ExecuteCommand, because ExecuteCommand fails at once on a null or closed port. Received bytes
 * build up in a growing buffer, and after each read the whole buffer is handed to the response
 * deserializer. The deserializer returns null until a full frame is present. Serial I/O failures
 * become AlfaProtocolException with SerialAdapterError. Other exceptions pass through unchanged.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class AlfaProtocolSerialAdapter: IAlfaConnection
    {
        /// <summary>
        /// The port is also read from the cancellation callback, which runs on whichever thread
        /// cancels the token.
        /// </summary>
        private volatile SerialPort serialPort;
        private readonly string portName;
        private readonly int baudRate;

        private const int DefaultPortTimeout = 5000;
        private const int DataPollInterval = 10;

        public AlfaProtocolSerialAdapter(string portName, int baudRate)
        {
            this.portName = portName;
            this.baudRate = baudRate;
        }

        public bool Connected { get; private set; }

        public bool DebugMode { private get; set; }

        /// <summary>
        /// Does nothing when already connected. A port that throws while opening is reported as
        /// SerialAdapterError with the port name and the underlying message filled into
        /// Error_PortOpen.
        /// </summary>
        public void Connect()
        {
            if (Connected)
            {
                return;
            }

            try
            {
                serialPort = new SerialPort(portName, baudRate);
                serialPort.ReadTimeout = DefaultPortTimeout;
                serialPort.WriteTimeout = DefaultPortTimeout;
                serialPort.Open();

                Connected = serialPort.IsOpen;
                PluginContext.Log.InfoFormat("Serial port {0} opened", portName);
            }
            catch(Exception e)
            {
                TryDisconnect();

                if (e.IsSerialIoException())
                {
                    throw new AlfaProtocolException(AlfaProtocolResultCode.SerialAdapterError,
                        Resources.AlfaProtocolResources.Error_PortOpen, portName, e.Message);
                }

                throw;
            }
        }

        /// <summary>
        /// The loop has no deadline of its own. It ends only by returning a parsed response or by
        /// throwing, including the Timeout thrown when the token is cancelled.
        /// </summary>
        public TPacket ExecuteCommand<TPacket>(AlfaProtocolSendPacket packet, CancellationToken token)
            where TPacket : AlfaProtocolRespPacket, new()
        {
            if (serialPort == null || !serialPort.IsOpen)
            {
                throw new AlfaProtocolException(AlfaProtocolResultCode.SerialAdapterError);
            }

            // Clears unread input so leftover bytes from an earlier exchange are not parsed as
            // part of this reply.
            serialPort.DiscardInBuffer();

            var data = packet.SerializeBytes();

            if (DebugMode)
            {
                PluginContext.Log.InfoFormat("AlfaProtocol.SerializeBytes message serialized: {0}", data.GetHexString());
            }

            // Cancelling clears any unsent output. The wait below then sees the token's handle and
            // throws Timeout.
            using (token.Register(() => serialPort.DiscardOutBuffer()))
            {
                var dataSize = 0;
                var blockSize = 0x100;
                var recvBytes = new byte[blockSize];

                var dataReceivedEvent = new AutoResetEvent(false);
                SerialDataReceivedEventHandler dataReceivedEventHandler = null;
                try
                {
                    dataReceivedEventHandler =  (sender, args) =>
                    {
                        // End-of-file notifications are ignored, so only real character arrivals
                        // wake the wait.
                        if (args.EventType != SerialData.Eof)
                        {
                            dataReceivedEvent.Set();
                        }
                    };
                    serialPort.DataReceived += dataReceivedEventHandler;

                    try
                    {
                        serialPort.Write(data, 0, data.Length);
                    }
                    catch (Exception ex)
                    {
                        if (ex.IsSerialIoException())
                        {
                            PluginContext.Log.ErrorFormat("serialPort.Write threw an Exception: {0}", ex);
                            throw new AlfaProtocolException(AlfaProtocolResultCode.SerialAdapterError);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // A token cancelled while the write was running is reported as Timeout before
                    // any waiting starts.
                    if (token.IsCancellationRequested)
                    {
                        throw new AlfaProtocolException(AlfaProtocolResultCode.Timeout);
                    }

                    for (; ; )
                    {
                        var waitResult = WaitHandle.WaitAny(new WaitHandle[] { dataReceivedEvent, token.WaitHandle }, DataPollInterval);
                        // Mono never raises DataReceived, so every short wait also looks at the
                        // port's own count of received bytes.
                        if (waitResult == WaitHandle.WaitTimeout)
                        {
                            if (serialPort.BytesToRead == 0) continue;
                            waitResult = 0;
                        }
                        // Index 1 is the token's wait handle, so cancellation is reported as
                        // Timeout rather than as an OperationCanceledException.
                        if (waitResult == 1)
                        {
                            throw new AlfaProtocolException(AlfaProtocolResultCode.Timeout);
                        }
                        else if (waitResult != 0)
                        {
                            throw new AlfaProtocolException(AlfaProtocolResultCode.UnknownExceptionCode);
                        }

                        // Remembered before the read, because new bytes are appended starting at
                        // the current fill level.
                        var nextPosition = dataSize;
                        var availableBytes = serialPort.BytesToRead;
                        if (availableBytes == 0)
                        {
                            PluginContext.Log.ErrorFormat("serialPort.Read empty event fired, BytesToRead: {0} , {1}", 
                                serialPort.BytesToRead, availableBytes);
                        }
                        else
                        {
                            // Growth is by at least one 256-byte block and always leaves room for
                            // every available byte. For example, with 200 bytes held and 100
                            // arriving, 300 exceeds 256, so the buffer grows to max(512, 356) =
                            // 512.
                            if (dataSize + availableBytes > recvBytes.Length)
                            {
                                Array.Resize(ref recvBytes, Math.Max(recvBytes.Length + blockSize, recvBytes.Length + availableBytes));
                            }

                            try
                            {
                                // Read may return fewer bytes than requested, so only the count
                                // actually read is added.
                                dataSize += serialPort.Read(recvBytes, nextPosition, availableBytes);
                            }
                            catch (Exception ex)
                            {
                                if (ex.IsSerialIoException())
                                {
                                    PluginContext.Log.ErrorFormat("serialPort.Read threw an Exception: {0}", ex);
                                    throw new AlfaProtocolException(AlfaProtocolResultCode.SerialAdapterError);
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            // The buffer is passed by ref, so recvBytes may refer to a different
                            // array afterwards. A null result means the frame is not yet complete
                            // and the loop waits for more bytes.
                            var response = ParseResponse<TPacket>(ref recvBytes, packet, dataSize);
                            if (response != null)
                            {
                                // A device error code is logged as a warning but still returned to
                                // the caller rather than thrown.
                                if (response.ResultCode != DeviceResultCodeEnum.NoError)
                                {
                                    PluginContext.Log.WarnFormat("AlfaProtocol.ExecuteCommand Completed with code {0}",
                                        response.ResultCode);
                                }
                                else if (DebugMode)
                                {
                                    PluginContext.Log.InfoFormat("AlfaProtocol.ExecuteCommand Completed with code {0}",
                                        response.ResultCode);
                                }
                                return response;
                            }
                        }
                    }
                }
                finally
                {
                    // Detaches the handler so it cannot signal an event that belongs to a finished
                    // call.
                    serialPort.DataReceived -= dataReceivedEventHandler;
                    serialPort.DiscardOutBuffer();
                }
            }
        }

        public void Dispose()
        {
            TryDisconnect();
        }

        private TPacket ParseResponse<TPacket>(ref byte[] recvBytes, AlfaProtocolSendPacket packet,  int dataSize) 
            where TPacket : AlfaProtocolRespPacket, new()
        {
            return AlfaProtocolRespPacket.DeserializePacket<TPacket>(ref recvBytes, packet, dataSize, DebugMode);
        }

        /// <summary>
        /// Does nothing unless Connected is true. A failing Close is logged and swallowed, which
        /// leaves Connected set.
        /// </summary>
        private void TryDisconnect()
        {
            if (!Connected)
                return;
            try
            {
                serialPort?.Close();
                Connected = false;
                PluginContext.Log.InfoFormat("Serial port {0} closed", portName);
            }
            catch (Exception e)
            {
                PluginContext.Log.ErrorFormat("Failed to close serial port {0}: {1}", portName, e.Message);
            }
        }
    }
}
