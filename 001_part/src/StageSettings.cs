using UnityEngine;

public class StageSettings {
	//Avatar positional, rotational and scale setting for avatar
	//Position X Y Z Rotation X Y Z Scale
	//Avatar and camera setting for avatar in difference scene
	
	//DATA FOR BEFORE YOU START A SCENE
	public static float[] defaultAvatarSetting = new float[]{-5,0,0.65f,0,0,0,5.81f};
	public static float[] defaultCameraSetting = new float[]{-8.62f,7.4f,31.1f,7.94f,180f,0};
	
	//DATA FOR PLAYER SELECTION
	public static float[] saloonAvatarSetting = new float[]{-5f, -2f, 3.79f, 0f, 0, 0, 5.81f};
	public static float[] saloonCameraSetting = new float[]{ -4.53f, 7.4f, 31.1f, 7.94f, 180f, 0f};
	
	public static float[] duelAvatarSetting = new float[]{5.65f,0,10,0,180f,0,3.65f};
	public static float[] duelCameraSetting = new float[]{ 5.56f,6,-40,0, 0, 0 };
	
	public static float[] challegeAvatarSetting = new float[]{-18.3f,-3.7f,-0.42f,0,0,0,5.78f};
	public static float[] challengeCameraSetting = new float[]{-18.3f,7.4f,31.1f,7.94f,180f,1.64f};
}
