/*
 * A pickup whose Excute just destroys its game object.
 */
using UnityEngine;

public class ItemGold : ItemBase {

	public int m_Point = 20;

	// Use this for initialization
	void Start()
	{
		Serialized();
	}
	

	void Update () {
		UpdateAction();
	}

	public override void Excute() {

		Destroy(gameObject);
	}
}
