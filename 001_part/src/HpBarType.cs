using UnityEngine;

/// <summary>
/// Hp bar type.
/// HpBar的类型，即血条动画相应需要的类型
/// </summary>
public enum HpBarType{
	player,//玩家的血条
	opponent,//对手的血条
}
