/// <summary>
/// Break limits of the 12 rider hinges, in CharacterCTL._hingePart order: Spine2, Head, ArmL1,
/// ArmL2, ArmR1, ArmR2, LegL, LegL2, FootL, LegR, LegR2, FootR.
/// </summary>
public static class Data
{
    public static float[] BreakForcePart = { 3000, 1500, 1200, 1000, 1200, 1000, 1500, 1200, 1000, 1500, 1200, 1000 };
    public static float[] BreakTorquePart = { 3000, 1500, 1200, 1000, 1200, 1000, 1500, 1200, 1000, 1500, 1200, 1000 };
}
