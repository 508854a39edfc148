/*
 * Prints two wire forms to the console and returns 0: an SMS request serialized to JSON by
 * Json.NET, and the Female value of the guest sex type serialized to XML by
 * DataContractSerializer.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using NotificationService.Contracts.Data;
using NotificationService.Contracts.Data.Notification;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

namespace Examples
{
    /// <summary>
    /// contracts: writes an SMS request (Json.NET) and a guest's sex (DataContract) in their wire form.
    /// </summary>
    public static class ContractsExample
    {
        public static int Run(string[] args)
        {
            var request = new SmsRequest
            {
                Data = new SmsDataDto { MessageId = Guid.Empty, Provider = "sms", Address = "+70000000000", Subject = "Hello" }
            };
            Console.WriteLine(JsonConvert.SerializeObject(request));
            Console.WriteLine(ToDataContract(Sex.Female));
            return 0;
        }

        public static string ToDataContract<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                // The serializer is built for the static type T, so the value is written under
                // that type's contract.
                new DataContractSerializer(typeof(T)).WriteObject(stream, value);
                // ToArray copies the whole written buffer whatever the stream position is, so the
                // bytes can be decoded as UTF-8 while the stream is still open.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
