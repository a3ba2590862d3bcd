/*
 * Accepts a sequence either as a raw string with a special flag or as a SequenceContext, and can
 * do so synchronously or as a Task; it also refreshes the special sequence names.
 */
using System.Threading.Tasks;

namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceReceiver
    {
        void InterpretSequence(string stqcSequenceStr, bool specialSequence = false);

        void InterpretSequence(SequenceContext sequence);

        Task InterpretSequenceAsync(string stqcSequenceStr, bool specialSequence = false);

        Task InterpretSequenceAsync(SequenceContext sequence);

        void UpdateSpecialSequenceNames();
    }
}
