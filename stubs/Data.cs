// Stand-in for the host framework's data access: its data aspect hands out new generators and
// relation accessors.
using torneTec.EIF.Container;
using torneTec.EIF.Object;

namespace TorneTec.Hbc.Data
{
    public class Access
    {
        public DataAspect DataAspect { get; } = new DataAspect();
    }

    public class DataAspect
    {
        private class Generator<T> : IGenerator<T>
        {
        }

        private class RelationAccessor : IRelationAccessor
        {
        }

        public IGenerator<T> GetGenerator<T>(string name, Container container)
        {
            return new Generator<T>();
        }

        public IRelationAccessor GetRelationAccessor(string name, Container container)
        {
            return new RelationAccessor();
        }
    }
}
