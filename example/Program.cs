// Does the host's part and no more: creates the SREC importer, imports each file named on the command line, prints the blocks written.
using System;
using torneTec.EIF.Container;
using torneTec.EIF.Dataobject;
using torneTec.EIF.Location;
using TorneTec.Hbc.Data;

Datahandler datahandler = new Datahandler();
var importer = (torneTec.EIF.Importer.Base.Importer)Activator.CreateInstance(
    Type.GetType("torneTec.EIF.Importer.SREC.Importer, SrecImporter"), datahandler);
// No IFMessages in the handle: failures go to the default sink on the console.
Container handle = new Container();
handle.Add(new Access());
foreach (string path in args)
{
    importer.ImportLocation(handle, new Location(path), new Container());
}
foreach (var block in datahandler.Blocks)
{
    Console.WriteLine($"{block.Area} {block.Address:X8}: {BitConverter.ToString(block.Data)}");
}
