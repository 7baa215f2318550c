// Stand-in for the host framework's importer base class.
using torneTec.EIF.Dataobject;

namespace torneTec.EIF.Importer.Base
{
    using Container = torneTec.EIF.Container.Container;

    public abstract class Importer
    {
        /// <summary>
        /// The data handler that the object model hands in as baseObject.
        /// </summary>
        protected Datahandler DatahandlerObj { get; }

        protected Importer(string name, object baseObject)
        {
            DatahandlerObj = (Datahandler)baseObject;
        }

        public abstract void ImportLocation(Container handle, Location.Location location, Container flags);
    }
}
