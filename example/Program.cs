using System;

namespace VellaRio.Core.Example;

/// <summary>
/// Asks KnownGeopotentials for Luna at each fidelity and for Earth, and prints the acceleration
/// that each field adds to the point mass, so a caller sees the whole path in one place.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        var lunarRotation = new BodyRotation(new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), 2 * Math.PI / (27.321661 * 86400), 0);
        var earthRotation = new BodyRotation(new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), 7.2921159e-5, 0);

        // 100 km above the 1738 km lunar reference sphere, at latitude 30 degrees.
        double lunarRadius = 1.738e6 + 100e3;
        var lunarPosition = new Vector3d(lunarRadius * Math.Cos(Math.PI / 6), 0, lunarRadius * Math.Sin(Math.PI / 6));
        foreach (LunarGravityFidelity fidelity in Enum.GetValues<LunarGravityFidelity>())
        {
            Geopotential field = KnownGeopotentials.ForBody("Luna", lunarRotation, fidelity)!;
            Console.WriteLine($"Luna {fidelity}: {field.Acceleration(lunarPosition, 4.9028e12, 0)} m/s^2");
        }

        // 500 km above the 6378.137 km Earth reference sphere, at latitude 45 degrees.
        double earthRadius = 6378137.0 + 500e3;
        var earthPosition = new Vector3d(earthRadius * Math.Cos(Math.PI / 4), 0, earthRadius * Math.Sin(Math.PI / 4));
        Geopotential earth = KnownGeopotentials.ForBody("Earth", earthRotation)!;
        Console.WriteLine($"Earth J2: {earth.Acceleration(earthPosition, 3.986004418e14, 0)} m/s^2");

        Console.WriteLine(KnownGeopotentials.ForBody("Mars", earthRotation) is null ? "Mars: no gravity field" : "Mars: a gravity field");
    }
}
