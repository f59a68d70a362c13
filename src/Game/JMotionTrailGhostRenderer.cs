/*
 * Renders one ghost: the target's skinned meshes baked into a single combined mesh, with a
 * material value animated until the object switches itself off. The owning trail fills the public
 * fields and then activates it. OnEnable applies the colour and rim overrides, tells the trail it
 * is active and starts the animation. OnDisable tells the trail again, clears the mesh list and
 * destroys the meshes it made, so the object can be reused from the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JMotionTrailGhostRenderer : JObject
    {
        [HideInInspector]
        public JMotionTrail _parent;

        [HideInInspector]
        public List<Mesh> _baked_mesh_result = new List<Mesh>();

        [HideInInspector]
        public List<SkinnedMeshRenderer> _skin_meshs;

        [HideInInspector]
        public string _value_name;
        [HideInInspector]
        public float _value_detail;
        [HideInInspector]
        public float _value_time_delay;

        [HideInInspector]
        public Color? _color1;
        [HideInInspector]
        public Color? _color2;
        [HideInInspector]
        public float?  _rim_mul;
        [HideInInspector]
        public float? _rim_pow;
        MeshRenderer _mesh_renderer;

        public virtual void OnEnable()
        {
            // Overrides are applied only when set; otherwise the material keeps the values it
            // already had.
            if (_color1 != null)
            {
                GetComponent<MeshRenderer>().material.SetColor("_Color", (Color)_color1);
            }
            if (_color2 != null)
            {
                GetComponent<MeshRenderer>().material.SetColor("_Color2", (Color)_color2);
            }
            if (_rim_mul != null)
            {
                GetComponent<MeshRenderer>().material.SetFloat("_RimLightMul", (float)_rim_mul);
            }
            if (_rim_pow != null)
            {
                GetComponent<MeshRenderer>().material.SetFloat("_RimLightPow", (float)_rim_pow);
            }           
            _parent?.activate_ghost();
            // Stops any coroutine left from an earlier activation before starting a new one.
            StopAllCoroutines();
            StartCoroutine("MaterialColorAnimation");
        }
        public override void OnDisable()
        {
            base.OnDisable();
            StopAllCoroutines();
            // setting_ghost adds to this list on every reuse, so clearing it keeps earlier targets
            // out.
            _skin_meshs.Clear();
            _parent?.deactivate_ghost();

            if (transform.GetComponent<MeshFilter>().mesh != null)
                GameObject.Destroy(transform.GetComponent<MeshFilter>().mesh);

            foreach (Mesh mesh in _baked_mesh_result)
            {
                if (mesh != null)
                    GameObject.Destroy(mesh);
            }
            _baked_mesh_result.Clear();

            GameObject.Destroy(transform.GetComponent<MeshFilter>().mesh);
        }
        IEnumerator MaterialColorAnimation()
        {
            _mesh_renderer = transform.GetComponent<MeshRenderer>();

            // 메쉬 합치는 부분
            List<CombineInstance> combineInstance = new List<CombineInstance>();

            for (int i = 0; i < _skin_meshs.Count; i++)
            {
                if (_skin_meshs[i] == null)
                    continue;

                if(_baked_mesh_result.Count == i)
                    _baked_mesh_result.Add(new Mesh());
                Mesh baked_mesh = _baked_mesh_result[i];
                // BakeMesh captures the current animated pose, so the ghost freezes the target as
                // it is at this moment.
                _skin_meshs[i].BakeMesh(baked_mesh);

                for (int j = 0; j < baked_mesh.subMeshCount; j++)
                {
                    CombineInstance ci = new CombineInstance();
                    ci.mesh = baked_mesh;
                    ci.subMeshIndex = j;
                    // Each part is placed by its local transform, relative to the ghost's origin,
                    // which setting_ghost aligns with the target.
                    ci.transform = Matrix4x4.TRS(
                        _skin_meshs[i].transform.localPosition, _skin_meshs[i].transform.localRotation, _skin_meshs[i].transform.localScale);
                    combineInstance.Add(ci);
                }
            }
            
            if (transform.GetComponent<MeshFilter>().mesh != null)
                GameObject.Destroy(transform.GetComponent<MeshFilter>().mesh);

            transform.GetComponent<MeshFilter>().mesh = new Mesh();
            transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combineInstance.ToArray());
            
            // _CustomValue rises from 0 in steps of _value_detail every 0.1 s until it reaches
            // 1.1. With a step of 0.25 the values are 0, 0.25, 0.5, 0.75 and 1.0, about 0.5 s in
            // all.
            for (float val = 0.0f; val < 1.1f; val += _value_detail)
            {
                GetComponent<MeshRenderer>().material.SetFloat("_CustomValue", val);
                yield return new WaitForSeconds(0.1f);
            }

            // Switching off runs OnDisable, which frees the meshes and tells the trail this ghost
            // is done.
            gameObject.SetActive(false);
        }
    }
}
