/// <summary>
/// Holds a fixed set of achievement definitions, each with a native ID string and, for
/// counter-style entries, an optional stat range. IsStat is true exactly when a range is present.
/// FromWorld maps world numbers 1 to 4 onto the four main-stage entries and reports false with a
/// null result for any other number. ToString returns the native ID, so a definition prints as its
/// ID in log messages.
/// </summary>
public class AchievementDefinition
{
    /// <summary>
    /// The Steam manager uses this flag to decide which operation applies: stats can only be
    /// incremented and plain entries can only be unlocked.
    /// </summary>
    public bool IsStat => Range.HasValue;
    public string NativeId { get; }
    public AchievementStatRange? Range { get; }

    public AchievementDefinition(string nativeId, AchievementStatRange? range = null)
    {
        NativeId = nativeId;
        Range = range;
    }

    /// <summary>
    /// Example: FromWorld(3, out d) sets d to BeatSteamPowered and returns true, while FromWorld(0,
    /// out d) or FromWorld(5, out d) sets d to null and returns false, so callers must check the
    /// return value before using result.
    /// </summary>
    public static bool FromWorld(int nextWorld, out AchievementDefinition result)
    {
        switch (nextWorld)
        {
            case 1:
                result = BeatLaboratory;
                return true;
            case 2:
                result = BeatPrehistoric;
                return true;
            case 3:
                result = BeatSteamPowered;
                return true;
            case 4:
                result = BeatMeowTopia;
                return true;
            default:
                result = null;
                return false;
        }
    }

    public override string ToString()
    {
        return NativeId;
    }

    /// <summary>
    /// The main-stage entries carry no range, so they are unlocked directly rather than counted.
    /// </summary>
    public static AchievementDefinition BeatLaboratory = new("DPS_MAIN_001");
    public static AchievementDefinition BeatPrehistoric = new("DPS_MAIN_002");
    public static AchievementDefinition BeatSteamPowered = new("DPS_MAIN_003");
    public static AchievementDefinition BeatMeowTopia = new("DPS_MAIN_004");
    /// <summary>
    /// Stat entries carry bounds such as 0 and 500, and the Steam manager clamps each increment
    /// into them.
    /// </summary>
    public static AchievementDefinition Collect500Gold = new("DPS_SIDE_001_STAT", new AchievementStatRange(0 ,500));
    public static AchievementDefinition SwitchDimension = new("DPS_SIDE_002_STAT", new AchievementStatRange(0 ,200));
    public static AchievementDefinition BarkAtSker = new("DPS_SIDE_003");
    public static AchievementDefinition PurchaseHats = new("DPS_SIDE_004_STAT", new AchievementStatRange(0 ,5));
    public static AchievementDefinition Collect1000Gold = new("DPS_SIDE_005_STAT", new AchievementStatRange(0 ,1000));
    public static AchievementDefinition PerfectRun = new("DPS_SIDE_006");
    public static AchievementDefinition AllPurples = new("DPS_SIDE_007");
    public static AchievementDefinition BeatSker = new("DPS_SIDE_008");
    public static AchievementDefinition TurnSker = new("DPS_SIDE_009");
    public static AchievementDefinition WearHatInGame = new("DPS_SIDE_010");
    public static AchievementDefinition FailTutorial = new("DPS_SIDE_011");
}
