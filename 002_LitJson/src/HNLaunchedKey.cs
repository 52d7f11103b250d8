/*
 * A key that tells this launch of the app apart from every other one; LogSystem sends it with
 * each log, so the logs of one launch can be grouped.
 */
using System;

public static class HNLaunchedKey
{
	public static readonly string LaunchedKey = Guid.NewGuid().ToString("N");
}
