// Stand-in for Unity's math types (Vector3, Vector2, Quaternion, Color and Random), written from
// what the game's scripts call. Rotations follow Unity: left-handed, y up, Euler angles in degrees
// applied in Z, X, Y order.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float a_X, float a_Y, float a_Z = 0)
        {
            x = a_X;
            y = a_Y;
            z = a_Z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

        public void Normalize()
        {
            this = normalized;
        }

        public static float Distance(Vector3 a_From, Vector3 a_To)
        {
            return (a_To - a_From).magnitude;
        }

        public static Vector3 Cross(Vector3 a_Left, Vector3 a_Right)
        {
            return new Vector3(a_Left.y * a_Right.z - a_Left.z * a_Right.y, a_Left.z * a_Right.x - a_Left.x * a_Right.z, a_Left.x * a_Right.y - a_Left.y * a_Right.x);
        }

        public static Vector3 operator +(Vector3 a_Left, Vector3 a_Right)
        {
            return new Vector3(a_Left.x + a_Right.x, a_Left.y + a_Right.y, a_Left.z + a_Right.z);
        }

        public static Vector3 operator -(Vector3 a_Left, Vector3 a_Right)
        {
            return new Vector3(a_Left.x - a_Right.x, a_Left.y - a_Right.y, a_Left.z - a_Right.z);
        }

        public static Vector3 operator -(Vector3 a_Vector)
        {
            return new Vector3(-a_Vector.x, -a_Vector.y, -a_Vector.z);
        }

        public static Vector3 operator *(Vector3 a_Vector, float a_Scale)
        {
            return new Vector3(a_Vector.x * a_Scale, a_Vector.y * a_Scale, a_Vector.z * a_Scale);
        }

        public static Vector3 operator *(float a_Scale, Vector3 a_Vector)
        {
            return a_Vector * a_Scale;
        }

        public static Vector3 operator /(Vector3 a_Vector, float a_Scale)
        {
            return a_Vector * (1 / a_Scale);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float a_X, float a_Y)
        {
            x = a_X;
            y = a_Y;
        }
    }

    public struct Quaternion
    {
        const double DEGREES = 180 / Math.PI;
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float a_X, float a_Y, float a_Z, float a_W)
        {
            x = a_X;
            y = a_Y;
            z = a_Z;
            w = a_W;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Angles in [0, 360), in degrees.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double pitch = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
                double yaw = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double roll = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(double a_Radians)
        {
            float degrees = (float)(a_Radians * DEGREES % 360 + 360) % 360;
            return degrees >= 360 ? 0 : degrees;
        }

        public static Quaternion AngleAxis(float a_Angle, Vector3 a_Axis)
        {
            Vector3 axis = a_Axis.normalized * (float)Math.Sin(a_Angle / DEGREES / 2);
            return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(a_Angle / DEGREES / 2));
        }

        /// <summary>
        /// Rolls around z, then pitches around x, then turns around y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 a_Euler)
        {
            return AngleAxis(a_Euler.y, Vector3.up) * AngleAxis(a_Euler.x, new Vector3(1, 0, 0)) * AngleAxis(a_Euler.z, Vector3.forward);
        }

        public static Quaternion Inverse(Quaternion a_Rotation)
        {
            return new Quaternion(-a_Rotation.x, -a_Rotation.y, -a_Rotation.z, a_Rotation.w);
        }

        /// <summary>
        /// Faces a_Forward with no roll; a_Up is taken as the world's up, which is all the game
        /// passes.
        /// </summary>
        public static Quaternion LookRotation(Vector3 a_Forward, Vector3 a_Up)
        {
            Vector3 forward = a_Forward.normalized;
            // A direction shorter than 1e-5 normalizes to zero and gives identity here with no
            // message; Unity also returns identity for a zero direction but logs that the look
            // rotation viewing vector is zero.
            if (forward.magnitude == 0)
            {
                return identity;
            }
            float pitch = (float)(-Math.Asin(Math.Clamp(forward.y, -1, 1)) * DEGREES);
            float yaw = (float)(Math.Atan2(forward.x, forward.z) * DEGREES);
            return Euler(new Vector3(pitch, yaw, 0));
        }

        public static Quaternion LookRotation(Vector3 a_Forward)
        {
            return LookRotation(a_Forward, Vector3.up);
        }

        public static Quaternion Slerp(Quaternion a_From, Quaternion a_To, float a_T)
        {
            double t = Math.Clamp(a_T, 0, 1);
            double dot = a_From.x * a_To.x + a_From.y * a_To.y + a_From.z * a_To.z + a_From.w * a_To.w;
            double sign = dot < 0 ? -1 : 1;
            double angle = Math.Acos(Math.Min(Math.Abs(dot), 1));
            double from = angle < 1e-4 ? 1 - t : Math.Sin((1 - t) * angle) / Math.Sin(angle);
            double to = (angle < 1e-4 ? t : Math.Sin(t * angle) / Math.Sin(angle)) * sign;
            return new Quaternion((float)(from * a_From.x + to * a_To.x), (float)(from * a_From.y + to * a_To.y),
                (float)(from * a_From.z + to * a_To.z), (float)(from * a_From.w + to * a_To.w));
        }

        public static Quaternion operator *(Quaternion a_Left, Quaternion a_Right)
        {
            return new Quaternion(
                a_Left.w * a_Right.x + a_Left.x * a_Right.w + a_Left.y * a_Right.z - a_Left.z * a_Right.y,
                a_Left.w * a_Right.y - a_Left.x * a_Right.z + a_Left.y * a_Right.w + a_Left.z * a_Right.x,
                a_Left.w * a_Right.z + a_Left.x * a_Right.y - a_Left.y * a_Right.x + a_Left.z * a_Right.w,
                a_Left.w * a_Right.w - a_Left.x * a_Right.x - a_Left.y * a_Right.y - a_Left.z * a_Right.z);
        }

        public static Vector3 operator *(Quaternion a_Rotation, Vector3 a_Vector)
        {
            Vector3 axis = new Vector3(a_Rotation.x, a_Rotation.y, a_Rotation.z);
            Vector3 twice = 2 * Vector3.Cross(axis, a_Vector);
            return a_Vector + a_Rotation.w * twice + Vector3.Cross(axis, twice);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float a_R, float a_G, float a_B, float a_A = 1)
        {
            r = a_R;
            g = a_G;
            b = a_B;
            a = a_A;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Random
    {
        static System.Random s_Generator = new System.Random();

        /// <summary>
        /// The int form leaves out the max; equal bounds give that value.
        /// </summary>
        public static int Range(int a_Min, int a_Max)
        {
            return a_Max > a_Min ? s_Generator.Next(a_Min, a_Max) : a_Min;
        }
    }
}
