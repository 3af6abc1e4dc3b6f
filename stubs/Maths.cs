// Stand-in for Managed DirectX: Vector2, Vector3 and Matrix, with Direct3D's left-handed,
// row-vector maths.
using System;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Dot, Cross and Normalize are internal here, while Managed DirectX's Vector3 offers them
        /// as public static methods.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static Vector3 Normalize(Vector3 v)
        {
            float l = (float)Math.Sqrt(Dot(v, v));
            return new Vector3(v.X / l, v.Y / l, v.Z / l);
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        static Matrix Of(params float[] m)
        {
            return new Matrix
            {
                M11 = m[0], M12 = m[1], M13 = m[2], M14 = m[3],
                M21 = m[4], M22 = m[5], M23 = m[6], M24 = m[7],
                M31 = m[8], M32 = m[9], M33 = m[10], M34 = m[11],
                M41 = m[12], M42 = m[13], M43 = m[14], M44 = m[15]
            };
        }

        float[] Elements()
        {
            return new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            float[] a = left.Elements(), b = right.Elements(), p = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        p[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            return Of(p);
        }

        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            Vector3 n = Vector3.Normalize(axis);
            float x = n.X, y = n.Y, z = n.Z, c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1 - c;
            return Of(c + x * x * t, x * y * t + z * s, x * z * t - y * s, 0,
                      x * y * t - z * s, c + y * y * t, y * z * t + x * s, 0,
                      x * z * t + y * s, y * z * t - x * s, c + z * z * t, 0,
                      0, 0, 0, 1);
        }

        public static Matrix Scaling(Vector3 v)
        {
            return Of(v.X, 0, 0, 0, 0, v.Y, 0, 0, 0, 0, v.Z, 0, 0, 0, 0, 1);
        }

        public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 eye = cameraPosition, at = cameraTarget;
            Vector3 z = Vector3.Normalize(new Vector3(at.X - eye.X, at.Y - eye.Y, at.Z - eye.Z));
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return Of(x.X, y.X, z.X, 0,
                      x.Y, y.Y, z.Y, 0,
                      x.Z, y.Z, z.Z, 0,
                      -Vector3.Dot(x, eye), -Vector3.Dot(y, eye), -Vector3.Dot(z, eye), 1);
        }

        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float ys = 1 / (float)Math.Tan(fieldOfViewY / 2), zs = zfarPlane / (zfarPlane - znearPlane);
            return Of(ys / aspectRatio, 0, 0, 0, 0, ys, 0, 0, 0, 0, zs, 1, 0, 0, -znearPlane * zs, 0);
        }

        public static Matrix OrthoOffCenterLH(float left, float right, float bottom, float top, float znearPlane, float zfarPlane)
        {
            return Of(2 / (right - left), 0, 0, 0,
                      0, 2 / (top - bottom), 0, 0,
                      0, 0, 1 / (zfarPlane - znearPlane), 0,
                      (left + right) / (left - right), (top + bottom) / (bottom - top), znearPlane / (znearPlane - zfarPlane), 1);
        }
    }
}
