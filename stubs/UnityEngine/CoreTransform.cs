// Stand-in for UnityEngine.Transform and Space: the hierarchy with local and world position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Transform keeps a local position, rotation and scale and a link to its parent. World
    /// values are computed on every read by walking up through the parents, and world writes are
    /// converted back into local ones.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos = Vector3.zero, lscale = Vector3.one;
        Quaternion lrot = Quaternion.identity;

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => par != null ? par.TransformPoint(lpos) : lpos;
            set => lpos = par != null ? par.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => par != null ? par.rotation * lrot : lrot;
            set => lrot = par != null ? Quaternion.Inverse(par.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par != null ? Vector3.Scale(par.lossyScale, lscale) : lscale;

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        /// <summary>
        /// In this stub right and up have no setter, unlike Unity, where both can be assigned.
        /// </summary>
        public Vector3 right { get => rotation * Vector3.right; }
        public Vector3 up { get => rotation * Vector3.up; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
            return par != null ? par.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = par != null ? par.InverseTransformPoint(p) : p;
            v = Quaternion.Inverse(lrot) * (v - lpos);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) => position += space == Space.Self ? TransformDirection(t) : t;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public Transform parent { get => par; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount => children.Count;
        // A placeholder's children are missing content too: asking for one makes blank placeholders up to it.
        public Transform GetChild(int index)
        {
            while (index >= children.Count && gameObject.placeholder)
                new GameObject("Child" + children.Count) { placeholder = true }.transform.SetParent(this, false);
            // On an object that is not a placeholder, an index past its children throws
            // ArgumentOutOfRangeException from the list here, where Unity throws its own
            // out-of-bounds exception.
            return children[index];
        }
        internal bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || p.destroyed) p = null;
            if (p == par) return;
            if (p != null && p.IsChildOf(this)) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            par?.children.Remove(this);
            par = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.Propagate(go);
        }
        internal void DetachRaw() { par?.children.Remove(this); par = null; }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            if (path.Length == 0) return t;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        // A path that no object holds gets blank placeholder objects along it (the scene content is missing).
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null)
                {
                    GameObject g = new GameObject(part) { placeholder = true };
                    g.transform.SetParent(t, false);
                    next = g.transform;
                }
                t = next;
            }
            return t;
        }
    }
}
