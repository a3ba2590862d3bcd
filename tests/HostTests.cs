/*
 * Drives PASOSPHost.exe by verb and stdin, where each input value is one Base64 line of UTF-8
 * text. It checks the exit codes: 0 for success, 1 for a failed step, 2 for a bad command line and
 * 3 for a cancelled form. Sent notifications are found in the history file that the plug-in
 * appends to in the output folder. The configure form is driven with real keystrokes through
 * xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

public class HostTests
{
    private static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
    private static string History => File.ReadAllText(Path.Combine(Run.Out, "PASOSP-historia.txt"));

    private static Run Host(string args, string input = "") => Run.Exe("PASOSPHost.exe", args, input);

    [Fact]
    public void AnythingButOneKnownVerbExitsWithTwo()
    {
        Assert.Equal(2, Host("").Code);
        Assert.Equal(2, Host("wyslij").Code);
        // A known verb followed by another word is refused just like an unknown verb.
        Assert.Equal(2, Host("send inspect").Code);
    }

    [Fact]
    public void InspectChecksTheMetadata()
    {
        var run = Host("inspect");
        Assert.Equal(0, run.Code);
        Assert.Contains("PASOSP: metadane interfejsu zgodne", run.Text);
    }

    [Fact]
    public void ConfigureCheckBuildsTheForm()
    {
        var run = Host("configure-check", B64("jednostka=JRG1") + "\n");
        Assert.Equal(0, run.Code);
        Assert.Contains("PASOSP: formularz konfiguracji gotowy", run.Text);
    }

    private static Run Configure(params string[] keys)
    {
        // Stderr is read in the background before anything is written, so a full error pipe cannot
        // stall the host while the test waits for the window.
        using (var p = Run.Start(Path.Combine(Run.Out, "PASOSPHost.exe"), "configure"))
        {
            var stderr = p.StandardError.ReadToEndAsync();
            p.StandardInput.WriteLine(B64("jednostka=JRG1")); p.StandardInput.Flush();
            string window = "";
            // Polls every half second, up to 60 times (30 seconds), until a window whose title
            // matches the pattern appears, and uses the first match.
            for (int i = 0; i < 60 && window == ""; i++)
            {
                Thread.Sleep(500);
                window = Xdotool("search --name \"^Alarm Stra.*konfiguracja PASOSP$\"").Split('\n')[0];
            }
            // Each key string is an xdotool command, run after focusing the window so that the
            // keystrokes reach the form.
            foreach (var key in keys) Xdotool("windowfocus --sync " + window + " " + key);
            return Run.Finish(p, stderr);
        }
    }

    private static string Xdotool(string args)
    {
        using (var x = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true }))
        {
            string output = x.StandardOutput.ReadToEnd().Trim(); x.WaitForExit(); return output;
        }
    }

    [Fact]
    public void ConfigureSavesTheEditedSettingsOnEnter()
    {
        // End moves the caret past the loaded setting, so ";PL" is appended to it. Enter then
        // saves, and the host prints the new value as Base64 after "ARG:".
        var run = Configure("key End", "type ';PL'", "key Return");
        Assert.Equal(0, run.Code);
        Assert.Equal("ARG:" + B64("jednostka=JRG1;PL"), run.Text.Trim());
    }

    [Fact]
    public void ConfigureCancelsOnEscape()
    {
        var run = Configure("key Escape");
        Assert.Equal(3, run.Code);
        Assert.DoesNotContain("ARG:", run.Text);
    }

    [Fact]
    public void SendNotifiesThroughThePlugIn()
    {
        // The history file grows across runs, so a fresh GUID in the title lets the check match
        // only this run's line.
        string title = "Alarm " + Guid.NewGuid();
        var run = Host("send", B64(title) + "\n" + B64("Pożar budynku") + "\n" + B64("jednostka=JRG1") + "\n");
        Assert.Equal(0, run.Code);
        Assert.Contains("Zakończono wywołanie wtyczki", run.Text);
        Assert.Contains(title + "\tPożar budynku\tjednostka=JRG1\t", History);
    }

    [Fact]
    public void FailuresExitWithOneAndNameTheirStep()
    {
        string title = "Alarm " + Guid.NewGuid();
        // The third line is valid Base64, yet the host reports an InvalidOperationException at the
        // action step, and no line with this title reaches the history.
        var run = Host("send", B64(title) + "\n" + B64("opis") + "\nIA==\n");
        Assert.Equal(1, run.Code);
        Assert.StartsWith("PASOSP [action]: InvalidOperationException", run.Stderr);
        Assert.DoesNotContain(title, File.Exists(Path.Combine(Run.Out, "PASOSP-historia.txt")) ? History : "");

        // Input that is not valid Base64 also ends with exit code 1.
        Assert.Equal(1, Host("send", "nie*base64\n\n\n").Code);

        string bare = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(bare);
        // Only the host and the framework are copied, so loading the plug-in fails at the load
        // step.
        foreach (var file in new[] { "PASOSPHost.exe", "STQCDecoder2.PluginFramework.dll" }) File.Copy(Path.Combine(Run.Out, file), Path.Combine(bare, file));
        run = Run.Exe(Path.Combine(bare, "PASOSPHost.exe"), "send");
        Assert.Equal(1, run.Code);
        Assert.StartsWith("PASOSP [load]: FileNotFoundException", run.Stderr);
    }
}
