/*
 * Action run on a sequence. It supplies a settings control and an Invoke that takes the sequence,
 * its name, a setup argument and an optional previous run time, and returns a string.
 */
using System;
using System.Windows.Forms;

namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceAction
    {
        string Name { get; }

        string Author { get; }

        string Description { get; }

        Control CreateActionControl();

        string Invoke(string sequence, string sequenceName, string setupArgument, DateTime? lastInvocation);
    }
}
