/*
 * A double-tap button that makes the player double-move right or left when EasyTouch reports a
 * double tap on this object.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class BtnMoveController : MonoBehaviour
{
    public int typeOfBtn;
    public GameObject Player;
    #region Register /Unregister EasyTouch event
    void OnEnable()
    {
        EasyTouch.On_DoubleTap += BtnMove;
    }

    void OnDisable()
    {
        // Unsubsribe
        EasyTouch.On_DoubleTap -= BtnMove;
    }
    #endregion

    public void BtnMove(Gesture gesture)
    {
        if (gesture.pickedObject != null && gesture.pickedObject == this.gameObject)
        {
            // Only 0 means right; any other value means left.
            if (typeOfBtn == 0)
            {
                Player.GetComponent<PlayerController>().doubleRight();
            }
            else
            {
                Player.GetComponent<PlayerController>().doubleLeft();
            }
        }
    }
}
