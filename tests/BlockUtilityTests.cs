/*
 * Checks BlockUtility's base64 mesh strings by decoding them again: the CTM strings through
 * CtmFileReader, and the Aspose string by reading, field by field, the layout that
 * FileFormat.Draco.Encode writes. ToMeshStr must round-trip exactly. MG2ToMeshStr must follow the
 * vertex order that an MG2Encoder with precisions 1/1024 and 1/256 picks, and stay close to the
 * input. A mesh that MG2 cannot hold must come back unchanged. The shared arrays hold four
 * vertices, two triangles and one UV pair per vertex.
 */
using System;
using System.IO;
using System.Linq;
using OpenCTM;
using Xunit;
using Aspose.ThreeD.Entities;
using Mesh = OpenCTM.Mesh;

namespace Tests
{
    public class BlockUtilityTests
    {
        /// <summary>
        /// With 4 vertices the grid has 2 divisions a side. The cell ids come out as 1, 0, 7 and 2,
        /// so the sort order is 1, 0, 3, 2 and the triangles remap to 1, 0, 3, 1, 3, 2.
        /// </summary>
        static readonly float[] Vertices = { 0.9f, 0.1f, 0.3f, 0.1234f, 0.2f, 0.3f, 0.5f, 0.95f, 0.7f, 0.05f, 0.8f, 0.45f };
        static readonly int[] Triangles = { 0, 1, 2, 0, 2, 3 };
        static readonly float[] Uvs = { 0, 0, 1, 0, 1, 1, 0, 1 };

        static Mesh Decode(string s)
        {
            return new CtmFileReader(new MemoryStream(Convert.FromBase64String(s))).decode();
        }

        [Fact]
        public void ToMeshStrDecodesToTheSameMesh()
        {
            Mesh mesh = Decode(BlockUtility.BlockUtility.ToMeshStr(Vertices, Triangles, Uvs));
            Assert.Equal(Vertices, mesh.vertices);
            Assert.Equal(Triangles, mesh.indices);
            Assert.Equal(Uvs, mesh.texcoordinates.Single().values);
        }

        [Fact]
        public void MG2ToMeshStrStoresVerticesInSortOrderWithinTwiceThePrecision()
        {
            MG2Encoder encoder = new MG2Encoder(1.0f / 1024, 1.0f / 256);
            int[] order = encoder.sortVertices(encoder.setupGrid(Vertices), Vertices).Select(v => v.originalIndex).ToArray();
            Assert.NotEqual(new[] { 0, 1, 2, 3 }, order);

            Mesh mesh = Decode(BlockUtility.BlockUtility.MG2ToMeshStr(Vertices, Triangles, Uvs));
            for (int i = 0; i < order.Length; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    // Rounding to a multiple of 1/1024 from the grid corner errs by up to half a
                    // step plus float error, and the bound allows two steps.
                    Assert.InRange(mesh.vertices[i * 3 + k] - Vertices[order[i] * 3 + k], -2.0f / 1024, 2.0f / 1024);
                }
                // UVs of 0 and 1 are whole multiples of a power-of-two precision, so they are
                // expected back exactly, at the vertex's new place.
                Assert.Equal(Uvs[order[i] * 2], mesh.texcoordinates[0].values[i * 2]);
            }
            Assert.Equal(Triangles.Select(t => Array.IndexOf(order, t)), mesh.indices);
        }

        [Fact]
        public void MG2ToMeshStrFallsBackToMG1WhenTheToleranceIsMissed()
        {
            // 3e6 units in steps of 1/1024 is beyond the 32-bit range that MG2 stores; MG2 would
            // also have put the second vertex first.
            float[] wide = { 3e6f, 0, 0, 0, 0, 0, 0, 3e6f, 0 };
            // At 1/1024 a step, 3e6 is 3.072e9 steps, above int.MaxValue. MG2's order here would
            // be 1, 0, 2, so indices of 0, 1, 2 also show that nothing was reordered.
            Mesh mesh = Decode(BlockUtility.BlockUtility.MG2ToMeshStr(wide, new[] { 0, 1, 2 }));
            Assert.Equal(wide, mesh.vertices);
            Assert.Equal(new[] { 0, 1, 2 }, mesh.indices);
        }

        [Fact]
        public void ToMeshStrAsposeWritesOneTrianglePerThreeIndicesAndTheUvs()
        {
            string s = BlockUtility.BlockUtility.ToMeshStr_Aspose(Vertices, Triangles, Uvs);
            BinaryReader r = new BinaryReader(new MemoryStream(Convert.FromBase64String(s)));
            Assert.Equal(4, r.ReadInt32());
            for (int i = 0; i < 12; i++)
            {
                Assert.Equal(Vertices[i], r.ReadDouble());
            }
            Assert.Equal(2, r.ReadInt32());
            Assert.Equal(new[] { 3, 0, 1, 2, 3, 0, 2, 3 }, Enumerable.Range(0, 8).Select(i => r.ReadInt32()));
            Assert.Equal(1, r.ReadInt32());
            Assert.Equal(4, r.ReadInt32());
            // The UVs were widened to doubles when written, so narrowing them back to float
            // compares exactly.
            Assert.Equal(Uvs, Enumerable.Range(0, 8).Select(i => (float)r.ReadDouble()));

            var mesh = new Aspose.ThreeD.Entities.Mesh();
            mesh.ControlPoints.AddRange(Enumerable.Range(0, 4).Select(v => new Aspose.ThreeD.Utilities.Vector4(Vertices[v * 3], Vertices[v * 3 + 1], Vertices[v * 3 + 2])));
            var builder = new PolygonBuilder(mesh);
            for (int t = 0; t < 6; t += 3)
            {
                builder.Begin();
                builder.AddVertex(Triangles[t]);
                builder.AddVertex(Triangles[t + 1]);
                builder.AddVertex(Triangles[t + 2]);
                builder.End();
            }
            // A hand-built mesh with the same points and triangles and no UV set encodes the same
            // as null UVs, so null UVs add no set; a null mesh gives an empty string.
            Assert.Equal(BlockUtility.BlockUtility.ToMeshStr_Aspose(Vertices, Triangles, null), BlockUtility.BlockUtility.ToMeshStr_Aspose(mesh));
            Assert.Equal("", BlockUtility.BlockUtility.ToMeshStr_Aspose(null));
        }
    }
}
