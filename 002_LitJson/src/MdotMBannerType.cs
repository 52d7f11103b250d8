/// <summary>
/// Eight banner sizes that add 1024x768 and 768x1024 and drop 468x60, so values differ from
/// MdotMBanner.
/// </summary>
public enum MdotMBannerType
{
	Size_300x50,
	Size_320x50,
	Size_300x250,
	Size_320x480,
	Size_480x320,
	Size_1024x768,
	Size_768x1024,
	Size_728x90
}
