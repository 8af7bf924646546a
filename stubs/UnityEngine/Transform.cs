// Stand-in for the game engine: the Transform hierarchy with local and world poses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            // Position and rotation are kept across the reparent but localScale is not adjusted,
            // unlike Unity, which also keeps the world scale.
            Vector3 p = position;
            Quaternion r = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        internal Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos); }
            set
            {
                if (parentT == null) { localPos = value; return; }
                Vector3 local = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.lossyScale;
                localPos = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value.Normalized() : Quaternion.Inverse(parentT.rotation) * value.Normalized(); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        /// <summary>The rotation as degrees in 0..360 about x, y and z, undoing Quaternion.Euler's order.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = rotation;
                float x = MathF.Asin(Mathf.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1));
                float y = MathF.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                float z = MathF.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
                return new Vector3((x * Mathf.Rad2Deg + 360) % 360, (y * Mathf.Rad2Deg + 360) % 360, (z * Mathf.Rad2Deg + 360) % 360);
            }
        }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        /// <summary>
        /// The space must be passed here; Unity's overloads default it to Space.Self.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) { Turn(Quaternion.Euler(eulers.x, eulers.y, eulers.z), relativeTo); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }
}
