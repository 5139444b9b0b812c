/*
 * Each frame copies the alpha of the "demage_enemy" slot in this object's skeleton animation into
 * the child label's text colour, so the label fades along with that animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaberCriDamageScript : MonoBehaviour
{
    private Text                       mText;
    private void Start()
    {
        Transform mTransform = transform.GetChildTransform( "Label");
        mText = mTransform.GetComponent< Text>();
    }

    private void TextUpdate()
    {
        // Skipped when no Text component was found on the "Label" child.
        if( null != mText)
        {
            Color mColor = mText.color;
            mColor.a = transform.GetComponent< SkeletonAnimation>().skeleton.FindSlot( "demage_enemy").a;
            mText.color = mColor;
        }
    }

    private void Update()
    {
        TextUpdate();
    }
}
