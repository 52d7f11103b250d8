using UnityEngine;

public enum CHALLENGE_REASON_CODE
{
	CHALLENGER_NORMAL_CHALLENGE = 1,	// Normally, someone challenges me out of corress or lucky draw or dumb phone
	CHALLENGER_CAUGHT_THIEF = 2,		// Warning, someone is robbing ur money, challenge me before he/she escape
}
