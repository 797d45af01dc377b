// Plain stand-in for a commercial 3D library, which no package registry serves here. It holds
// only the members that BlockUtility calls, written from those calls. FileFormat.Draco.Encode is
// not a Draco encoder: it writes the mesh's points and polygons in a layout of its own.
using System.Collections.Generic;
using System.IO;

namespace Aspose.ThreeD.Utilities
{
    public struct Vector4
    {
        public double x;
        public double y;
        public double z;

        public Vector4(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}

namespace Aspose.ThreeD.Entities
{
    using Aspose.ThreeD.Utilities;

    public class Mesh
    {
        public List<Vector4> ControlPoints { get; } = new List<Vector4>();

        internal List<int[]> Polygons { get; } = new List<int[]>();

        internal List<VertexElementUV> UVs { get; } = new List<VertexElementUV>();

        /// <summary>
        /// Adds an empty set of texture coordinates; the stand-in ignores the mapping arguments.
        /// </summary>
        public VertexElementUV CreateElementUV(TextureMapping uvMapping, MappingMode mappingMode, ReferenceMode referenceMode)
        {
            var element = new VertexElementUV();
            UVs.Add(element);
            return element;
        }
    }

    public enum TextureMapping
    {
        Diffuse
    }

    public enum MappingMode
    {
        ControlPoint
    }

    public enum ReferenceMode
    {
        Direct
    }

    public class VertexElementUV
    {
        public List<Vector4> Data { get; } = new List<Vector4>();
    }

    /// <summary>
    /// Begin starts a polygon, AddVertex adds a control point index to it, End adds it to the mesh.
    /// </summary>
    public class PolygonBuilder
    {
        private readonly Mesh mesh;
        private List<int> polygon;

        public PolygonBuilder(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public void Begin()
        {
            polygon = new List<int>();
        }

        public void AddVertex(int index)
        {
            polygon.Add(index);
        }

        public void End()
        {
            mesh.Polygons.Add(polygon.ToArray());
        }
    }
}

namespace Aspose.ThreeD.Formats
{
    public enum DracoCompressionLevel
    {
        Optimal
    }

    public class DracoSaveOptions
    {
        public DracoCompressionLevel CompressionLevel { get; set; }
    }
}

namespace Aspose.ThreeD
{
    using Aspose.ThreeD.Entities;
    using Aspose.ThreeD.Formats;

    public class FileFormat
    {
        public static readonly FileFormat Draco = new FileFormat();

        /// <summary>
        /// Layout: point count, then x, y, z of each point as doubles; polygon count, then each
        /// polygon's vertex count and indices as 32-bit integers; count of UV sets, then each set's
        /// count and u, v of each entry as doubles. The options are not used.
        /// </summary>
        public byte[] Encode(Mesh mesh, DracoSaveOptions options)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(mesh.ControlPoints.Count);
            foreach (var p in mesh.ControlPoints)
            {
                w.Write(p.x);
                w.Write(p.y);
                w.Write(p.z);
            }
            w.Write(mesh.Polygons.Count);
            foreach (int[] polygon in mesh.Polygons)
            {
                w.Write(polygon.Length);
                foreach (int i in polygon)
                {
                    w.Write(i);
                }
            }
            w.Write(mesh.UVs.Count);
            foreach (VertexElementUV uv in mesh.UVs)
            {
                w.Write(uv.Data.Count);
                foreach (var p in uv.Data)
                {
                    w.Write(p.x);
                    w.Write(p.y);
                }
            }
            w.Flush();
            return ms.ToArray();
        }
    }
}
