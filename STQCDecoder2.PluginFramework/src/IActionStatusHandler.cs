/*
 * Status sink handed to InvokeAsync: it logs at a given or default level and supplies a template
 * formatter.
 */
namespace STQCDecoder2.PluginFramework
{
    public interface IActionStatusHandler
    {
        void Log(StatusLevel level, string message);

        void Log(string message);

        INotificationFormatter Formatter { get; }
    }
}
