/*
 * Tween whose update step does nothing, so it changes no property.
 */
using UnityEngine;

public class TweenLetters : UITweener
{

	#region Methods
	protected override void OnUpdate(float factor, bool isFinished)
	{
		
	}

	#endregion
}
