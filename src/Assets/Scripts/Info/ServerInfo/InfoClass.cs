/*
 * Declares an empty class with no state beyond a parameterless constructor.
 */
using UnityEngine;

public class InfoClass 
{
    public InfoClass() 
    {
    
    }
}
