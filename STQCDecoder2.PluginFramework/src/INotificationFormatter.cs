/*
 * Turns a message template into final text; IActionStatusHandler exposes one.
 */
namespace STQCDecoder2.PluginFramework
{
    public interface INotificationFormatter
    {
        string Format(string messageTemplate);
    }
}
