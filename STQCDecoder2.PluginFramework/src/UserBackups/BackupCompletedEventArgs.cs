/*
 * Immutable result of one backup run: success flag, backup type code and absolute file path, all
 * fixed at construction.
 */
using System;

namespace STQCDecoder2.PluginFramework.UserBackups
{
    public class BackupCompletedEventArgs : EventArgs
    {
        public readonly int BackupType;
        public readonly string AbsoluteFilePath;
        public readonly bool Success;

        public BackupCompletedEventArgs(bool success, int backupType, string absoluteFilePath)
        {
            Success = success;
            BackupType = backupType;
            AbsoluteFilePath = absoluteFilePath;
        }
    }
}
