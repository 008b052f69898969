/*
 * Generator contract: untyped Next returns object, and the covariant typed version hides it.
 */
namespace Gamelogic
{
    [Version(1, 2, 0)]
    public interface IGenerator
    {
        object Next();
    }

    [Version(1, 2, 0)]
    public interface IGenerator<out T> : IGenerator
    {
        new T Next();
    }
}
