/*
 * Builds absolute URLs for the synchronize API from a host and port held by one lazily created
 * shared instance. UpdateBaseUri must run before GetUri, which otherwise throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Specialized;

using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
  public class SyncUrlHelperSingleton
  {
    public static readonly string CorrelationIdParam = "correlationId";
    public static readonly string LoginParam = "login";
    public static readonly string PasswordParam = "password";
    public static readonly string PosIdParam = "posId";
    public static readonly string ResponseValidTillParam = "responseValidTill";

    private static readonly string SyncControllerName = "synchronize";

    private Uri baseUri;

    /// <summary>
    /// Lazy with the default mode creates the instance once even when several threads read Instance
    /// at the same time.
    /// </summary>
    private static readonly Lazy<SyncUrlHelperSingleton> Lazy = new Lazy<SyncUrlHelperSingleton>(() => new SyncUrlHelperSingleton());

    private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SyncUrlHelperSingleton));

    private SyncUrlHelperSingleton()
    {
    }

    public static SyncUrlHelperSingleton Instance => Lazy.Value;

    public void UpdateBaseUri(string host, int port)
    {
      // Each call replaces the base URI for all callers, and a port of 0 becomes 9900.
      baseUri = new UriBuilder(host)
                {
                  Port = port == 0
                         ? 9900
                         : port
                }.Uri;
      Log.Info("Http sync base url was update: " + baseUri.AbsoluteUri);
    }

    public Uri GetUri(string controllerMethodName, NameValueCollection parameters = null)
    {
      return GetUri(controllerMethodName, parameters?.ToUrlString());
    }

    private Uri GetUri(string controllerMethodName, string requestParams)
    {
      if (baseUri == null)
        throw new InvalidOperationException("Base url was not set");

      // The query part is appended only when the parameter string is neither null nor empty.
      var urlResult = requestParams.IsNullOrEmpty()
                      ? $"/api/0/{SyncControllerName}/{controllerMethodName}"
                      : $"/api/0/{SyncControllerName}/{controllerMethodName}?{requestParams}";

      // Because the path starts with "/", it replaces any path that the base URI already has.
      return new Uri(baseUri, urlResult);
    }
  }
}
