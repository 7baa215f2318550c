/*
 * Imports an SREC location into the data model. ImportLocation first gets a message sink and a
 * data Access from the handle container. For each of the segment, memory, symbol and parameter
 * interfaces the data handler provides, it builds a cloned container holding a generator and a
 * relation accessor and passes it to that interface's ObjectBaseSet. It then opens the location as
 * a stream and passes a handle clone carrying the memory interface, plus extended flags, to
 * Tools.Srec.Import. Open and import failures are reported as messages instead of being rethrown.
 */
using System;
using System.Linq;
using System.IO;
using torneTec.EIF.Container;
using torneTec.EIF.Location;
using torneTec.EIF.Importer.Base;
using torneTec.EIF.Dataobject.Definitions;
using torneTec.EIF.Object;
using torneTec.EIF.Messages.Definitions;

using TorneTec.Hbc.Data;

namespace torneTec.EIF.Importer.SREC
{
    using Container = torneTec.EIF.Container.Container;

    /// <summary>
    /// Registers with the base importer under the identifier "torneTec.EIF.Importer.Srec".
    /// </summary>
    class Importer : torneTec.EIF.Importer.Base.Importer
    {
        /// <summary>
        /// Message sink, reassigned at the start of every ImportLocation call.
        /// </summary>
        private Interfaces.IFMessages iMessage = null;
        /// <summary>
        /// Mandatory... Constructor of the SREC importer.
        /// </summary>
        /// <param name="baseObject">Object identifier of this importer (automatically passed
        /// from Object model).</param>
        public Importer(object baseObject)
            : base("torneTec.EIF.Importer.Srec", baseObject)
        {
        }
        /// <summary>
        /// Imports location...
        /// </summary>
        /// <param name="handle">Container with interfaces pointed on handles and implementation
        /// objects.</param>
        /// <param name="location">Location to be imported.</param>
        /// <param name="flags">Flags for datahandling.</param>
        public override void ImportLocation(Container handle, Location.Location location, Container flags)
        {
            // Falls back to the default sink, so the error reports below still have a target when
            // the handle holds no message interface.
            iMessage = handle.Get<Interfaces.IFMessages>() ?? Interfaces.IFMessagesDefault;
            // Only used as a fallback source when the handle has no generator or relation accessor
            // registered under a given key.
            Access da = handle.Get<Access>();
            // Works on a clone so the caller's flags container is left untouched; only the SREC
            // import receives these extended flags.
            Container flagsToPass = flags.Clone();
            // Keeps whatever segment flags the caller set and ORs in FlagData and
            // NoFlaggingSize0Segment.
            flagsToPass.Add(flags.Get<torneTec.EIF.Dataobject.Definitions.Segment.Flags>() |
                torneTec.EIF.Dataobject.Definitions.Segment.Flags.FlagData |
                torneTec.EIF.Dataobject.Definitions.Segment.Flags.NoFlaggingSize0Segment);

            // Any of these interfaces may be null if the data handler does not offer it; the
            // matching setup block is then skipped.
            Dataobject.Definitions.Segment.ISegment iSegment = 
                this.DatahandlerObj.GetInterface<Dataobject.Definitions.Segment.ISegment>();
            Dataobject.Definitions.Memory.IMemory iMemory = 
                this.DatahandlerObj.GetInterface<Dataobject.Definitions.Memory.IMemory>();
            Dataobject.Definitions.Symbol.ISymbol iSymbol = 
                this.DatahandlerObj.GetInterface<Dataobject.Definitions.Symbol.ISymbol>();
            Dataobject.Definitions.Parameter.IParameter iParameter =
                this.DatahandlerObj.GetInterface<Dataobject.Definitions.Parameter.IParameter>();

            if (iSegment != null)
            {
                // -----------------
                // -- Segment
                // -----------------
                Container containerSegment = handle.Clone();
                // A generator registered in the handle under the segment key wins; otherwise the
                // data aspect creates one from the container being built.
                containerSegment.Add(typeof(IGenerator<IObjectBase>),
                    handle.Get<IGenerator<IObjectBase>>("torneTec_EIF_Segment")
                    ?? da.DataAspect.GetGenerator<IObjectBase>(
                        "torneTec_EIF_Segment", containerSegment));
                // Added after the generator, so the data aspect already sees the generator in
                // containerSegment when it builds a relation accessor.
                containerSegment.Add(typeof(IRelationAccessor),
                    handle.Get<IRelationAccessor>("torneTec_EIF_Segment")
                    ?? da.DataAspect.GetRelationAccessor(
                        "torneTec_EIF_Segment", containerSegment));
                // Receives the caller's original flags, not flagsToPass.
                iSegment.ObjectBaseSet(containerSegment, flags);
            }
            if (iMemory != null)
            {
                // -----------------
                // -- Memory
                // -----------------
                Container containerMemory = handle.Clone();
                // Same lookup-then-fallback pattern as for segments, using the memory key.
                containerMemory.Add(typeof(IGenerator<IObjectBase>),
                    handle.Get<IGenerator<IObjectBase>>("torneTec_EIF_Memory")
                    ?? da.DataAspect.GetGenerator<IObjectBase>(
                        "torneTec_EIF_Memory", containerMemory));
                containerMemory.Add(typeof(IRelationAccessor),
                    handle.Get<IRelationAccessor>("torneTec_EIF_Memory")
                    ?? da.DataAspect.GetRelationAccessor(
                        "torneTec_EIF_Memory", containerMemory));
                iMemory.ObjectBaseSet(containerMemory, flags);
            }
            if (iSymbol != null)
            {
                // -----------------
                // -- Symbol
                // -----------------
                Container containerSymbol = handle.Clone();
                // Same pattern for symbols, keyed by "torneTec_EIF_Symbol".
                containerSymbol.Add(typeof(IGenerator<IObjectBase>),
                    handle.Get<IGenerator<IObjectBase>>("torneTec_EIF_Symbol")
                    ?? da.DataAspect.GetGenerator<IObjectBase>(
                        "torneTec_EIF_Symbol", containerSymbol));
                containerSymbol.Add(typeof(IRelationAccessor),
                    handle.Get<IRelationAccessor>("torneTec_EIF_Symbol")
                    ?? da.DataAspect.GetRelationAccessor(
                        "torneTec_EIF_Symbol", containerSymbol));
                iSymbol.ObjectBaseSet(containerSymbol, flags);
            }
            if (iParameter != null)
            {
                // -----------------
                // -- Parameter
                // -----------------
                Container containerParam = handle.Clone();
                // Same pattern for parameters; note the key is "torneTec_EIF_Param".
                containerParam.Add(typeof(IGenerator<IObjectBase>),
                    handle.Get<IGenerator<IObjectBase>>("torneTec_EIF_Param")
                    ?? da.DataAspect.GetGenerator<IObjectBase>(
                        "torneTec_EIF_Param", containerParam));
                containerParam.Add(typeof(IRelationAccessor),
                    handle.Get<IRelationAccessor>("torneTec_EIF_Param")
                    ?? da.DataAspect.GetRelationAccessor(
                        "torneTec_EIF_Param", containerParam));
                iParameter.ObjectBaseSet(containerParam, flags);
            }
            // --------------------------
            // -- Call the import method
            try
            {
                // -- Add more interfaces available from other objects
                Container handle4dataimport = handle.Clone();
                // Gives the SREC reader access to the memory interface; the entry is added even if
                // iMemory is null.
                handle4dataimport.Add(typeof(Dataobject.Definitions.Memory.IMemory), iMemory);

                // The using block disposes the reader whether the import finishes or throws.
                using (StreamReader f = location.OpenStream(FileMode.Open))
                {
                    // A null stream is reported as an error and the method returns without
                    // throwing.
                    if (f == null)
                    {
                        iMessage.AddMessage(MessageType.ERROR, "torneTec.EIF.Importer.Srec",
                            "torneTec.EIF.Importer.Srec.ImportError",
                            "Not able to import '{0}'", location.GetLocation());
                        return;
                    }
                    // Parses the stream with the memory-aware handle and the extended flags;
                    // "codeData" is passed through as given.
                    Tools.Srec.Import(handle4dataimport, f, "codeData", flagsToPass);
                }
            }
            catch (Exception e)
            {
                // Any exception from opening or importing ends up here and the method returns
                // normally; callers learn of the failure only through the message sink.
                iMessage.AddMessage(MessageType.ERROR, "torneTec.EIF.Importer.Srec",
                    "torneTec.EIF.Importer.Srec.ImportError",
                            "Not able to import '{0}'", location.GetLocation());
                // Also writes the location and the exception text to the console, so the cause is
                // visible beyond the generic message.
                Console.WriteLine("Importer.Srec: Was not able to import srec location '{0}'",
                    location.GetLocation());
                Console.WriteLine("Importer.Srec: Error Message: '{0}'", e.Message);
            }
        }
    }
}
