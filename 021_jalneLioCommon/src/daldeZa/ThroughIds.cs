using System.Threading;

namespace daldeZa.Common
{
    /// <summary>
    /// The X-Unique-Id of the request being served, set by the host for the current call flow (null when none).
    /// </summary>
    public static class ThroughXUniqueId
    {
        private static readonly AsyncLocal<string> Current = new AsyncLocal<string>();

        public static string XUniqueId
        {
            get => Current.Value;
            set => Current.Value = value;
        }
    }

    /// <summary>
    /// The correlation id of the request being served, set by the host for the current call flow (null when none).
    /// </summary>
    public static class ThroughCorrelationId
    {
        private static readonly AsyncLocal<string> Current = new AsyncLocal<string>();

        public static string CorrelationId
        {
            get => Current.Value;
            set => Current.Value = value;
        }
    }
}
