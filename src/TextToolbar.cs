/*
 * Draws a row of text buttons with one selected, in a style built from a font, a colour and a
 * size. Each onGUI call scales the stored rect and calls GUI.Toolbar with the current index. When
 * the user picks a different button, the new index is stored and a result holding ID and this
 * instance is returned, so the caller can read the index through getValue. clear empties the
 * labels and Add rebuilds them one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

class TextToolbar : GUIObjectBase {
    
    protected int ToolbarInt;
    protected Rect position = new Rect(0, 0, 0, 0);
    protected float height;
    private string[] ToolbarStrings;
    GUIStyle barButtonStyle;
    
    
    
    public TextToolbar (string ID, float x, float y, float width, float height, string[] ToolbarStrings, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, string textFont, string colour , int fontSize)
    {
        this.ID = ID;
        this.x = x;
        this.y = y;
        this.toolTip = toolTip;
        position.x = x;
        position.y = y;
        position.width = width;
        position.height = height;
        this.ToolbarStrings = ToolbarStrings;
        // Index 0, the first label, is selected at the start.
        ToolbarInt = 0;
        barButtonStyle = new GUIStyle();
        
        barButtonStyle.fontSize = fontSize;
        barButtonStyle.font = (Font)Resources.Load("Fonts/" + textFont);
        barButtonStyle.normal.textColor = convertColourString(colour, errorFileHandler);
        barButtonStyle.alignment = TextAnchor.MiddleCenter;
        

    }

    public void clear()
    {
        ToolbarStrings = new List<string>().ToArray(); ;
    }

  

    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        Rect positionScaled = new Rect(position.x * scaleFactor.x, position.y * scaleFactor.y, position.width * scaleFactor.x, position.height * scaleFactor.y);
        // GUI.Toolbar returns the index of the selected button, which equals ToolbarInt unless a
        // different button was clicked during this frame.
        int returnCheck = GUI.Toolbar(positionScaled, ToolbarInt, ToolbarStrings, barButtonStyle);
        if (returnCheck != ToolbarInt)
        {
            ToolbarInt = returnCheck;
            //pass up that the toolbar was pressed.
            List<object> objectList = new List<object>();
            objectList.Add(this);
            return new UIReturnObject(ID, objectList);
        }
        return new UIReturnObject();
    }

    public void setWidth(int width)
    {
        // Unscaled width, scaled on the next onGUI.
        position.width = width;
    }

    public void Add(string text)
    {
        // Array.Resize copies the existing labels into a new array one element longer, so
        // ["A","B"] becomes ["A","B",null], and the new text then fills the last slot.
        System.Array.Resize<string>(ref ToolbarStrings, ToolbarStrings.Length + 1);
        ToolbarStrings[ToolbarStrings.Length - 1] = text;
    }

    public virtual int getValue()
    {
        return ToolbarInt;
    }
    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            float labelWidth = 200;
            float labelHeight = 60;
            float xPos = (x * scaleFactor.x) + 120;
            float yPos = y * scaleFactor.y;
            if ((xPos + labelWidth) > Screen.width)
            {
                xPos = (x * scaleFactor.x) - labelWidth;
            }
            if (yPos + labelHeight > Screen.height)
            {
                yPos = Screen.height - labelHeight;
            }

            Rect toolTipRect = new Rect(xPos, yPos, labelWidth, labelHeight);
            GUI.Label(toolTipRect, toolTip, toolTipStyle);
        }

    }
}
