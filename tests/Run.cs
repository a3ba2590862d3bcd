/*
 * Starts a built program from out under mono with a UTF-8 locale, feeds its stdin, and collects
 * its exit code, raw stdout bytes and stderr text. Exe covers a plain run to the end. Start and
 * Finish let a caller interact with the process between starting it and collecting its results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>Starts a built program from out/ under Mono, as a user runs it.</summary>
internal class Run
{
    /// <summary>
    /// The out folder sits two levels above the folder holding the test binaries.
    /// </summary>
    public static readonly string Out = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "out"));

    public int Code;
    public byte[] Stdout;
    public string Stderr;
    /// <summary>
    /// Byte order marks are removed from the decoded text so that string comparisons match.
    /// </summary>
    public string Text => Encoding.UTF8.GetString(Stdout).Replace("\uFEFF", "");

    public static Process Start(string exe, string args, IDictionary<string, string> env = null)
    {
        var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardErrorEncoding = Encoding.UTF8,
        };
        // Set before the caller's variables, so a caller can still override it.
        info.EnvironmentVariables["LANG"] = "C.UTF-8";
        if (env != null) foreach (var e in env) info.EnvironmentVariables[e.Key] = e.Value;
        return Process.Start(info);
    }

    public static Run Exe(string name, string args, string input = "", IDictionary<string, string> env = null)
    {
        using (var p = Start(Path.Combine(Out, name), args, env))
        {
            var stderr = p.StandardError.ReadToEndAsync();
            // Closing stdin lets a program that reads to the end of its input finish.
            p.StandardInput.Write(input); p.StandardInput.Close();
            return Finish(p, stderr);
        }
    }

    public static Run Finish(Process p, System.Threading.Tasks.Task<string> stderr)
    {
        var stdout = new MemoryStream();
        // Stdout is read to its end before waiting, so a program writing more than the pipe can
        // hold is not stalled. After 60 seconds the process is killed and a TimeoutException is
        // thrown.
        p.StandardOutput.BaseStream.CopyTo(stdout);
        if (!p.WaitForExit(60000)) { p.Kill(); throw new TimeoutException(); }
        return new Run { Code = p.ExitCode, Stdout = stdout.ToArray(), Stderr = stderr.Result.Replace("\uFEFF", "") };
    }
}
