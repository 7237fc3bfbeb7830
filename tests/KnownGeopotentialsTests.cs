/*
 * Checks the KnownGeopotentials lookup: Earth's field against the closed-form J2 acceleration in a
 * turned frame, Luna's default fidelity against the explicit ones, and which inputs give null or
 * throw. AssertClose here is also used by GeopotentialTests.
 */
using System;
using Xunit;

namespace VellaRio.Core.Tests;

public class KnownGeopotentialsTests
{
    private const double LunarGravitationalParameter = 4.9028e12;

    private static readonly BodyRotation LunarRotation =
        new(new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), 2.6617e-6, 0);

    [Fact]
    public void EarthGivesTheClosedFormJ2AccelerationInBodyFixedAxes()
    {
        const double gravitationalParameter = 3.986004418e14;
        const double radius = 6378137.0;
        // The closed form below agrees only if the Earth field uses this radius and J2.
        const double j2 = 0.00108262668;
        // Pole along inertial +X and a quarter turn past Epoch: the body-fixed x axis is then
        // inertial +Z, y is -Y and z is +X, so body-fixed (a, b, c) is inertial (c, -b, a).
        const double angularVelocity = 7.2921159e-5;
        var rotation = new BodyRotation(new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), angularVelocity, 100.0);
        double time = 100.0 + Math.PI / 2 / angularVelocity;
        double x = 4.1e6, y = -3.2e6, z = 4.4e6;

        // Inertial (z, -y, x) is x · (0,0,1) + y · (0,-1,0) + z · (1,0,0), so the field sees
        // body-fixed (x, y, z).
        Vector3d acceleration = KnownGeopotentials.ForBody("Earth", rotation)!
            .Acceleration(new Vector3d(z, -y, x), gravitationalParameter, time);

        double r2 = x * x + y * y + z * z;
        double factor = -1.5 * j2 * gravitationalParameter * radius * radius / Math.Pow(r2, 2.5);
        double oblate = 1 - 5 * z * z / r2;
        // The closed form gives body-fixed (factor·x·oblate, factor·y·oblate, factor·z·(3 -
        // 5z²/r²)); by the mapping above it is inertial (third, -second, first).
        AssertClose(new Vector3d(factor * z * (3 - 5 * z * z / r2), -factor * y * oblate, factor * x * oblate), acceleration);
    }

    [Fact]
    public void LunaDefaultsToDegree50AndDiffersFromDegree10()
    {
        // 100 km above the 1738 km reference sphere, off the equator.
        var position = new Vector3d(1.2e6, -0.8e6, 1.0e6) * (1.838e6 / Math.Sqrt(3.08e12));

        Vector3d byDefault = KnownGeopotentials.ForBody("Luna", LunarRotation)!.Acceleration(position, LunarGravitationalParameter, 500.0);
        Vector3d degree50 = KnownGeopotentials.ForBody("Luna", LunarRotation, LunarGravityFidelity.Degree50)!
            .Acceleration(position, LunarGravitationalParameter, 500.0);
        Vector3d degree10 = KnownGeopotentials.ForBody("Luna", LunarRotation, LunarGravityFidelity.Degree10)!
            .Acceleration(position, LunarGravitationalParameter, 500.0);

        // Record equality is exact, so the default must give the same doubles as Degree50, not
        // merely close ones.
        Assert.Equal(degree50, byDefault);
        Assert.NotEqual(degree10, byDefault);
    }

    [Fact]
    public void NoFieldForANullRotationOrAnUnknownIdAndAnUndefinedFidelityThrows()
    {
        Assert.Null(KnownGeopotentials.ForBody("Earth", null));
        Assert.Null(KnownGeopotentials.ForBody("Luna", null));
        // The lookup is case-sensitive: "luna" finds nothing.
        Assert.Null(KnownGeopotentials.ForBody("luna", LunarRotation));
        Assert.Null(KnownGeopotentials.ForBody("Mars", LunarRotation));
        Assert.Throws<ArgumentOutOfRangeException>(
            () => KnownGeopotentials.ForBody("Luna", LunarRotation, (LunarGravityFidelity)7));
    }

    internal static void AssertClose(Vector3d expected, Vector3d actual)
    {
        // The tolerance is 1e-12 of the expected vector's length and applies to each component, so
        // a zero expected vector demands exact equality.
        double tolerance = 1e-12 * Math.Sqrt(Vector3d.Dot(expected, expected));
        Assert.True(
            Math.Abs(expected.X - actual.X) <= tolerance
                && Math.Abs(expected.Y - actual.Y) <= tolerance
                && Math.Abs(expected.Z - actual.Z) <= tolerance,
            $"expected {expected}, got {actual}");
    }
}
