/*
 * Checks the plug-in framework's attributes directly and through the example program's printed
 * output. It covers the order of BackupTemplate's validity checks, its display text, and how the
 * sequence attributes parse their ids.
 */
using System;
using System.IO;
using STQCDecoder2.PluginFramework;
using STQCDecoder2.PluginFramework.UserBackups;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void ExampleReadsBackWhatItDeclares()
    {
        var run = Run.Exe("PluginFrameworkExample.exe", "");
        Assert.Equal(0, run.Code);
        Assert.Contains("Szablon 7: przyklad.bak", run.Text);
        Assert.Contains("Akcja: 5b1f0c1e-2d3a-4c5b-8e9f-0a1b2c3d4e5f", run.Text);
    }

    [Fact]
    public void BackupTemplateChecksTypeThenNameThenCharacters()
    {
        // Each case breaks only the first check it is meant to fail. A negative type throws even
        // though the name is also blank, which shows the type is checked before the name, and the
        // name before its characters.
        Assert.Throws<ArgumentOutOfRangeException>(() => new BackupTemplateAttribute(-1, " ", "").EnsureIsValid());
        Assert.Throws<InvalidDataException>(() => new BackupTemplateAttribute(1, " ", "x").EnsureIsValid());
        Assert.Throws<NotSupportedException>(() => new BackupTemplateAttribute(1, "a/b", "x").EnsureIsValid());
        new BackupTemplateAttribute(1, "data.bak", "x").EnsureIsValid();
    }

    [Fact]
    public void BackupTemplateShowsTheFileNameWhenTheDisplayNameIsBlank()
    {
        // A display name made only of whitespace counts as blank.
        Assert.Equal("data.bak", new BackupTemplateAttribute(1, "data.bak", " ").ToString());
        Assert.Equal("Dane", new BackupTemplateAttribute(1, "data.bak", "Dane").ToString());
    }

    [Fact]
    public void SequenceAttributesRefuseBadIds()
    {
        Assert.Throws<ArgumentNullException>(() => new SequenceSourceAttribute(Guid.NewGuid().ToString(), null));
        Assert.Throws<FormatException>(() => new SequenceActionAttribute("nie-guid"));
    }
}
