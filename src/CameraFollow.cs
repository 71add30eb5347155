/*
 * Moves the camera along x with the player, at fixed y 0 and z -10, clamped to a range. It can
 * also shake the camera with DOTween. While a shake runs, following stops so the tween is not
 * overwritten, and Finish clears the flag when the tween completes.
 */
using UnityEngine;
using DG.Tweening;
public class CameraFollow : MonoBehaviour
{
    public int typeCamera;
    public GameObject Player;
    public Vector3 offset;

    private bool isShake = false;
    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(Player.transform.position.x, 0, -10);
    }

    // Update is called once per frame
    void Update()
    {
        if(Player!=null && isShake == false)
        {
			if (typeCamera == 0)
			{
				// For example, player x 10 with offset.x 1 gives 7, which is inside the -3.2 to 15
				// range.
				transform.position = new Vector3 (Mathf.Clamp(Player.transform.position.x - offset.x - 2	,-3.2f, 15), 0, -10);
			} 
			else if (typeCamera == 1) 
			{
				// The camera moves at a sixth of the player's x: x 6 gives 1, and x 30 is clamped
				// to 2.45.
				transform.position = new Vector3 (Mathf.Clamp(Player.transform.position.x / 6, -0.5f, 2.45f), 0, -10);				
			}
        }        
    }

    public void ShakeCamera()
    {
        isShake = true;
        transform.DOShakePosition(0.6f, 0.4f, 20, 80).SetEase(Ease.Linear).OnComplete(Finish);
    }

    public void ShakeCamera1()
    {
        isShake = true;
        transform.DOShakePosition(0.2f, 0.25f, 20, 60).SetEase(Ease.Linear).OnComplete(Finish);
    }

    private void Finish()
    {
        isShake = false;
    }
}
