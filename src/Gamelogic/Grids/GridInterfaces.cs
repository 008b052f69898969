/*
 * Contracts for grids keyed by point types. A point set answers membership and can be enumerated.
 * A grid adds a cell per point, neighbor queries and storage points. Separate maps turn points
 * into 2D or 3D world positions or mesh data. The untyped IGrid<TPoint> exposes cells as object,
 * while IGrid<TCell, TPoint> hides that indexer and Values with typed versions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic.Grids
{
    public interface IColorableCell : ICell
    {
        Color Color { get; set; }
    }

    public interface IEdge<TPoint>
    {
        IEnumerable<TPoint> GetEdgeFaces();
    }

    public interface IEvenGrid<TCell, TPoint, TBasePoint> : IVectorGrid<TCell, TPoint, TBasePoint>
        where TPoint : ISplicedVectorPoint<TPoint, TBasePoint>, IGridPoint<TPoint>
        where TBasePoint : IVectorPoint<TBasePoint>, IGridPoint<TBasePoint>
    {
        IEnumerable<TPoint> GetPrincipleNeighborDirections();
    }

    public interface IGLScriptableObject
    {
        void __UpdatePresentation(bool forceUpdate);
    }

    public interface IGridSpace<TPoint> : IEnumerable<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        bool Contains(TPoint point);
    }

    public interface IGridToWorldMap<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        /// <summary>
        /// One-way map from a point to a 2D position, unlike IMap3D, which also maps positions back
        /// to points.
        /// </summary>
        Vector2 this[TPoint point] { get; }
    }

    public interface IGrid<TPoint> : IGridSpace<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        object this[TPoint point] { get; set; }
        IEnumerable<TPoint> GetAllNeighbors(TPoint point);
        /// <summary>
        /// The result is typed by the caller-chosen TNewCell rather than this grid's own cell type.
        /// </summary>
        IGrid<TNewCell, TPoint> CloneStructure<TNewCell>();
        IEnumerable<TPoint> GetLargeSet(int n);
        IEnumerable<TPoint> GetStoragePoints();
        IEnumerable Values { get; }
    }

    public interface IGrid<TCell, TPoint> : IGrid<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        /// <summary>
        /// new hides the object-typed indexer inherited from IGrid&lt;TPoint&gt;, so an implementer
        /// has to supply both the typed and the untyped accessor.
        /// </summary>
        new TCell this[TPoint point] { get; set; }
        new IEnumerable<TCell> Values { get; }
    }

    public interface IMap3D<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        Vector3 this[TPoint point] { get; }
        /// <summary>
        /// Reverse lookup from a world position to a grid point; To2D yields a 2D map for the same
        /// points.
        /// </summary>
        TPoint this[Vector3 point] { get; }
        IMap<TPoint> To2D();
    }

    [Experimental]
    [Version(1, 14, 0)]
    public interface IMeshMap<in TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        IEnumerable<Vector3> GetVertices(TPoint point);
        IEnumerable<Vector2> GetUVs(TPoint point);
        IEnumerable<int> GetTriangles(TPoint point, int vertexIndex);
    }

    public interface IPointWrapper<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        TPoint Wrap(TPoint point);
    }

    public interface IShape<TPoint> : IEnumerable<TPoint>
        where TPoint : IGridPoint<TPoint>
    {
        bool Contains(TPoint point);
    }
}
