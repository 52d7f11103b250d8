using UnityEngine;

/// <summary>
/// Calculating used for benchmark.
/// </summary>
public enum FpsAlgorithms
{
	HARMONIC_AVERAGE,//调和平均 FPS = 总帧数 / 每帧时间总和
	ARITHMETIC_AVERAGE,//算术平均 FPS = fps的和 / 帧数
}

/// <summary>
/// Field currently being edited.
/// </summary>
public enum EDITED_FIELD
{
	NONE,
	PLAYER_NAME,
	PLAYER_LEVEL,
	PLAYER_REWARD,
	PLAYER_WAMPUM,
	PLAYER_GOLD,
	BENCHMARK_RUNTIME,
	BENCHMARK_CAMERA_SPEED,
}
