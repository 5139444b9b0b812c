/*
 * Item panel whose Init and Press overrides both have empty bodies.
 */
using UnityEngine;

public class PanelItemScript : PanelBaseScript {

	public override void Init(){
		
	}
	
	public  override void Press(GameObject oBtn)
	{
	}
}
