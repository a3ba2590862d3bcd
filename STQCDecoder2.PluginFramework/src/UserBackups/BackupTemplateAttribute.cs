/*
 * Assembly attribute, repeatable, that declares one backup template: a numeric type, a file name,
 * a display name, and flags for restore, download and shutdown after restore. The constructor
 * accepts any values, so EnsureIsValid must be called to check them. ToString gives the label to
 * show.
 */
using System;
using System.IO;
using System.Linq;

namespace STQCDecoder2.PluginFramework.UserBackups
{
    /// <summary>Pozwala na wykorzystanie w STQCDecoder2.
    /// Używany tylko do oznaczenia szablonu pliku archiwalnego danych.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class BackupTemplateAttribute : Attribute
    {
        public int BackupType { get; }
        public string FileName { get; }
        public string DisplayName { get; }

        /// <summary>
        /// All three flags default to true, so a template opts out by setting them to false as
        /// named arguments.
        /// </summary>
        public bool ShutdownAfterRestore { get; set; } = true;
        public bool RestorePossible { get; set; } = true; 
        public bool DownloadPossible { get; set; } = true;

        public BackupTemplateAttribute(int backupType, string fileName, string displayName)
        {
            BackupType = backupType;
            FileName = fileName;
            DisplayName = displayName;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: a negative type, then a null or
        /// whitespace name, then a name containing any character from Path.GetInvalidFileNameChars.
        /// For example, "data.bak" passes, but "a/b" fails on the slash.
        /// </summary>
        public void EnsureIsValid()
        {
            if (BackupType < 0)
                throw new ArgumentOutOfRangeException("Kod szablonu kopii zapasowej nie może być ujemny.");
            if (string.IsNullOrWhiteSpace(FileName))
                throw new InvalidDataException("Nazwa pliku szablonu kopii zapasowej nie może być pusta.");
            if (Path.GetInvalidFileNameChars().Any(c => FileName.Contains(c)))
                throw new NotSupportedException("Nazwa pliku szablonu kopii zapasowej nie może zawierać znaków, które są niedozwolone w nazwie pliku.");
        }

        public override string ToString()
        {
            // Falls back to the file name when the display name is null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(DisplayName))
                return FileName;
            return DisplayName;
        }
    }
}
