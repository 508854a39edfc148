/*
 * Checks the wire form of several contract types: DataContract XML from
 * ContractsExample.ToDataContract and JSON from Newtonsoft.Json.
 */
using System;
using Examples;
using jalneLio.Service.Contracts.Data.CompanyExport;
using Newtonsoft.Json;
using NotificationService.Contracts.Data;
using NotificationService.Contracts.Data.Common;
using NotificationService.Contracts.Data.Notification;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Xunit;

namespace Tests.Contracts
{
    public class WireFormTests
    {
        [Fact]
        public void GuestSexSerializesByName()
        {
            // Enum values go out as their names, not their numbers.
            Assert.EndsWith(">Male</sex>", ContractsExample.ToDataContract(Sex.Male));
            Assert.EndsWith(">NotSpecified</sex>", ContractsExample.ToDataContract(Sex.NotSpecified));
            // The first constructor argument appears as the importServerName element.
            Assert.Contains(">srv</importServerName>", ContractsExample.ToDataContract(new StartCompanyExportRequest("srv", "1")));
        }

        [Fact]
        public void NotificationRequestsUseJsonNames()
        {
            var push = new TransactionPushRequest { Data = new TransactionPushDataDto() };
            Assert.StartsWith("{\"data\":{", JsonConvert.SerializeObject(push));

            // The status string maps back to the enum member by name.
            var status = JsonConvert.DeserializeObject<StatusRequestResult>("{\"messageId\":\"" + Guid.Empty + "\",\"status\":\"Delivered\"}");
            Assert.Equal(SendResult.Delivered, status.Status);
            // A null id is written out as null rather than left out.
            Assert.Contains("\"id\":null", JsonConvert.SerializeObject(new SmsRequest { Data = new SmsDataDto() }));
        }
    }
}
