using UnityEngine;

namespace Ralnetia
{
	/// <summary>
	/// Abstract base holding an indicator's target, arrow object, scale and fade timing state;
	/// subclasses implement onScreen and UpdateEffects.
	/// </summary>
	public abstract class ArrowIndicator : Object
	{
		public Indicator indicator;

		public int indicatorID;

		public Transform target;

		public GameObject arrow;

		public Vector3 VR_scale;

		public abstract bool onScreen { get; set; }

		protected bool _onScreen;
		protected bool _onScreenNextValue;

		protected Color transColor;

		protected bool fadingToOn = false;
		protected bool fadingToOff = false;
		protected bool fadingUp = false;
		protected float timeStartLerp;
		protected float elapsedTime;
		protected float lerpAmount;

		public abstract void UpdateEffects();
	}
}
