/*
 * Announces a restore with the backup type codes being restored and whether a shutdown follows.
 * The list is stored as passed, not copied.
 */
using System.Collections.Generic;

namespace STQCDecoder2.PluginFramework.UserBackups
{
    public class RestoreStartedEventArgs
    {
        public readonly bool ShutdownPending;
        public readonly IReadOnlyList<int> RestoredBackupTypes;

        public RestoreStartedEventArgs(IReadOnlyList<int> restoredBackupTypes, bool shutdownPending)
        {
            RestoredBackupTypes = restoredBackupTypes;
            ShutdownPending = shutdownPending;
        }
    }
}
