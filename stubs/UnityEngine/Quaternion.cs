// Stand-in for the Unity engine: a rotation. Euler angles turn about z, then x, then y.
namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion Euler(float x, float y, float z)
        {
            float rad = MathF.PI / 360f;
            return new Quaternion(0f, MathF.Sin(y * rad), 0f, MathF.Cos(y * rad))
                * new Quaternion(MathF.Sin(x * rad), 0f, 0f, MathF.Cos(x * rad))
                * new Quaternion(0f, 0f, MathF.Sin(z * rad), MathF.Cos(z * rad));
        }

        /// <summary>
        /// Faces forward, with y up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180f / MathF.PI,
                MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI, 0f);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>
        /// Degrees from 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float deg = 180f / MathF.PI;
                float ex = MathF.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f));
                float ey = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                float ez = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                return new Vector3(Degrees(ex * deg), Degrees(ey * deg), Degrees(ez * deg));
            }
        }

        private static float Degrees(float angle)
        {
            angle %= 360f;
            return angle < -1e-4f ? angle + 360f : Math.Abs(angle) < 1e-4f ? 0f : angle;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2f;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }
}
