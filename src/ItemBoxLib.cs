using UnityEngine;

/// <summary>
/// Adds no behavior over ItemBoxBase; Start and Update are empty.
/// </summary>
public class ItemBoxLib : ItemBoxBase 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
