using UnityEngine;


internal sealed class TextLeft : TextObject
{
        


    /// <summary>
    /// Left Justify a text object at the position x, y
    /// </summary>           
    public TextLeft(
        string ID,
        float x,
        float y,
        string text,
        string font,
        string colour,
        ErrorFileClass errorFileHandler,
        string toolTip,
        int fontSize)

        : base(ID, x, y, text, font, colour, 1, errorFileHandler, toolTip, fontSize)
    {
            textStyle.alignment = TextAnchor.LowerLeft;
    }

   
	
	/// <summary>
    /// Expected result:   onGUI.
    /// </summary>
    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        
        float width = Screen.width; 	// large width so it will not be relevant.
        float height = Screen.height;	// set initial bound to that of screen size
			
        labelBounds = new Rect(x * scaleFactor.x, y * scaleFactor.y - height, width, height);
        AutoCentre(ref labelBounds);

        GUI.Label(labelBounds, text, textStyle);
        return new UIReturnObject();
    
    }

   

    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            float height = 60;
            float width = 200;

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
