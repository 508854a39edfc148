namespace Brarovo.Front.Api.DeliverySms.Extensions
{
    /// <summary>
    /// Its namespace is imported into every SMS template, so templates reach this namespace's helpers
    /// (In, NotIn, ReducedStringView, ...) by their short names.
    /// </summary>
    public static class SmsTemplatesHelper
    {
    }
}
