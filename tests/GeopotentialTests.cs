/*
 * Checks Geopotential against hand-worked results and against properties any potential's gradient
 * must have. The first test matches a normalized zonal term with FromJ2, then a normalized (2, 1)
 * term in a turned frame with its analytic gradient. The second differentiates the lunar field
 * numerically and tests the Jacobian for symmetry and zero trace.
 */
using System;
using Xunit;

namespace VellaRio.Core.Tests;

public class GeopotentialTests
{
    /// <summary>
    /// Zero angular velocity keeps theta at 0, so the body-fixed axes are (1,0,0), (0,1,0) and
    /// (0,0,1), the inertial axes at any time.
    /// </summary>
    private static readonly BodyRotation Fixed = new(new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), 0, 0);

    [Fact]
    public void FullyNormalizedTermsAreUnnormalizedBeforeEvaluation()
    {
        const double gravitationalParameter = 4.9028e12;
        const double radius = 1.738e6;
        const double j2 = 2.0e-4;
        double x = 1.1e6, y = 0.7e6, z = -1.3e6;
        var position = new Vector3d(x, y, z);

        // N(2,0) = sqrt(5 · 2!/2!) = sqrt(5), so this value unnormalizes to -j2, the term FromJ2
        // builds.
        Vector3d zonal = Geopotential.FromFullyNormalized(
                radius, Fixed, new[] { new SphericalHarmonicCoefficient(2, 0, -j2 / Math.Sqrt(5), 0) })
            .Acceleration(position, gravitationalParameter, 0);
        KnownGeopotentialsTests.AssertClose(
            Geopotential.FromJ2(radius, Fixed, j2).Acceleration(position, gravitationalParameter, 0), zonal);

        // U = 3 GM R^2 z (C x + S y) / r^5 for the unnormalized (2, 1) term, whose normalization
        // factor is sqrt(2 * 5 * 1! / 3!). A quarter turn past Epoch about +Z puts body-fixed x
        // along inertial +Y and y along -X, so body-fixed (a, b, c) is inertial (-b, a, c).
        const double normalizedC = 3.5e-5, normalizedS = -1.2e-5;
        double c = normalizedC * Math.Sqrt(10.0 / 6.0), s = normalizedS * Math.Sqrt(10.0 / 6.0);
        var rotation = new BodyRotation(new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), 1e-3, 50.0);
        // The time gives theta = 1e-3 · (pi/2 / 1e-3) = pi/2, so the inertial input (-y, x, z) is
        // body-fixed (x, y, z).
        Vector3d tesseral = Geopotential.FromFullyNormalized(
                radius, rotation, new[] { new SphericalHarmonicCoefficient(2, 1, normalizedC, normalizedS) })
            .Acceleration(new Vector3d(-y, x, z), gravitationalParameter, 50.0 + Math.PI / 2 / 1e-3);
        double r2 = x * x + y * y + z * z;
        double f = z * (c * x + s * y);
        double k = 3 * gravitationalParameter * radius * radius / Math.Pow(r2, 2.5);
        // With k = 3 GM R^2 / r^5, the body-fixed gradient is (k(cz - 5fx/r²), k(sz - 5fy/r²),
        // k(cx + sy - 5fz/r²)), mapped to inertial as (-gy, gx, gz).
        KnownGeopotentialsTests.AssertClose(
            new Vector3d(-k * (s * z - 5 * f * y / r2), k * (c * z - 5 * f * x / r2), k * (c * x + s * y - 5 * f * z / r2)),
            tesseral);
    }

    [Fact]
    public void Degree50LunarFieldIsASymmetricTraceFreeGradient()
    {
        Geopotential field = KnownGeopotentials.ForBody("Luna", Fixed)!;
        var position = new Vector3d(0.9e6, -1.1e6, 1.05e6);
        // Each column comes from a central difference over ±1 m, whose error shrinks with the step
        // squared.
        const double step = 1.0;
        var jacobian = new double[3, 3];
        for (int j = 0; j < 3; j++)
        {
            var offset = new Vector3d(j == 0 ? step : 0, j == 1 ? step : 0, j == 2 ? step : 0);
            Vector3d ahead = field.Acceleration(position + offset, 4.9028e12, 0);
            Vector3d behind = field.Acceleration(position + offset * -1, 4.9028e12, 0);
            jacobian[0, j] = (ahead.X - behind.X) / (2 * step);
            jacobian[1, j] = (ahead.Y - behind.Y) / (2 * step);
            jacobian[2, j] = (ahead.Z - behind.Z) / (2 * step);
        }

        double scale = 0;
        foreach (double entry in jacobian)
            scale = Math.Max(scale, Math.Abs(entry));
        // The point is about 1767 km from the centre, outside the 1738 km sphere, where the
        // potential is harmonic and the trace, its Laplacian, is zero.
        Assert.True(Math.Abs(jacobian[0, 0] + jacobian[1, 1] + jacobian[2, 2]) < 1e-7 * scale);
        // The Jacobian of a gradient is a Hessian, so each off-diagonal pair must match.
        Assert.True(Math.Abs(jacobian[0, 1] - jacobian[1, 0]) < 1e-7 * scale);
        Assert.True(Math.Abs(jacobian[0, 2] - jacobian[2, 0]) < 1e-7 * scale);
        Assert.True(Math.Abs(jacobian[1, 2] - jacobian[2, 1]) < 1e-7 * scale);
    }
}
