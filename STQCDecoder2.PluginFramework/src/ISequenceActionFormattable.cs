/*
 * Adds an Invoke overload that takes a notification formatter in place of the sequence name.
 */
using System;

namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceActionFormattable : ISequenceAction
    {
        string Invoke(string sequence, INotificationFormatter formatter, string setupArgument, DateTime? lastInvocation);
    }
}
