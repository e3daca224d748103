/*
 * Holds a bob clip. Serializable lets Unity store it as a field.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraAnimations
{
		public AnimationClip BobAnimation;
}
