// Stands in for the RazorEngine library (not served here): text that templates write without encoding it again.
namespace RazorEngine.Text
{
    public interface IEncodedString
    {
        string ToEncodedString();
    }

    /// <summary>
    /// A value that templates write as it is (no HTML encoding).
    /// </summary>
    public class RawString : IEncodedString
    {
        private readonly string value;

        public RawString(string value)
        {
            this.value = value;
        }

        public string ToEncodedString()
        {
            return value ?? string.Empty;
        }

        public override string ToString()
        {
            return ToEncodedString();
        }
    }
}
