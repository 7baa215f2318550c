// Stand-in for the host framework's object model interfaces.
namespace torneTec.EIF.Object
{
    public interface IObjectBase
    {
    }

    public interface IGenerator<T>
    {
    }

    public interface IRelationAccessor
    {
    }
}
