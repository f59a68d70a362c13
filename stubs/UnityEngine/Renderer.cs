// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, MeshFilter, Mesh,
// CombineInstance, LODGroup and LOD (the engine is not available here): nothing is drawn. A mesh keeps its vertices and
// sub-mesh triangle lists, so baking, combining and bounds are computed; a renderer's bounds are its mesh's bounds
// placed by its transform (a point at its position when it has no mesh); a renderer's material is its own copy of the
// shared material, made on first use, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own material: a copy of the shared one (or of a blank material), made once.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = sharedMaterial != null ? sharedMaterial.Copy() : new Material((Shader)null) { name = "Default-Material (Instance)" };
                    sharedMaterial = m_Material;
                }
                return m_Material;
            }
            set { m_Material = value; sharedMaterial = value; }
        }

        /// <summary>The renderer's own materials (it has one).</summary>
        public Material[] materials => new[] { material };

        /// <summary>The world-space box around what the renderer draws.</summary>
        public Bounds bounds
        {
            get
            {
                Mesh mesh = RenderedMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                return mesh.TransformedBounds(transform.localToWorldMatrix);
            }
        }

        internal virtual Mesh RenderedMesh => null;
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh RenderedMesh => GetComponent<MeshFilter>()?.sharedMesh;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Mesh RenderedMesh => sharedMesh;

        /// <summary>Copies the mesh as posed into mesh; with no skeleton to pose it, that is the shared mesh.</summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) return;
            mesh.CopyFrom(sharedMesh);
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get; set; }

        /// <summary>This filter's own mesh: a copy of the shared one made on first use (or the one assigned).</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null && sharedMesh != null)
                {
                    m_Mesh = new Mesh { name = sharedMesh.name + " Instance" };
                    m_Mesh.CopyFrom(sharedMesh);
                    sharedMesh = m_Mesh;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; sharedMesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    /// <summary>Vertices and, per sub-mesh, a triangle index list.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        readonly List<int[]> m_SubMeshes = new List<int[]>();

        public int subMeshCount => m_SubMeshes.Count;

        internal Bounds TransformedBounds(Matrix4x4 matrix)
        {
            if (m_Vertices.Length == 0) return new Bounds(matrix.MultiplyPoint3x4(Vector3.zero), Vector3.zero);
            var b = new Bounds(matrix.MultiplyPoint3x4(m_Vertices[0]), Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(matrix.MultiplyPoint3x4(v));
            return b;
        }

        internal void CopyFrom(Mesh source)
        {
            m_SubMeshes.Clear();
            if (source == null)
            {
                m_Vertices = new Vector3[0];
                return;
            }
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            foreach (var sub in source.m_SubMeshes) m_SubMeshes.Add((int[])sub.Clone());
        }

        /// <summary>
        /// Replaces this mesh with the given sub-meshes, each moved by its transform; with mergeSubMeshes they become one
        /// sub-mesh, otherwise each keeps its own.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
        {
            var vertices = new List<Vector3>();
            var subMeshes = new List<int[]>();
            var merged = new List<int>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null || ci.subMeshIndex < 0 || ci.subMeshIndex >= ci.mesh.m_SubMeshes.Count) continue;
                int offset = vertices.Count;
                foreach (var v in ci.mesh.m_Vertices) vertices.Add(ci.transform.MultiplyPoint3x4(v));
                int[] source = ci.mesh.m_SubMeshes[ci.subMeshIndex];
                var indices = new int[source.Length];
                for (int i = 0; i < source.Length; i++) indices[i] = source[i] + offset;
                if (mergeSubMeshes) merged.AddRange(indices);
                else subMeshes.Add(indices);
            }
            if (mergeSubMeshes) subMeshes.Add(merged.ToArray());
            m_Vertices = vertices.ToArray();
            m_SubMeshes.Clear();
            m_SubMeshes.AddRange(subMeshes);
        }
    }

    /// <summary>One level of detail: the renderers drawn at that level.</summary>
    public struct LOD
    {
        public Renderer[] renderers;
    }

    /// <summary>Levels of detail of an object; a blank group has none.</summary>
    public class LODGroup : Component
    {
        LOD[] m_LODs = new LOD[0];

        public LOD[] GetLODs() => (LOD[])m_LODs.Clone();
    }
}
