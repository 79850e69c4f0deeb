/*
 * Shared base for the text labels. The constructor copies the position, text and tooltip, turns
 * the colour string into a Color and loads the named font from Resources/Fonts. It then fills one
 * GUIStyle, which each subclass's constructor finishes by choosing an alignment and each onGUI
 * draws with.
 */
using System;
using UnityEngine;


internal abstract class TextObject : GUIObjectBase
{

	public Rect labelBounds; // label bounding box
	public string text;			// what text
        public string font; 
	public Color colour; 	    // in which colour
		
	public Int32 justifyMode; 	// 0 = center, 1 = left, 2 = right
    public Font textFont;
    public GUIStyle textStyle = new GUIStyle();


    public TextObject(
                string ID, 
                float x, 
                float y, 
                string text, 
                string font,  
                string colour,  
                int justifyMode,
                ErrorFileClass errorFileHandler,
                string toolTip,
                int fontSize)
	{
        this.ID = ID;
		this.x = x; 
		this.y = y; 
		this.text = text; 
            this.font = font;   
            this.colour = convertColourString(colour, errorFileHandler);
		this.justifyMode = justifyMode; 

            // Resources.Load returns null when no font of that name exists under a Resources
            // folder.
            this.textFont = (Font)Resources.Load("Fonts/" + font);

            this.toolTip = toolTip;


        textStyle.font = textFont;

        
        // Overflow lets text draw past labelBounds rather than being cut at its edge.
        textStyle.clipping = TextClipping.Overflow;


        textStyle.normal.textColor = this.colour;

        textStyle.fontSize = fontSize;




	}

    /// <summary>
    /// Changes only the drawn colour; the colour field keeps the constructor's value.
    /// </summary>
    public virtual void setColor(Color color)
    {
        textStyle.normal.textColor = color;

    }

    public override void setValue(string newValue)
    {
        text = newValue;
    }
    public void setValue(float newValue)
    {
        text = newValue.ToString();
    }
}
