// Stands in for Octaga.Enterprise.Math (the Octaga 3D renderer's vector types): vectors, rotations,
// quaternions and axis-aligned boxes with the arithmetic the viewer form uses.
using System;

namespace Octaga.Enterprise.Math
{
    public enum Axis
    {
        X = 0,
        Y = 1,
        Z = 2
    }

    public class Vec3
    {
        public float X;
        public float Y;
        public float Z;

        public Vec3()
        {
        }

        public Vec3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vec3(Vec3 other) : this(other.X, other.Y, other.Z)
        {
        }

        public float this[int index]
        {
            get => index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new ArgumentOutOfRangeException(nameof(index));
            set
            {
                switch (index)
                {
                    case 0: X = value; break;
                    case 1: Y = value; break;
                    case 2: Z = value; break;
                    default: throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
        }

        public float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// Scales this vector to length 1 and returns it.
        /// </summary>
        public Vec3 Normalize()
        {
            var length = Length();
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
            return this;
        }

        public Vec3 Cross(Vec3 other) => new Vec3(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        public static Vec3 operator +(Vec3 a, Vec3 b) => new Vec3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vec3 operator -(Vec3 a, Vec3 b) => new Vec3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vec3 operator *(Vec3 a, float s) => new Vec3(a.X * s, a.Y * s, a.Z * s);

        /// <summary>
        /// The dot product.
        /// </summary>
        public static float operator *(Vec3 a, Vec3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }

    public class Vec4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vec4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }

    /// <summary>
    /// A rotation of Angle radians about the axis (X, Y, Z).
    /// </summary>
    public class Rotation4
    {
        public float X;
        public float Y;
        public float Z;
        public float Angle;

        public Rotation4(float x, float y, float z, float angle)
        {
            X = x;
            Y = y;
            Z = z;
            Angle = angle;
        }

        public Rotation4(Quaternion q)
        {
            var w = System.Math.Max(-1f, System.Math.Min(1f, q.W));
            Angle = 2 * (float)System.Math.Acos(w);
            var s = (float)System.Math.Sqrt(1 - w * w);
            if (s < 1e-6f)
            {
                X = 0;
                Y = 0;
                Z = 1;
            }
            else
            {
                X = q.X / s;
                Y = q.Y / s;
                Z = q.Z / s;
            }
        }
    }

    public class Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Quaternion(Rotation4 rotation)
        {
            var axis = new Vec3(rotation.X, rotation.Y, rotation.Z).Normalize();
            var half = rotation.Angle / 2;
            var s = (float)System.Math.Sin(half);
            X = axis.X * s;
            Y = axis.Y * s;
            Z = axis.Z * s;
            W = (float)System.Math.Cos(half);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
            a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
            a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);
    }

    /// <summary>
    /// An axis-aligned box given by its center and its size along each axis.
    /// </summary>
    public class AABB
    {
        public AABB(Vec3 center, Vec3 size)
        {
            Center = center;
            Size = size;
        }

        public Vec3 Center { get; }

        public Vec3 Size { get; }
    }
}
