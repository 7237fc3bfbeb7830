namespace VellaRio.Core;

/// <summary>
/// One term of a spherical-harmonic gravity expansion: C multiplies cos(m lambda) and S
/// multiplies sin(m lambda) for degree n and order m. Whether the pair is fully normalized or
/// unnormalized depends on who holds it, since tables are published normalized while the
/// evaluation runs on unnormalized values.
/// </summary>
public readonly record struct SphericalHarmonicCoefficient(int Degree, int Order, double C, double S);
