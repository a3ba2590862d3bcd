/*
 * Adds an awaitable Invoke that also receives a status handler for logging and a token to cancel
 * early.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace STQCDecoder2.PluginFramework
{
    public interface ISequenceActionAsync : ISequenceAction
    {
        Task<string> InvokeAsync(string sequence, string sequenceName, string setupArgument, DateTime? lastInvocation,
            IActionStatusHandler statusHandler, CancellationToken cancel);
    }
}
