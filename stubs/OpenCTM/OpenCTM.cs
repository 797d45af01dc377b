// Stand-in for the OpenCTM mesh codec, which no package registry serves here. It holds only the
// members that BlockUtility calls, written from those calls. The byte layout is its own: a short
// header naming the method and the counts, then the arrays, with no LZMA. MG1 stores the mesh as
// it is; MG2 quantises it to the given precisions and stores the vertices in grid order.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace OpenCTM
{
    /// <summary>
    /// One per-vertex map: UV coordinates (2 values a vertex) or attributes (4 values a vertex).
    /// </summary>
    public class AttributeData
    {
        public const float STANDARD_UV_PRECISION = 1.0f / 4096;

        internal readonly string name;
        internal readonly string materialName;
        internal readonly float precision;
        public readonly float[] values;

        public AttributeData(string name, string materialName, float precision, float[] values)
        {
            this.name = name;
            this.materialName = materialName;
            this.precision = precision;
            this.values = values;
        }
    }

    public class Mesh
    {
        public readonly float[] vertices;
        internal readonly float[] normals;
        public readonly int[] indices;
        public readonly AttributeData[] texcoordinates;
        internal readonly AttributeData[] attributes;

        public Mesh(float[] vertices, float[] normals, int[] indices, AttributeData[] texcoordinates, AttributeData[] attributes)
        {
            this.vertices = vertices;
            this.normals = normals;
            this.indices = indices;
            this.texcoordinates = texcoordinates;
            this.attributes = attributes;
        }

        public int getVertexCount()
        {
            return vertices.Length / 3;
        }
    }

    /// <summary>
    /// A compression method: writes the arrays of a mesh after the header.
    /// </summary>
    public abstract class MeshEncoder
    {
        internal abstract string Method { get; }

        internal abstract void Write(BinaryWriter w, Mesh mesh);

        internal static void WriteFloats(BinaryWriter w, float[] values)
        {
            foreach (float f in values)
            {
                w.Write(f);
            }
        }

        internal static float[] ReadFloats(BinaryReader r, int count)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = r.ReadSingle();
            }
            return values;
        }

        internal static int[] ReadInts(BinaryReader r, int count)
        {
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = r.ReadInt32();
            }
            return values;
        }

        internal static void WriteMapHeader(BinaryWriter w, AttributeData map)
        {
            w.Write(map.name ?? "");
            w.Write(map.materialName ?? "");
            w.Write(map.precision);
        }
    }

    /// <summary>
    /// Lossless: every array is stored as it is.
    /// </summary>
    public class MG1Encoder : MeshEncoder
    {
        internal override string Method { get { return "MG1"; } }

        internal override void Write(BinaryWriter w, Mesh mesh)
        {
            WriteFloats(w, mesh.vertices);
            // OpenCTM's MG1 rotates each triangle and sorts the triangles before writing index
            // differences. This stub writes the indices in the given order, so a decoded mesh
            // keeps the caller's triangle order.
            foreach (int i in mesh.indices)
            {
                w.Write(i);
            }
            if (mesh.normals != null)
            {
                WriteFloats(w, mesh.normals);
            }
            foreach (AttributeData map in mesh.texcoordinates.Concat(mesh.attributes))
            {
                WriteMapHeader(w, map);
                WriteFloats(w, map.values);
            }
        }
    }

    /// <summary>
    /// The bounding box of the vertices cut into divisions³ cells.
    /// </summary>
    public class Grid
    {
        internal readonly float[] min = new float[3];
        internal readonly float[] cellSize = new float[3];
        internal int divisions;

        internal int CellOf(float[] vertices, int v)
        {
            int cell = 0;
            for (int k = 2; k >= 0; k--)
            {
                int c = (int)((vertices[v * 3 + k] - min[k]) / cellSize[k]);
                cell = cell * divisions + Math.Max(0, Math.Min(divisions - 1, c));
            }
            return cell;
        }
    }

    public class SortedVertex
    {
        public int originalIndex;
        internal int gridIndex;
        internal float x;
    }

    /// <summary>
    /// Lossy: positions are stored as whole multiples of vertexPrecision from the grid's corner,
    /// normals as multiples of normalPrecision and each map as multiples of its own precision, all
    /// as 32-bit integers, with the vertices in sortVertices order and the indices remapped.
    /// </summary>
    public class MG2Encoder : MeshEncoder
    {
        public readonly float vertexPrecision;
        internal readonly float normalPrecision;

        public MG2Encoder(float vertexPrecision, float normalPrecision)
        {
            this.vertexPrecision = vertexPrecision;
            this.normalPrecision = normalPrecision;
        }

        internal override string Method { get { return "MG2"; } }

        public Grid setupGrid(float[] vertices)
        {
            Grid grid = new Grid();
            int count = vertices.Length / 3;
            grid.divisions = Math.Max(1, (int)Math.Ceiling(Math.Pow(count, 1.0 / 3)));
            for (int k = 0; k < 3; k++)
            {
                float min = count > 0 ? vertices[k] : 0, max = min;
                for (int v = 1; v < count; v++)
                {
                    min = Math.Min(min, vertices[v * 3 + k]);
                    max = Math.Max(max, vertices[v * 3 + k]);
                }
                grid.min[k] = min;
                grid.cellSize[k] = max > min ? (max - min) / grid.divisions : 1;
            }
            return grid;
        }

        /// <summary>
        /// Orders the vertices by grid cell, then by x; equal keys keep their original order.
        /// </summary>
        public SortedVertex[] sortVertices(Grid grid, float[] vertices)
        {
            return Enumerable.Range(0, vertices.Length / 3)
                .Select(v => new SortedVertex { originalIndex = v, gridIndex = grid.CellOf(vertices, v), x = vertices[v * 3] })
                .OrderBy(s => s.gridIndex).ThenBy(s => s.x)
                .ToArray();
        }

        internal override void Write(BinaryWriter w, Mesh mesh)
        {
            Grid grid = setupGrid(mesh.vertices);
            int[] order = sortVertices(grid, mesh.vertices).Select(s => s.originalIndex).ToArray();
            int[] newIndex = new int[order.Length];
            for (int i = 0; i < order.Length; i++)
            {
                newIndex[order[i]] = i;
            }
            w.Write(vertexPrecision);
            w.Write(normalPrecision);
            WriteFloats(w, grid.min);
            // OpenCTM's MG2 stores each vertex as its grid cell plus an offset within the cell,
            // coded as differences between neighbouring vertices. Here each component is one
            // absolute step count from the grid's minimum corner.
            WriteQuantised(w, Reorder(mesh.vertices, order), vertexPrecision, grid.min);
            foreach (int i in mesh.indices)
            {
                w.Write(newIndex[i]);
            }
            if (mesh.normals != null)
            {
                // Here normals are quantised component by component from zero. OpenCTM's MG2
                // instead stores each normal as a magnitude and two angles relative to a smooth
                // normal built from the triangles.
                WriteQuantised(w, Reorder(mesh.normals, order), normalPrecision, Zero);
            }
            foreach (AttributeData map in mesh.texcoordinates.Concat(mesh.attributes))
            {
                WriteMapHeader(w, map);
                WriteQuantised(w, Reorder(map.values, order), map.precision, Zero);
            }
        }

        internal static readonly float[] Zero = new float[1];

        private static float[] Reorder(float[] values, int[] order)
        {
            int components = order.Length == 0 ? 0 : values.Length / order.Length;
            float[] result = new float[values.Length];
            for (int i = 0; i < order.Length; i++)
            {
                Array.Copy(values, order[i] * components, result, i * components, components);
            }
            return result;
        }

        /// <summary>
        /// A step count outside the 32-bit range wraps, so such a value does not decode back.
        /// </summary>
        private static void WriteQuantised(BinaryWriter w, float[] values, float precision, float[] origin)
        {
            for (int i = 0; i < values.Length; i++)
            {
                w.Write((int)(long)Math.Round((values[i] - origin[i % origin.Length]) / (double)precision));
            }
        }

        internal static float[] ReadQuantised(BinaryReader r, int count, float precision, float[] origin)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = (float)(r.ReadInt32() * (double)precision + origin[i % origin.Length]);
            }
            return values;
        }
    }

    public class CtmFileWriter
    {
        internal const string Magic = "SCTM";

        private readonly Stream stream;
        private readonly MeshEncoder encoder;

        /// <summary>
        /// compressionLevel is taken for the callers' sake; this stand-in does not compress.
        /// </summary>
        public CtmFileWriter(Stream stream, MeshEncoder encoder, int compressionLevel)
        {
            this.stream = stream;
            this.encoder = encoder;
        }

        public void encode(Mesh mesh, string comment)
        {
            BinaryWriter w = new BinaryWriter(stream, Encoding.UTF8, true);
            // OpenCTM files start with OCTM and a format version. This stub writes SCTM and no
            // version, so neither its reader nor OpenCTM's can read the other's files.
            w.Write(Encoding.ASCII.GetBytes(Magic));
            w.Write(encoder.Method);
            w.Write(comment ?? "");
            w.Write(mesh.getVertexCount());
            w.Write(mesh.indices.Length / 3);
            w.Write(mesh.normals != null);
            w.Write(mesh.texcoordinates.Length);
            w.Write(mesh.attributes.Length);
            encoder.Write(w, mesh);
            w.Flush();
        }
    }

    public class CtmFileReader
    {
        private readonly Stream stream;

        public CtmFileReader(Stream stream)
        {
            this.stream = stream;
        }

        public Mesh decode()
        {
            BinaryReader r = new BinaryReader(stream, Encoding.UTF8, true);
            if (Encoding.ASCII.GetString(r.ReadBytes(4)) != CtmFileWriter.Magic)
            {
                throw new IOException("Not a mesh written by this codec");
            }
            string method = r.ReadString();
            r.ReadString();
            int vertexCount = r.ReadInt32();
            int triangleCount = r.ReadInt32();
            bool hasNormals = r.ReadBoolean();
            int uvMaps = r.ReadInt32();
            int attributeMaps = r.ReadInt32();

            float vertexPrecision = 0, normalPrecision = 0;
            float[] min = null;
            Func<int, float, float[], float[]> values;
            if (method == "MG1")
            {
                values = (count, precision, origin) => MeshEncoder.ReadFloats(r, count);
            }
            else if (method == "MG2")
            {
                vertexPrecision = r.ReadSingle();
                normalPrecision = r.ReadSingle();
                min = MeshEncoder.ReadFloats(r, 3);
                values = (count, precision, origin) => MG2Encoder.ReadQuantised(r, count, precision, origin);
            }
            else
            {
                throw new IOException("Unknown method " + method);
            }
            float[] vertices = values(vertexCount * 3, vertexPrecision, min);
            int[] indices = MeshEncoder.ReadInts(r, triangleCount * 3);
            float[] normals = hasNormals ? values(vertexCount * 3, normalPrecision, MG2Encoder.Zero) : null;
            return new Mesh(vertices, normals, indices,
                ReadMaps(r, uvMaps, vertexCount * 2, values), ReadMaps(r, attributeMaps, vertexCount * 4, values));
        }

        private static AttributeData[] ReadMaps(BinaryReader r, int maps, int count, Func<int, float, float[], float[]> values)
        {
            AttributeData[] result = new AttributeData[maps];
            for (int m = 0; m < maps; m++)
            {
                string name = r.ReadString();
                string materialName = r.ReadString();
                float precision = r.ReadSingle();
                result[m] = new AttributeData(name, materialName, precision, values(count, precision, MG2Encoder.Zero));
            }
            return result;
        }
    }
}
