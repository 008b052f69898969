// Stand-in for the Gamelogic Grids library: the attributes and base interfaces that src/Gamelogic's interface
// files build on, empty.
using System;

namespace Gamelogic
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class VersionAttribute : Attribute
    {
        public VersionAttribute(int mainVersion, int subVersion, int subSubVersion) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ExperimentalAttribute : Attribute { }
}

namespace Gamelogic.Grids
{
    public interface ICell { }

    public interface IGridPoint<TPoint> where TPoint : IGridPoint<TPoint> { }

    public interface IVectorPoint<TVectorPoint> where TVectorPoint : IVectorPoint<TVectorPoint> { }

    public interface ISplicedVectorPoint<TPoint, TVectorPoint>
        where TPoint : ISplicedVectorPoint<TPoint, TVectorPoint>
        where TVectorPoint : IVectorPoint<TVectorPoint>
    { }

    /// <summary>Grids addressed by spliced vector points. (Its IGrid&lt;TCell, TPoint&gt; base lives in src, which this
    /// first-pass assembly cannot reference, so it is left out.)</summary>
    public interface IVectorGrid<TCell, TPoint, TBasePoint>
        where TPoint : ISplicedVectorPoint<TPoint, TBasePoint>, IGridPoint<TPoint>
        where TBasePoint : IVectorPoint<TBasePoint>, IGridPoint<TBasePoint>
    { }

    public interface IMap<TPoint> where TPoint : IGridPoint<TPoint> { }
}
