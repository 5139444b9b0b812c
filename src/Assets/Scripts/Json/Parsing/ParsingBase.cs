/*
 * Base whose virtual Parse does nothing until a subclass overrides it.
 */
using UnityEngine;

public class ParsingBase {

	public ParsingBase() {}
	
	public virtual void Parse(string strContent)
    {
	
	}
}
