/// <summary>
/// Settings for a computer-controlled duel opponent: damage range, fire interval range, shoot
/// ratio, and whether it should lose. Defaults are 10–30 damage, 1–2 interval and a 0.8 ratio, and
/// each constructor overwrites only the values it takes.
/// </summary>
public class RobotInfo
{
    public bool shouldLose = false;
    public float minDamage = 10;
    public float maxDamage = 30;
    public float minFireInterval = 1.0f;
    public float maxFireInterval = 2.0f;
    public float shootRatio = 0.8f;

    public RobotInfo()
    {
    }

    public RobotInfo(bool shouldLose)
    {
        this.shouldLose = shouldLose;
    }

    public RobotInfo(float minDamage, float maxDamage, float minFireInterval, float maxFireInterval, float shootRatio, bool shouldLose)
    {
        this.minDamage = minDamage;
        this.maxDamage = maxDamage;
        this.minFireInterval = minFireInterval;
        this.maxFireInterval = maxFireInterval;
        this.shootRatio = shootRatio;
        this.shouldLose = shouldLose;
    }
}
