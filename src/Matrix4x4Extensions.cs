/*
 * Writes rotation, translation and identity transforms into a Matrix4x4 in place and reads back a
 * location or Euler-style angles. Rotation, XRotation, YRotation, ZRotation and the angle reader
 * all work in radians. Translation stores its offset in the bottom row, m30 to m32, which is where
 * GetLoc reads it back.
 */
using UnityEngine;

//! @class
//! @brief 矩阵扩展类
//! @details 为Matrix4x4结构体扩展了矩阵操作功能
namespace Zensator
{
    public static class Matrix4x4Extensions
    {
        /// <summary>
        /// Fills the upper 3x3 with the axis-angle rotation for a normalized axis and angle in
        /// radians, then clears the other cells; for example, axis (0,0,1) and angle π/2 give cos 0
        /// and sin 1, so m00=0, m01=-1, m10=1, m11=0, m22=1.
        /// </summary>
        public static void Rotation(this ref Matrix4x4 p, Vector3 vecDir, float angle)
        {
            float cosA = Mathf.Cos(angle);
            float sinA = Mathf.Sin(angle);

            vecDir.Normalize();           // 归一化
            var vecTemp = vecDir;
            p.m00 = vecTemp.x * vecTemp.x * (1 - cosA) + cosA;
            p.m01 = vecTemp.x * vecTemp.y * (1 - cosA) - vecTemp.z * sinA;
            p.m02 = vecTemp.x * vecTemp.z * (1 - cosA) + vecTemp.y * sinA;
            p.m10 = vecTemp.y * vecTemp.x * (1 - cosA) + vecTemp.z * sinA;
            p.m11 = vecTemp.y * vecTemp.y * (1 - cosA) + cosA;
            p.m12 = vecTemp.y * vecTemp.z * (1 - cosA) - vecTemp.x * sinA;
            p.m20 = vecTemp.z * vecTemp.x * (1 - cosA) - vecTemp.y * sinA;
            p.m21 = vecTemp.z * vecTemp.y * (1 - cosA) + vecTemp.x * sinA;
            p.m22 = vecTemp.z * vecTemp.z * (1 - cosA) + cosA;
            p.m03 = p.m13 = p.m23 = 0;     // m03,m13,m23 平移无关
            p.m30 = p.m31 = p.m32 = 0;
            p.m33 = 1;
        }

        /// <summary>
        /// Each row's GetLens value is used as its scale divisor before the angles are read, so a
        /// uniformly scaled matrix yields the same angles; f is the sine of the x angle and num its
        /// cosine.
        /// </summary>
        public static void GetRotationRadian(this ref Matrix4x4 p, out Vector3 vRotationAngle)
        {
            var vAxisLens = new Vector3();
            var v = new Vector3(p.m00, p.m01, p.m02);
            var v2 = new Vector3(p.m10, p.m11, p.m12);
            var v3 = new Vector3(p.m20, p.m21, p.m22);
            vAxisLens.x = Vector3Extensions.GetLens(v);
            vAxisLens.y = Vector3Extensions.GetLens(v2);
            vAxisLens.z = Vector3Extensions.GetLens(v3);
            var f = p.m21 / vAxisLens.z;
            var num = Mathf.Sqrt(1f - f * f);
            float x;
            float y;
            float z;
            // When the x angle is near ±π/2 (1.57079637 is π/2 as a float), y and z cannot be
            // separated, so z is fixed at 0 and y is taken from m20 and m00 instead.
            if (num < 0.00001f)
            {
                if (f > 0f)
                {
                    x = 1.57079637f;
                }
                else
                {
                    x = -1.57079637f;
                }

                y = Mathf.Atan2(p.m20 / vAxisLens.z, p.m00 / vAxisLens.x);
                z = 0f;
            }
            else
            {
                x = Mathf.Atan2(f, num);
                y = Mathf.Atan2(-p.m20 / vAxisLens.z, p.m22 / vAxisLens.z);
                z = Mathf.Atan2(-p.m01 / vAxisLens.x, p.m11 / vAxisLens.y);
            }

            // All three angles are negated before being returned.
            vRotationAngle.x = -x;
            vRotationAngle.y = -y;
            vRotationAngle.z = -z;
        }

        /// <summary>
        /// Overwrites every cell, leaving an identity rotation with the offset in the bottom row.
        /// </summary>
        public static void Translation(this ref Matrix4x4 p, Vector3 loc)
        {
            p.m00 = 1f;
            p.m01 = 0f;
            p.m02 = 0f;
            p.m03 = 0f;
            p.m10 = 0f;
            p.m11 = 1f;
            p.m12 = 0f;
            p.m13 = 0f;
            p.m20 = 0f;
            p.m21 = 0f;
            p.m22 = 1f;
            p.m23 = 0f;
            p.m30 = loc.x;
            p.m31 = loc.y;
            p.m32 = loc.z;
            p.m33 = 1f;
        }

        public static void MakeIdent(this ref Matrix4x4 p)
        {
            p.m00 = 1f;
            p.m01 = 0f;
            p.m02 = 0f;
            p.m03 = 0f;
            p.m10 = 0f;
            p.m11 = 1f;
            p.m12 = 0f;
            p.m13 = 0f;
            p.m20 = 0f;
            p.m21 = 0f;
            p.m22 = 1f;
            p.m23 = 0f;
            p.m30 = 0f;
            p.m31 = 0f;
            p.m32 = 0f;
            p.m33 = 1f;
        }

        public static Vector3 GetLoc(this ref Matrix4x4 p)
        {
            return new Vector3(p.m30, p.m31, p.m32);
        }

        public static void XRotation(this ref Matrix4x4 p, float theta)
        {
            float s = Mathf.Sin(theta);
            float c = Mathf.Cos(theta);

            // Resets to identity first so only the four cells of the x-axis rotation differ; theta
            // 0 leaves the identity.
            p = Matrix4x4.identity;
            p.m11 = c;
            p.m12 = s;

            p.m21 = -s;
            p.m22 = c;
        }

        public static void YRotation(this ref Matrix4x4 p, float theta)
        {
            float s = Mathf.Sin(theta);
            float c = Mathf.Cos(theta);

            p = Matrix4x4.identity;
            p.m00 = c;
            p.m02 = -s;

            p.m20 = s;
            p.m22 = c;
        }

        public static void ZRotation(this ref Matrix4x4 p, float theta)
        {
            float s = Mathf.Sin(theta);
            float c = Mathf.Cos(theta);
            p = Matrix4x4.identity;
            p.m00 = c;
            p.m01 = s;

            p.m10 = -s;
            p.m11 = c;
        }
    }
}
