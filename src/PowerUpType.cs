/// <summary>
/// The power-ups a PowerUp pickup hands to PowerUpManager.ActivatePowerUp.
/// </summary>
public enum PowerUpType
{
    HighJump,
    LongJump,
    SpeedBoost,
    Invincible,
    CoinMagnet,
    LowGravity,
    Shield,
    SlowFall,
    SmallPug
}
