/// <summary>
/// Reward table. _mustDriver holds total-distance thresholds in the units of Func.S (100000 is
/// 1000 KM); popup index 7 is the vehicle reward, after the seven driver rewards.
/// </summary>
public static class AchiveMent
{
    public static float[] _mustDriver = { 100, 1000, 5000, 10000, 50000, 100000, 500000 };
    public static float[] _CoinGetAfterDriver = { 10, 20, 50, 100, 200, 500, 1000 };
    /// <summary>The 1000 KM coins of vehicle n, at n - 1.</summary>
    public static float[] _CoinGetAfterDriverVehicle = { 500, 800 };
}
