/*
 * The abstract achievement backend, with a static Instance slot that the installer fills. Each
 * operation returns a task whose bool reports success, and commit=false lets an implementation
 * defer persisting.
 */
using System.Threading.Tasks;

public abstract class AchievementManager
{
    public static AchievementManager Instance;

    public abstract Task<bool> IncrementStatAsync(AchievementDefinition achievementDefinition, int step = 1, bool commit = true);
    public abstract Task<bool> UnlockAchievementAsync(AchievementDefinition definition, bool commit = true);
    public abstract Task<bool> CommitAsync();
    public abstract Task<bool> ResetAllAchievementsAsync();
}
