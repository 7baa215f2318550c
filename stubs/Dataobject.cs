// Stand-in for the host framework's data objects: the handler definitions and one data handler
// that implements them all and keeps what it is given.
using System;
using System.Collections.Generic;

namespace torneTec.EIF.Dataobject
{
    using Container = torneTec.EIF.Container.Container;

    namespace Definitions.Segment
    {
        [Flags]
        public enum Flags
        {
            FlagData = 1,
            NoFlaggingSize0Segment = 2
        }

        public interface ISegment
        {
            void ObjectBaseSet(Container handle, Container flags);
        }
    }

    namespace Definitions.Memory
    {
        public interface IMemory
        {
            void ObjectBaseSet(Container handle, Container flags);
            void Write(string area, uint address, byte[] data, Container flags);
        }
    }

    namespace Definitions.Symbol
    {
        public interface ISymbol
        {
            void ObjectBaseSet(Container handle, Container flags);
        }
    }

    namespace Definitions.Parameter
    {
        public interface IParameter
        {
            void ObjectBaseSet(Container handle, Container flags);
        }
    }

    public class Datahandler : Definitions.Segment.ISegment, Definitions.Memory.IMemory,
        Definitions.Symbol.ISymbol, Definitions.Parameter.IParameter
    {
        /// <summary>
        /// The containers that ObjectBaseSet got, in call order.
        /// </summary>
        public List<Container> Handles { get; } = new();

        public List<(string Area, uint Address, byte[] Data, Container Flags)> Blocks { get; } = new();

        public T GetInterface<T>() where T : class
        {
            return this as T;
        }

        public void ObjectBaseSet(Container handle, Container flags)
        {
            Handles.Add(handle);
        }

        public void Write(string area, uint address, byte[] data, Container flags)
        {
            Blocks.Add((area, address, data, flags));
        }
    }
}
