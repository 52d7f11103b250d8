/*
 * Keeps one process-wide map from avatar name to AvatarData, created the first time Instance is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarStageModel
{
	private static AvatarStageModel _instance;

	private Dictionary<string, AvatarData> avatars;

	private AvatarStageModel()
	{
		// Private contructor for Singleton class
		Init();
	}

	public static AvatarStageModel Instance()
	{
		if (_instance == null)
		{
			_instance = new AvatarStageModel();
		}
		return _instance;
	}

	private void Init()
	{
		avatars = new Dictionary<string, AvatarData>();
	}

	public void AddAvatar(string avatarName, AvatarData avatar)
	{
		// A repeated name is ignored, so the first AvatarData stored under it is kept.
		if (!avatars.ContainsKey(avatarName))
		{
			avatars.Add(avatarName, avatar);
		}
	}

	public AvatarData GetAvatarData(string avatarName)
	{
		// An unknown name returns null instead of throwing.
		if (avatars.ContainsKey(avatarName))
		{
			return avatars[avatarName];
		}

		return null;
	}
}
