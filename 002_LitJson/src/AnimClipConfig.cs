/*
 * Holds one animation clip's playback settings, keyed by a case-sensitive name, with every value
 * fixed at construction.
 */
using UnityEngine;

public class AnimClipConfig
{
	//note parameter name are case sensitive, works as implicit contracts between designers and programmers
	public AnimClipConfig(string _key, WrapMode _wrapMode, AnimationBlendMode _blendMode, float _weight, int _layer = -1, float _speed = -1)
	{
		key = _key;
		wrapMode = _wrapMode;
		blendMode = _blendMode;
		weight = _weight;
		layer = _layer;
		speed = _speed;
	}
	
	/// <summary>
	/// Bone variant: weight stays 0 and speed is set to -1, while the other constructor leaves bone
	/// null.
	/// </summary>
	public AnimClipConfig(string _key, WrapMode _wrapMode, AnimationBlendMode _blendMode, int _layer, Transform _bone)
	{
		key = _key;
		wrapMode = _wrapMode;
		blendMode = _blendMode;
		layer = _layer;
		bone = _bone;
		speed = -1;
	}
	
	/// <summary>
	/// Private setters make every property read-only outside the constructors.
	/// </summary>
	public string key
	{get; private set;}
	
	public WrapMode wrapMode
	{get; private set;}
	
	public AnimationBlendMode blendMode
	{get; private set;}
	
	public float weight
	{get; private set;}
	
	public int layer
	{get; private set;}
	
	public float speed
	{get; private set;}
	
	public Transform bone
	{get; private set;}
}
