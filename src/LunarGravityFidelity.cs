namespace VellaRio.Core
{
    /// <summary>
    /// Maximum harmonic degree of the lunar gravity model (spherical-harmonic expansion).
    /// Higher degree = better accuracy near perilune but more expensive.
    /// </summary>
    public enum LunarGravityFidelity
    {
        /// <summary>
        /// Each member's numeric value equals its harmonic degree, so casting to int yields the
        /// degree.
        /// </summary>
        Degree10 = 10,
        Degree20 = 20,
        Degree30 = 30,
        Degree40 = 40,
        Degree50 = 50,
    }
}
