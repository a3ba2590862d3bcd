/*
 * Immutable outcome of a restore, with a success flag, backup type code and absolute file path in
 * the same form as the backup-completed arguments.
 */
using System;

namespace STQCDecoder2.PluginFramework.UserBackups
{
    public class RestoreCompletedEventArgs : EventArgs
    {
        public readonly bool Success;
        public readonly int BackupType;
        public readonly string AbsoluteFilePath;

        public RestoreCompletedEventArgs(bool success, int backupType, string absoluteFilePath)
        {
            Success = success;
            BackupType = backupType;
            AbsoluteFilePath = absoluteFilePath;
        }
    }
}
