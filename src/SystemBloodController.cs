using UnityEngine;

/// <summary>
/// The damage number over a hit enemy. EnemyController sets blood right after instantiating it.
/// </summary>
public class SystemBloodController : MonoBehaviour {
	public int blood;

	void Start () {
		tk2dTextMesh text = GetComponent<tk2dTextMesh>();
		text.text = blood.ToString();
		text.Commit();
		Destroy(this.gameObject, 0.6f);
	}
}
