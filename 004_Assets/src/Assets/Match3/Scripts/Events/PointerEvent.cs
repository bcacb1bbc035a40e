/*
 * A UnityEvent passing PointerEventData to listeners. It is tagged at construction with a type
 * string, such as one of the POINT_ constants, which cannot change afterwards.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Assets.Match3.Scripts.Events
{


	public class PointerEvent : UnityEvent<PointerEventData>
	{

		public const string POINT_DOWN = "PointDown";
		public const string POINT_UP = "PointUp";
		public const string POINT_MOVE = "PointMove";
		public const string POINT_CLICK = "PointClick";

		private string _type;

		public PointerEvent (string type)
		{
			_type = type;
		}

		public string type
		{
			get
			{
				return _type;
			}
		}
	}
}
