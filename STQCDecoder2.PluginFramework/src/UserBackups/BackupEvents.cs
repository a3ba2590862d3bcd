/*
 * Static hub that broadcasts backup and restore progress. Any code can subscribe to the public
 * events, but only this assembly can raise them through the internal FireEvent overloads, one per
 * argument type. Because the events are static, handlers stay attached until removed.
 */
namespace STQCDecoder2.PluginFramework.UserBackups
{
    public delegate void BackupStartedEventHandler(object source, BackupStartedEventArgs e);

    public delegate void BackupCompletedEventHandler(object source, BackupCompletedEventArgs e);

    public delegate void RestoreStartedEventHandler(object source, RestoreStartedEventArgs e);

    public delegate void RestoreCompletedEventHandler(object source, RestoreCompletedEventArgs e);

    public static class BackupEvents
    {
        public static event BackupStartedEventHandler OnBackupStarted;
        /// <summary>
        /// The null-conditional invoke makes firing with no subscribers do nothing; the sender is
        /// always null, so handlers must read everything from e.
        /// </summary>
        internal static void FireEvent(BackupStartedEventArgs e) => OnBackupStarted?.Invoke(null, e);

        public static event BackupCompletedEventHandler OnBackupCompleted;
        internal static void FireEvent(BackupCompletedEventArgs e) => OnBackupCompleted?.Invoke(null, e);

        public static event RestoreStartedEventHandler OnRestoreStarted;
        internal static void FireEvent(RestoreStartedEventArgs e) => OnRestoreStarted?.Invoke(null, e);

        public static event RestoreCompletedEventHandler OnRestoreCompleted;
        internal static void FireEvent(RestoreCompletedEventArgs e) => OnRestoreCompleted?.Invoke(null, e);
    }
}
