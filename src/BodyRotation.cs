using System;

namespace VellaRio.Core;

/// <summary>
/// Uniform spin about a fixed axis, given in the caller's inertial frame. Pole is the unit spin
/// axis, PrimeMeridian the unit vector in the equator towards longitude 0 at Epoch (s), and
/// AngularVelocity is in rad/s. A field's coefficients are fixed to the body, so every
/// evaluation turns the inertial position into these axes and the result back out.
/// </summary>
public sealed record BodyRotation(Vector3d Pole, Vector3d PrimeMeridian, double AngularVelocity, double Epoch)
{
    /// <summary>Gives the inertial vector's components along the body-fixed axes at the time.</summary>
    public Vector3d ToBodyFixed(Vector3d inertial, double time)
    {
        (Vector3d x, Vector3d y) = EquatorialAxes(time);
        return new Vector3d(Vector3d.Dot(inertial, x), Vector3d.Dot(inertial, y), Vector3d.Dot(inertial, Pole));
    }

    /// <summary>Gives the inertial vector whose body-fixed components at the time are these.</summary>
    public Vector3d ToInertial(Vector3d bodyFixed, double time)
    {
        (Vector3d x, Vector3d y) = EquatorialAxes(time);
        return x * bodyFixed.X + y * bodyFixed.Y + Pole * bodyFixed.Z;
    }

    /// <summary>
    /// The body-fixed x and y axes at the time: the prime meridian turned by
    /// AngularVelocity (time - Epoch) about the pole, and the pole crossed with it. The z axis is
    /// the pole itself.
    /// </summary>
    private (Vector3d X, Vector3d Y) EquatorialAxes(double time)
    {
        double theta = AngularVelocity * (time - Epoch);
        Vector3d x = PrimeMeridian * Math.Cos(theta) + Vector3d.Cross(Pole, PrimeMeridian) * Math.Sin(theta);
        return (x, Vector3d.Cross(Pole, x));
    }
}
