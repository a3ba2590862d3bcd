/*
 * Announces a backup run with two lists of backup type codes, one of permitted types and one of
 * scheduled types. Both lists are stored as passed, not copied.
 */
using System;
using System.Collections.Generic;

namespace STQCDecoder2.PluginFramework.UserBackups
{
    public class BackupStartedEventArgs : EventArgs
    {
        public readonly IReadOnlyList<int> AllowedBackupTypes;
        public readonly IReadOnlyList<int> ScheduledBackupTypes;

        public BackupStartedEventArgs(IReadOnlyList<int> allowedBackupTypes, IReadOnlyList<int> scheduledBackupTypes)
        {
            AllowedBackupTypes = allowedBackupTypes;
            ScheduledBackupTypes = scheduledBackupTypes;
        }
    }
}
