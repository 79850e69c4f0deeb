/*
 * Draws one line of text centred in a label box whose top-left corner is the scaled x, y. It also
 * shows the object's tooltip in a fixed-size box next to that point.
 */
using UnityEngine;


internal sealed class TextCenter : TextObject
{
        


    /// <summary>
    /// Center a text object at the position x, y
    /// </summary>           
    public TextCenter(
        string ID,
        float x,
        float y,
        string text,
        string font,
        string colour,
        ErrorFileClass errorFileHandler,
        string toolTip,
        int fontSize)

        : base(ID, x, y, text, font, colour, 0, errorFileHandler, toolTip, fontSize)
    {

        // Runs after the base constructor has built the shared textStyle, so the text is centred
        // inside whatever labelBounds onGUI computes.
        textStyle.alignment = TextAnchor.MiddleCenter;

    }
   
	
	/// <summary>
    /// Expected result:   onGUI
    /// </summary>
    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {        
		float width = bounds.y;
		// The box is a fixed 20 units tall before scaling, so with scaleFactor.y of 1.5 the text
		// is centred vertically in a 30 pixel band.
		float height = 20;
		   
        labelBounds = new Rect(x * scaleFactor.x, y * scaleFactor.y, width * scaleFactor.x, height * scaleFactor.y);
        AutoCentre(ref labelBounds);
    
        GUIContent text = new GUIContent(this.text, ID);
       
        GUI.Label(labelBounds, text, textStyle);
        return new UIReturnObject();
    
    }


    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            Debug.Log(toolTip);
            float height = 60;

            float width = 200;

            // The tooltip sits 120 pixels right of the scaled anchor. If it would run past the
            // right screen edge it flips to the left of the anchor, and if it runs past the bottom
            // it is pulled up to touch the bottom edge.
            float x = this.x * scaleFactor.x + 120;
            float y = this.y * scaleFactor.y;


            if (x + width > Screen.width)
            {
                x = this.x * scaleFactor.x - width;
            }

            if (y + height > Screen.height)
            {
                y = Screen.height - height;
            }

            Rect boxBounds = new Rect(x, y, width, height);

            GUI.Label(boxBounds, toolTip, toolTipStyle);
        }
    }
}
