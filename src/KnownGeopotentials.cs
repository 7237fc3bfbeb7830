/*
 * Picks a gravity model for a named body, or returns null when the body has no rotation or its id
 * is neither "Earth" nor "Luna".
 */
namespace VellaRio.Core;

public static class KnownGeopotentials
{
    public static Geopotential? ForBody(string id, BodyRotation? rotation)
    {
        // Lunar fidelity defaults to Degree50, and the Earth branch never reads it.
        return ForBody(id, rotation, LunarGravityFidelity.Degree50);
    }

    public static Geopotential? ForBody(
        string id,
        BodyRotation? rotation,
        LunarGravityFidelity lunarGravityFidelity)
    {
        if (rotation is not { } actualRotation)
            return null;

        return id switch
        {
            "Earth" => Geopotential.FromJ2(6378137.0, actualRotation, 0.00108262668),
            "Luna" => LunarGravityModel.Create(actualRotation, lunarGravityFidelity),
            _ => null
        };
    }
}
