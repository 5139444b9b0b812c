/*
 * Loading panel whose Init override only activates its game object.
 */
using UnityEngine;

public class PanelLoadingScript : PanelBaseScript {

	public override void Init(){
		
		gameObject.SetActive(true);


	}
}
