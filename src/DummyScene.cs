/*
 * A menu that keeps the base update and only logs when back is pressed.
 */
using UnityEngine;

public class DummyScene : BaseMenu
{
	public override void Update ()
	{
		base.Update ();
	}

	public override void OnBackBtnPress ()
	{
		Debug.Log ("Custom Back Button Implementation");
	}
}
