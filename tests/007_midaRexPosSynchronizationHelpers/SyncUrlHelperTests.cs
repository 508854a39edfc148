/*
 * Tests how the shared SyncUrlHelperSingleton builds synchronization URLs. It checks the default
 * port 9900 when the port is 0, escaping of query values, a method with no query, and a later
 * UpdateBaseUri changing the port.
 */
using System.Collections.Specialized;
using midaRex.Pos.Synchronization.Helpers;
using Xunit;

namespace Tests.Sync
{
    public class SyncUrlHelperTests
    {
        [Fact]
        public void BuildsMethodUrlWithEscapedQueryAndDefaultPort()
        {
            var helper = SyncUrlHelperSingleton.Instance;
            // The instance is shared, so the base URI must be set here before building URLs; port
            // 0 means the default 9900.
            helper.UpdateBaseUri("pos.local", 0);

            var uri = helper.GetUri("getGuests", new NameValueCollection { { SyncUrlHelperSingleton.PosIdParam, "7" }, { SyncUrlHelperSingleton.LoginParam, "a b&c" } });

            // The space in the login becomes %20 and the ampersand %26, so it cannot split the
            // query.
            Assert.Equal("http://pos.local:9900/api/0/synchronize/getGuests?posId=7&login=a%20b%26c", uri.AbsoluteUri);
            Assert.Equal("http://pos.local:9900/api/0/synchronize/ping", helper.GetUri("ping").AbsoluteUri);

            helper.UpdateBaseUri("pos.local", 8080);
            Assert.Equal(8080, helper.GetUri("ping").Port);
        }
    }
}
