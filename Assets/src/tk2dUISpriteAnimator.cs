/*
 * Sprite animator driven each LateUpdate by tk2dUITime, which ignores time scale.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	public override void LateUpdate() {
		UpdateAnimation( tk2dUITime.deltaTime );
	}
}
