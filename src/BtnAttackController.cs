/*
 * A touch button that, when EasyTouch reports a touch-down on this object, tells the player to
 * attack; at start it shows the attack icon for the selected character.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class BtnAttackController : MonoBehaviour
{
    public PlayerController Player;
	 public tk2dSprite iconAtk;
	private string[] namesprite = new string[] { "h1atk", "h2atk", "h3atk", "h4atk", "h5atk" };
	// Use this for initialization
    void Start()
    {
		// GameManager.idplayer indexes the five sprite names, so it must be 0 to 4.
		iconAtk.SetSprite(namesprite[GameManager.idplayer]);
    }
	
	#region Register /Unregister EasyTouch event
	void OnEnable()
    {
        EasyTouch.On_TouchDown += BtnAttack;
    }

    void OnDisable()
    {
        // Unsubsribe
        EasyTouch.On_TouchDown -= BtnAttack;
    }
    #endregion
    
    void BtnAttack(Gesture gesture)
    {
        if (gesture.pickedObject != null && gesture.pickedObject == this.gameObject)
        {
            Player.OnclickAttack();
        }
    }
}
