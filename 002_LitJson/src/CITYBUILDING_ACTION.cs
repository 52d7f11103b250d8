using UnityEngine;

public enum CITYBUILDING_ACTION
{
	TAKE			= 1,
	BUILD			= 2,		// for example invade another player mine, I need to build my own mine before taking enemy's mine
	COLLECT			= 3,
	UPGRADE			= 4,
	COMPLETE		= 5,
	INSTANT			= 6,
}
