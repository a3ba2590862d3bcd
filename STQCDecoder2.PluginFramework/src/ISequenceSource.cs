/*
 * Begin hands the source a receiver and Stop ends it; the dictionary gives names for special
 * sequences.
 */
using System.Collections.Generic;

namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceSource
    {
        Dictionary<string, string> SpecialSequenceNames { get; }

        void Begin(ISequenceReceiver receiver);

        void Stop();
    }
}
