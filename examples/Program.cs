/*
 * Shows the plug-in framework's public helpers as a plug-in author uses them: a backup template
 * declared on the assembly, action and source ids on classes, a sequence context with a variable,
 * a plug-in exception, and a subscription to the backup events that the decoder raises.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using STQCDecoder2.PluginFramework;
using STQCDecoder2.PluginFramework.UserBackups;

[assembly: BackupTemplate(7, "przyklad.bak", "", DownloadPossible = false)]

[SequenceAction("5b1f0c1e-2d3a-4c5b-8e9f-0a1b2c3d4e5f")]
[SequenceSource("9d8c7b6a-5f4e-4d3c-a2b1-0f1e2d3c4b5a", "Przykładowe źródło", Author = "Przykład")]
internal class ExamplePlugin
{
    private static void Main()
    {
        foreach (var template in Assembly.GetExecutingAssembly().GetCustomAttributes<BackupTemplateAttribute>())
        {
            template.EnsureIsValid();
            Console.WriteLine("Szablon " + template.BackupType + ": " + template + ", pobieranie: " + template.DownloadPossible);
        }
        Console.WriteLine("Akcja: " + typeof(ExamplePlugin).GetCustomAttribute<SequenceActionAttribute>().ActionId);
        var source = typeof(ExamplePlugin).GetCustomAttribute<SequenceSourceAttribute>();
        Console.WriteLine("Źródło: " + source.SourceId + " " + source.Name + " (" + source.Author + ")");

        var context = new SequenceContext("1234", true, new Dictionary<string, Func<string>> { ["czas"] = () => DateTime.Now.ToString("t") });
        Console.WriteLine("Sekwencja " + context.Sequence + (context.IsSpecial ? " (specjalna)" : "") + ", czas: " + context.Variables["czas"]());

        try { throw new PluginException("Błąd wtyczki", new TimeoutException()); }
        catch (PluginException e) { Console.WriteLine("Złapano: " + e.Message + " / " + e.InnerException.GetType().Name); }

        BackupEvents.OnBackupCompleted += (sender, e) => Console.WriteLine("Kopia " + e.BackupType + ": " + e.AbsoluteFilePath);
        Console.WriteLine("Zasubskrybowano BackupEvents.OnBackupCompleted; zdarzenia wysyła dekoder.");
    }
}
