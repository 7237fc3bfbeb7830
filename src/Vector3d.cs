namespace VellaRio.Core;

/// <summary>
/// A position or acceleration in double precision. System.Numerics.Vector3 holds floats, whose
/// step at 10^6 m is already a tenth of a metre, too coarse for orbits.
/// </summary>
public readonly record struct Vector3d(double X, double Y, double Z)
{
    public static Vector3d operator +(Vector3d left, Vector3d right) =>
        new(left.X + right.X, left.Y + right.Y, left.Z + right.Z);

    public static Vector3d operator *(Vector3d vector, double scale) =>
        new(vector.X * scale, vector.Y * scale, vector.Z * scale);

    public static double Dot(Vector3d left, Vector3d right) =>
        left.X * right.X + left.Y * right.Y + left.Z * right.Z;

    public static Vector3d Cross(Vector3d left, Vector3d right) =>
        new(
            left.Y * right.Z - left.Z * right.Y,
            left.Z * right.X - left.X * right.Z,
            left.X * right.Y - left.Y * right.X);
}
