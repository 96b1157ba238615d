/*
 * Holds an animation name and whether it loops; looping defaults to true.
 */
using UnityEngine;

public class AnimationQueueProperties {
	
	public string AnimationName;
	public bool Loop;
	
	public AnimationQueueProperties(string inAnimationName, bool inLoop = true)
	{
		this.AnimationName = inAnimationName;
		this.Loop = inLoop;
	}
}
