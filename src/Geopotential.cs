using System;
using System.Collections.Generic;
using System.Linq;

namespace VellaRio.Core;

/// <summary>
/// A body's gravity field beyond the point mass, as a spherical-harmonic expansion fixed to the
/// rotating body. Coefficients are held unnormalized, the form that the Cunningham recursion in
/// <see cref="Acceleration"/> works with.
/// </summary>
public sealed class Geopotential
{
    private readonly double referenceRadius;
    private readonly BodyRotation rotation;
    private readonly SphericalHarmonicCoefficient[] coefficients;

    /// <summary>
    /// The acceleration of a degree-n term needs V and W up to degree and order n + 1, so the
    /// recursion's tables are two wider than the highest degree. Fixed with the coefficients, it
    /// is found once here rather than on every evaluation.
    /// </summary>
    private readonly int recursionSize;

    private Geopotential(double referenceRadius, BodyRotation rotation, SphericalHarmonicCoefficient[] coefficients)
    {
        this.referenceRadius = referenceRadius;
        this.rotation = rotation;
        this.coefficients = coefficients;
        recursionSize = coefficients.Select(coefficient => coefficient.Degree).DefaultIfEmpty(0).Max() + 2;
    }

    /// <summary>
    /// An oblate body described by J2 alone: J2 is by definition the unnormalized -C(2,0).
    /// </summary>
    public static Geopotential FromJ2(double referenceRadius, BodyRotation rotation, double j2)
    {
        return new Geopotential(referenceRadius, rotation, new[] { new SphericalHarmonicCoefficient(2, 0, -j2, 0) });
    }

    /// <summary>
    /// Takes a published, fully normalized table and unnormalizes each term once, here, by
    /// N(n,m) = sqrt((2 - delta(m,0)) (2n + 1) (n - m)! / (n + m)!). The sequence is enumerated
    /// exactly once, so a lazy, filtered query over a shared table is read here and not kept.
    /// </summary>
    public static Geopotential FromFullyNormalized(
        double referenceRadius,
        BodyRotation rotation,
        IEnumerable<SphericalHarmonicCoefficient> coefficients)
    {
        return new Geopotential(
            referenceRadius,
            rotation,
            coefficients.Select(coefficient =>
            {
                int n = coefficient.Degree;
                int m = coefficient.Order;
                // (n - m)! / (n + m)! as one product of the 2m factors between them, which stays
                // in range where the factorials alone would not.
                double factorialRatio = 1.0;
                for (int k = n - m + 1; k <= n + m; k++)
                    factorialRatio /= k;
                double factor = Math.Sqrt((m == 0 ? 1 : 2) * (2 * n + 1) * factorialRatio);
                return coefficient with { C = coefficient.C * factor, S = coefficient.S * factor };
            }).ToArray());
    }

    /// <summary>
    /// The inertial acceleration (m/s^2) that the field's terms give at an inertial position (m)
    /// and time (s), for a body whose GM is gravitationalParameter (m^3/s^2). The point-mass term
    /// GM/r^2 is not part of the model, whose tables start at degree 2, so the caller adds it.
    /// The gradient of U = (GM/r) sum (R/r)^n P(n,m)(sin latitude) (C cos(m longitude) +
    /// S sin(m longitude)) is taken with the Cunningham V/W recursion in body-fixed Cartesian
    /// coordinates (Montenbruck and Gill, Satellite Orbits, 3.2), which has no singularity at
    /// the poles.
    /// </summary>
    public Vector3d Acceleration(Vector3d position, double gravitationalParameter, double time)
    {
        Vector3d bodyFixed = rotation.ToBodyFixed(position, time);
        double r2 = Vector3d.Dot(bodyFixed, bodyFixed);
        double x0 = referenceRadius * bodyFixed.X / r2;
        double y0 = referenceRadius * bodyFixed.Y / r2;
        double z0 = referenceRadius * bodyFixed.Z / r2;
        double rho = referenceRadius * referenceRadius / r2;

        var v = new double[recursionSize, recursionSize];
        var w = new double[recursionSize, recursionSize];
        v[0, 0] = referenceRadius / Math.Sqrt(r2);
        for (int m = 0; m < recursionSize; m++)
        {
            if (m > 0)
            {
                v[m, m] = (2 * m - 1) * (x0 * v[m - 1, m - 1] - y0 * w[m - 1, m - 1]);
                w[m, m] = (2 * m - 1) * (x0 * w[m - 1, m - 1] + y0 * v[m - 1, m - 1]);
            }

            if (m + 1 < recursionSize)
            {
                v[m + 1, m] = (2 * m + 1) * z0 * v[m, m];
                w[m + 1, m] = (2 * m + 1) * z0 * w[m, m];
            }

            for (int n = m + 2; n < recursionSize; n++)
            {
                v[n, m] = ((2 * n - 1) * z0 * v[n - 1, m] - (n + m - 1) * rho * v[n - 2, m]) / (n - m);
                w[n, m] = ((2 * n - 1) * z0 * w[n - 1, m] - (n + m - 1) * rho * w[n - 2, m]) / (n - m);
            }
        }

        double ax = 0, ay = 0, az = 0;
        foreach (SphericalHarmonicCoefficient coefficient in coefficients)
        {
            int n = coefficient.Degree;
            int m = coefficient.Order;
            double c = coefficient.C;
            double s = coefficient.S;
            if (m == 0)
            {
                ax -= c * v[n + 1, 1];
                ay -= c * w[n + 1, 1];
            }
            else
            {
                // (n - m + 2)! / (n - m)!
                double f = (n - m + 2) * (n - m + 1);
                ax += 0.5 * (-c * v[n + 1, m + 1] - s * w[n + 1, m + 1] + f * (c * v[n + 1, m - 1] + s * w[n + 1, m - 1]));
                ay += 0.5 * (-c * w[n + 1, m + 1] + s * v[n + 1, m + 1] + f * (-c * w[n + 1, m - 1] + s * v[n + 1, m - 1]));
            }

            az += (n - m + 1) * (-c * v[n + 1, m] - s * w[n + 1, m]);
        }

        double scale = gravitationalParameter / (referenceRadius * referenceRadius);
        return rotation.ToInertial(new Vector3d(ax, ay, az) * scale, time);
    }
}
