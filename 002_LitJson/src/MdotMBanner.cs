/// <summary>
/// Seven banner sizes named by their dimensions, with underlying values from 0 to 6.
/// </summary>
public enum MdotMBanner
{
	Size_300x50,
	Size_320x50,
	Size_300x250,
	Size_320x480,
	Size_480x320,
	Size_468x60,
	Size_728x90
}
