// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), a touch gesture plug-in that no registry serves:
// a small working replacement that reads Input.touches each frame and raises the two gestures the
// scripts listen to, with the object under the finger.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public GameObject pickedObject;
	}

	public class EasyTouch : MonoBehaviour
	{
		public static event Action<Gesture> On_TouchDown;
		public static event Action<Gesture> On_DoubleTap;
		GameObject lastTap;
		float lastTapTime = -1;

		void Update()
		{
			foreach (Touch touch in Input.touches)
			{
				Gesture gesture = new Gesture();
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 100f)) gesture.pickedObject = hit.collider.gameObject;
				if (touch.phase == TouchPhase.Began)
				{
					// A second tap on the same object within 0.3 s is a double tap.
					if (lastTapTime >= 0 && Time.time - lastTapTime <= 0.3f && gesture.pickedObject == lastTap)
					{
						lastTapTime = -1;
						if (On_DoubleTap != null) On_DoubleTap(gesture);
					}
					else
					{
						lastTap = gesture.pickedObject;
						lastTapTime = Time.time;
					}
				}
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && On_TouchDown != null) On_TouchDown(gesture);
			}
		}
	}
}
