/*
 * Turns triangle meshes, given as flat float and int arrays or as an Aspose mesh, into Base64
 * strings of compressed geometry. ToMeshStr writes OpenCTM with the MG1 encoder. MG2ToMeshStr
 * writes OpenCTM with the MG2 encoder, decodes the result again, and falls back to ToMeshStr when
 * MG2MeshEqualsTest finds a decoded vertex too far from its input. The two ToMeshStr_Aspose
 * overloads encode with Draco at the optimal level instead, and the array overload first builds an
 * Aspose mesh. Every method is static and they share no state.
 */
using Aspose.ThreeD;
using Aspose.ThreeD.Entities;
using Aspose.ThreeD.Formats;
using Aspose.ThreeD.Utilities;
using OpenCTM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mesh = OpenCTM.Mesh;
using Vector4 = Aspose.ThreeD.Utilities.Vector4;

namespace BlockUtility
{
    public class BlockUtility
    {
        public static string ToMeshStr(float[] vertices, int[] indices
            , float[] uvs = null, float[] normals = null)
        {
            //uv，normals为可选
            Mesh mesh = null;
            AttributeData[] attribs = new AttributeData[] { };
            if (uvs != null && uvs.Length != 0)
            {
                // UVs go in as the single texture coordinate attribute map; with no UVs the mesh
                // carries no maps at all.
                attribs = new AttributeData[] { new AttributeData("", "", AttributeData.STANDARD_UV_PRECISION, uvs) };
            }
            else
            {
                uvs = null;
            }
            mesh = new Mesh(vertices, normals, indices, attribs, new AttributeData[] { });
            MemoryStream ms = new MemoryStream();
            // The last argument is the writer's compression level; this path uses 0, while
            // MG2ToMeshStr passes 2.
            CtmFileWriter writer = new CtmFileWriter(ms, new MG1Encoder(), 0);
            writer.encode(mesh, null);
            return Convert.ToBase64String(ms.ToArray());
        }
        public static string MG2ToMeshStr(float[] vertices, int[] indices
           , float[] uvs = null, float[] normals = null)
        {
            //uv，normals为可选
            Mesh mesh = null;
            AttributeData[] attribs = new AttributeData[] { };
            if (uvs != null && uvs.Length != 0)
            {
                attribs = new AttributeData[] { new AttributeData("", "", AttributeData.STANDARD_UV_PRECISION, uvs) };
            }
            else
            {
                uvs = null;
            }
            mesh = new Mesh(vertices, normals, indices, attribs, new AttributeData[] { });
            MemoryStream ms = new MemoryStream();
            MG2Encoder mg2Encoder = new MG2Encoder(1.0f / 1024, 1.0f / 256);
            CtmFileWriter writer = new CtmFileWriter(ms, mg2Encoder, 2);
            writer.encode(mesh, null);

            // ToArray copies the whole buffer whatever the position, so the reader gets its own
            // stream over the encoded bytes.
            ms.Seek(0, SeekOrigin.Begin);
            MemoryStream ms1 = new MemoryStream(ms.ToArray());
            CtmFileReader reader = new CtmFileReader(ms1);
            Mesh read = reader.decode();
            //检查解读出来的mesh跟原始mesh是否相同
            if (!MG2MeshEqualsTest(mg2Encoder, mesh, read))
            {
                // If the round trip fails, the output is MG1 data from ToMeshStr rather than the
                // MG2 bytes.
                return ToMeshStr(vertices, indices, uvs, normals);
            }
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Checks only vertex positions, not indices, normals or UVs. It rebuilds the same grid and
        /// sorted vertex order the encoder uses, because MG2 stores vertices in that order rather
        /// than the input order. It returns false at the first mismatch.
        /// </summary>
        private static bool MG2MeshEqualsTest(MG2Encoder enc, Mesh orig, Mesh read)
        {
            Grid grid = enc.setupGrid(orig.vertices);
            var sorted = enc.sortVertices(grid, orig.vertices);

            int[] map = new int[sorted.Length];

            // Prepare an index map
            for (int i = 0; i < sorted.Length; i++)
            {
                // map[v] gives the decoded position of original vertex v. For example, if
                // sorted[0].originalIndex is 5, then map[5] = 0.
                map[sorted[i].originalIndex] = i;
            }

            // Compare mesh with the decoded one
            for (int v = 0; v < orig.getVertexCount(); v++)
            {
                int decodedIndex = map[v];
                for (int i = 0; i < 3; i++)
                {
                    // The allowed error is twice the encoder's vertex precision, and each of x, y
                    // and z is checked.
                    if (!compare(orig.vertices[(v * 3) + i], read.vertices[(decodedIndex * 3) + i], enc.vertexPrecision * 2.0f))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool compare(float a, float b, float precision)
        {
            // The comparison is strict. With a = 1.0, b = 1.001 and precision 0.002, the result is
            // true. A difference exactly equal to precision fails.
            return Math.Abs(a - b) < precision;
        }

        public static string ToMeshStr_Aspose(Aspose.ThreeD.Entities.Mesh mesh)
        {
            // A null mesh gives an empty string, not null.
            if (mesh == null) return "";

            //以draco格式压缩
            byte[] bytes = Aspose.ThreeD.FileFormat.Draco.Encode(mesh, new DracoSaveOptions()
            {
                //压缩级别
                CompressionLevel = DracoCompressionLevel.Optimal
            });
            return Convert.ToBase64String(bytes);
        }

        public static string ToMeshStr_Aspose(float[] vertices, int[] indices, float[] uvs)
        {
            // Integer division drops trailing floats that don't form a full vertex. For example,
            // 10 floats give 3 vertices, and the tenth float is ignored.
            int vertex_Count = vertices.Count() / 3;
            //Mesh数据赋值
            Vector4[] vects = new Vector4[vertex_Count];

            for (int i = 0; i < vertex_Count; i++)
            {
                float v0 = vertices.ElementAt(i * 3);
                float v1 = vertices.ElementAt(i * 3 + 1);
                float v2 = vertices.ElementAt(i * 3 + 2);
                vects[i] = new Vector4(v0, v1, v2);
            }

            var mesh = new Aspose.ThreeD.Entities.Mesh();
            //顶点列表赋值
            mesh.ControlPoints.AddRange(vects);

            var builder = new PolygonBuilder(mesh);

            // Each three indices are one triangle, so each gets its own Begin and End.
            //面顶点索引列表赋值
            for (int i = 0; i + 2 < indices.Length; i += 3)
            {
                builder.Begin();
                builder.AddVertex(indices[i]);
                builder.AddVertex(indices[i + 1]);
                builder.AddVertex(indices[i + 2]);
                builder.End();
            }

            // Texture coordinates are u,v pairs, one pair for each control point.
            if (uvs != null && uvs.Length != 0)
            {
                VertexElementUV elementUV = mesh.CreateElementUV(TextureMapping.Diffuse, MappingMode.ControlPoint, ReferenceMode.Direct);
                // A trailing odd value is ignored. Since the mapping is per control point, the
                // pair count is expected to match vertex_Count.
                for (int i = 0; i + 1 < uvs.Length; i += 2)
                {
                    elementUV.Data.Add(new Vector4(uvs[i], uvs[i + 1], 0));
                }
            }

            //以draco格式压缩
            byte[] bytes = Aspose.ThreeD.FileFormat.Draco.Encode(mesh, new DracoSaveOptions()
            {
                CompressionLevel = DracoCompressionLevel.Optimal
            });

            return Convert.ToBase64String(bytes);
        }

    }
}
