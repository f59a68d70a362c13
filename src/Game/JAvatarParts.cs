/*
 * Holds an avatar's renderer arrays and a name-keyed dictionary of part meshes. Each part mesh
 * pairs a Unity mesh with a sub-mesh index and a morph-mesh object. InitMeshRenderers stores the
 * caller's arrays by reference, so later changes to their elements show here.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JAvatarPartsMorphMesh
    {
    }

    public class JAvatarPartsMesh
    {
        protected string _name;
        protected UnityEngine.Mesh _unityMesh;
        protected JAvatarPartsMorphMesh _morphMesh;
        // Sub-mesh index inside parts meshes
        protected int _partsSubIndex;

        public JAvatarPartsMesh(string name, UnityEngine.Mesh unityMesh, int partsSubIndex, JAvatarPartsMorphMesh morphMesh)
        {
            // Each argument is stored as given with no null checks, so a null mesh or morph mesh
            // is kept as null.
            _name = name;
            _unityMesh = unityMesh;
            _partsSubIndex = partsSubIndex;
            _morphMesh = morphMesh;
        }
        
        public void BakeMesh()
        {
        }
    }
    
    public class JAvatarParts
    {
        // Skinned mesh renderers of avatar parts
        protected UnityEngine.SkinnedMeshRenderer[] _skinnedMeshRenderers;
        // Mesh renderers of avatar parts
        protected UnityEngine.MeshRenderer[] _meshRenderers;
        // Avatar parts meshes, key(name), value(mesh)
        protected Dictionary<string, JAvatarPartsMesh> _partsMeshes = new Dictionary<string, JAvatarPartsMesh>();

        public void InitMeshRenderers(UnityEngine.SkinnedMeshRenderer[] smrs, UnityEngine.MeshRenderer[] mrs)
        {
            _skinnedMeshRenderers = smrs;
            _meshRenderers = mrs;
        }

        public void ChangePart(string partsName)
        {
            
        }
    }
}
