namespace jalneLio.Common.Logging
{
    public interface ILog
    {
        void Info(object message);
    }
}
