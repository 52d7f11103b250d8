/// <summary>
/// Holds integer codes for locally scheduled notifications and maps them onto APNS_TYPE values.
/// SERVER_SCHEDULE and any unknown code map to APNS_TYPE.INVALID, and the method returns the enum's
/// integer value.
/// </summary>
public class LocalNotificationType
{
    public const int ENERGY_FULL = 1;
    public const int SAFE_EXPIRE = 2;
    public const int SERVER_SCHEDULE = 3;
    public const int BHL_EXPIRED = 4;
    public const int GUN_EXPIRE = 5;
    
    public static int ConvertLocalNotificationTypeToApnsType(int localNotificationType)
    {
        switch (localNotificationType)
        {
            case ENERGY_FULL :
                return (int) APNS_TYPE.ENERGY_FULL;
            case SAFE_EXPIRE :
                return (int) APNS_TYPE.SAFE_WILL_EXPIRE;
            case BHL_EXPIRED :
                return (int) APNS_TYPE.BHL_EXPIRED;
            case GUN_EXPIRE :
                return (int) APNS_TYPE.GUN_EXPIRE;
        }
        return (int) APNS_TYPE.INVALID;
    }
}
