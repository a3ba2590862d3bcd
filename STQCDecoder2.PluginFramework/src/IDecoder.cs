/*
 * Queries on the decoder: its version, version and plugin lists, actions keyed by Guid, and menu
 * hooks.
 */
using System;
using System.Collections.Generic;

namespace STQCDecoder2.PluginFramework
{
    public interface IDecoder
    {
        Version GetVersion();

        IEnumerable<string> GetVersions();

        IEnumerable<string> GetPlugins();

        Dictionary<Guid, ISequenceAction> GetActions();

        IEnumerable<IMenuHook> GetHooks();
    }
}
