/// <summary>
/// Per-platform device queries: OS type, several device identifiers, OS and bundle versions, a
/// persistent storage path, push-notification and vibration capability.
/// </summary>
internal interface IHNTools
{
	OS_TYPE OsType();

	string DeviceId();

	string AndroidId();

	string AndroidTelephonyId();

	string OsVersion();

	bool CanReceivePushNotification();

	string ResourceUpdaterUrlFormatPlatform();

	string PersistentDataPath();

	string GetNotificationData();

	string Odin();

	string MacAddress();

	string OpenUdid();

	string AppleAdsId();

	bool IsAppleAdsTrackEnabled();

	string BundleIdentifier();

	string BundleVersion();

	bool HasVibrator();
}
