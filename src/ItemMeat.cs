/*
 * A meat pickup whose amount Initialize can set. Excute gives that amount, truncated to int, to
 * PlayerController and then destroys the pickup.
 */
using UnityEngine;

public class ItemMeat : ItemBase {

	public float m_Point = 20;

	void Start()
	{
		Serialized();
	}
	

	void Update () {
		UpdateAction();
	}

	public override void Initialize(float point) {
		m_Point = point;
	}

	public override void Excute() {

		PlayerController.Inst.UpdateMeat(this, (int)m_Point);
		Destroy(gameObject);
	}
}
