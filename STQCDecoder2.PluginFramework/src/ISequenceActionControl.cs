/*
 * Exposes the setup argument string that an action's settings control reads and writes.
 */
namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceActionControl
    {
        string Argument { get; set; }
    }
}
