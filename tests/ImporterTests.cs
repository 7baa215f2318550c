/*
 * Runs the SREC importer through the stubs: each test builds it by reflection around a fresh
 * Datahandler, imports a temporary file, then checks what the handler recorded. Blocks keeps each
 * Write and Handles each ObjectBaseSet container in call order, and an IFMessages added to the
 * handle receives the error reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.EIF.Container;
using torneTec.EIF.Dataobject;
using torneTec.EIF.Dataobject.Definitions.Segment;
using torneTec.EIF.Location;
using torneTec.EIF.Messages.Definitions;
using torneTec.EIF.Object;
using TorneTec.Hbc.Data;
using Xunit;

public class ImporterTests
{
    private class Sink : Interfaces.IFMessages
    {
        public List<string> Errors { get; } = new List<string>();

        public void AddMessage(MessageType type, string source, string id, string format, params object[] args)
        {
            Errors.Add(type + " " + string.Format(format, args));
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so each test starts with an empty handler and
    /// handle.
    /// </summary>
    private readonly Datahandler datahandler = new Datahandler();
    private readonly Container handle = new Container();

    public ImporterTests()
    {
        handle.Add(new Access());
    }

    // Creates the importer as the object model does and imports a temporary file holding the
    // lines, or a missing file when lines is null.
    private string Import(Container flags, params string[] lines)
    {
        string path = Path.GetTempFileName();
        // GetTempFileName creates the file, so null lines delete it again to give the path of a
        // missing file.
        if (lines == null)
        {
            File.Delete(path);
        }
        else
        {
            File.WriteAllLines(path, lines);
        }
        var importer = (torneTec.EIF.Importer.Base.Importer)Activator.CreateInstance(
            Type.GetType("torneTec.EIF.Importer.SREC.Importer, SrecImporter"), datahandler);
        importer.ImportLocation(handle, new Location(path), flags);
        // File.Delete does not throw on a file that is already gone, and the path is returned so a
        // test can build the expected error text.
        File.Delete(path);
        return path;
    }

    [Fact]
    public void ImportWritesDataRecordsIntoCodeData()
    {
        Container flags = new Container();
        // S0, S9 and the blank line write nothing, so three blocks result; the S1 checksum is
        // 06+10+00+48+65+6C = 0x12F, whose low byte 2F inverted gives D0.
        Import(flags, "S00600004844521B", "S106100048656CD0", "S20601234501028D", "",
            "S30680000000FF7A", "S9030000FC");

        Assert.Equal(new[] { 0x1000u, 0x012345u, 0x80000000u }, datahandler.Blocks.ConvertAll(b => b.Address));
        Assert.Equal(new[] { "48-65-6C", "01-02", "FF" },
            datahandler.Blocks.ConvertAll(b => BitConverter.ToString(b.Data)));
        Assert.All(datahandler.Blocks, b =>
        {
            Assert.Equal("codeData", b.Area);
            Assert.Equal(Flags.FlagData | Flags.NoFlaggingSize0Segment, b.Flags.Get<Flags>());
        });
        // The caller's flags still give 0, so both flags were set on a container other than the
        // one passed in.
        Assert.Equal((Flags)0, flags.Get<Flags>());
    }

    [Fact]
    public void HandlersGetTheRegisteredGeneratorBeforeTheDataAspects()
    {
        IGenerator<IObjectBase> segmentGenerator = new Access().DataAspect.GetGenerator<IObjectBase>(null, null);
        handle.Add(segmentGenerator, "torneTec_EIF_Segment");
        Import(new Container(), "S9030000FC");

        // Get without a name reads only the unnamed key, so the first handle must hold the
        // generator registered as torneTec_EIF_Segment under that key.
        var generators = datahandler.Handles.ConvertAll(h => h.Get<IGenerator<IObjectBase>>());
        Assert.Equal(4, generators.Count);
        Assert.Same(segmentGenerator, generators[0]);
        Assert.All(generators.GetRange(1, 3), g => Assert.NotNull(g));
        Assert.Equal(4, generators.Distinct().Count());
    }

    /// <summary>
    /// The cases are a missing file, a wrong checksum, a count byte of 07 over six following bytes,
    /// and a line not starting with S.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("S106100048656CD1")]
    [InlineData("S107100048656CCF")]
    [InlineData("X106100048656CD0")]
    public void FailedImportIsReportedAsOneError(string line)
    {
        Sink sink = new Sink();
        handle.Add<Interfaces.IFMessages>(sink);
        string path = Import(new Container(), line == null ? null : new[] { line });

        Assert.Equal(new[] { $"ERROR Not able to import '{path}'" }, sink.Errors);
        Assert.Empty(datahandler.Blocks);
    }
}
