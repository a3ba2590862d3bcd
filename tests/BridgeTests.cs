/*
 * Runs RTLSDRBridge.exe through Run, passing three environment variables that supply its receiver
 * list, its sample file and its log file. Each test then checks the bridge's output, exit code and
 * log. Every test makes its own temporary files, so the tests share only the constant device list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class BridgeTests
{
    /// <summary>
    /// Two receivers separated by a semicolon. Each has a name, manufacturer, product and serial,
    /// in the order the JSON listing reports them.
    /// </summary>
    private const string Two = "Generic RTL2832U,Realtek,RTL2838UHIDIR,00000001;Nooelec NESDR,Nooelec,NESDR SMArt,00000002";

    /// <summary>
    /// Null sample and log paths are passed as empty strings.
    /// </summary>
    private static Run Bridge(string args, string devices = Two, string iq = null, string log = null) =>
        Run.Exe("RTLSDRBridge.exe", args, env: new Dictionary<string, string>
            { ["RTLSDR_STUB_DEVICES"] = devices, ["RTLSDR_STUB_IQ"] = iq ?? "", ["RTLSDR_STUB_LOG"] = log ?? "" });

    [Fact]
    public void ListShowsEachReceiverOrSaysNoneFound()
    {
        Assert.Equal("0: Generic RTL2832U\n1: Nooelec NESDR\n", Bridge("--list").Text);
        // An empty device list gives the "none found" message rather than an empty listing.
        Assert.Equal("Nie wykryto RTL-SDR. Sprawdź USB i sterownik WinUSB.\n", Bridge("--list", "").Text);
    }

    [Fact]
    public void ListJsonCarriesTheUsbStrings()
    {
        var run = Bridge("--list-json");
        Assert.Equal(0, run.Code);
        Assert.Contains("{\"index\":1,\"name\":\"Nooelec NESDR\",\"manufacturer\":\"Nooelec\",\"product\":\"NESDR SMArt\",\"serial\":\"00000002\"}", run.Text);
    }

    [Fact]
    public void StreamsTheSamplesUntilTheyEnd()
    {
        string iq = Path.GetTempFileName(), log = Path.GetTempFileName();
        var samples = new byte[40000]; new Random(7).NextBytes(samples); File.WriteAllBytes(iq, samples);
        // The arguments are receiver index, frequency in Hz, ppm and gain. The log shows 19.7
        // recorded as gain=197, in tenths of a decibel, with mode=1 for a manual gain.
        var run = Bridge("0 100000000 0 19.7", iq: iq, log: log);
        Assert.Equal(samples, run.Stdout);
        // Every one of the 40000 bytes passes through unchanged. When the bytes run out, the
        // bridge reports the missing data and exits with 1.
        Assert.Equal("Brak danych USB", run.Stderr.Trim());
        Assert.Equal(1, run.Code);
        Assert.Equal("rate=240000 freq=100000000 ppm=0 mode=1 gain=197", File.ReadAllText(log).Trim());
    }

    [Fact]
    public void GainIsTheNearestStepTheEarlierOnATieAndAutoLeavesItToTheTuner()
    {
        string iq = Path.GetTempFileName(), log = Path.GetTempFileName();
        // A gain of 3.2 becomes 27, the nearest available step, and "auto" gives mode=0 with
        // gain=0. Both runs append to one log, so the lines come back in call order.
        Bridge("1 433920000 -3 3.2", iq: iq, log: log);
        Bridge("0 433920000 0 auto", iq: iq, log: log);
        Assert.Equal(new[] { "rate=240000 freq=433920000 ppm=-3 mode=1 gain=27", "rate=240000 freq=433920000 ppm=0 mode=0 gain=0" },
            File.ReadAllLines(log));
    }

    [Fact]
    public void FailuresNameTheirStep()
    {
        var run = Bridge("0 100000000");
        Assert.Equal("Wymagane: indeks częstotliwość_Hz ppm gain_lub_auto", run.Stderr.Trim());
        Assert.Equal(1, run.Code);
        Assert.Matches("^Częstotliwość: -[0-9]+$", Bridge("0 10000000 0 auto").Stderr.Trim());
        Assert.Matches("^Otwarcie odbiornika: -[0-9]+$", Bridge("2 100000000 0 auto").Stderr.Trim());
    }
}
