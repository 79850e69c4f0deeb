/*
 * Draws a single-line editable text field in a style built by the constructor: a font from
 * Resources/Fonts, a colour, a size, centred text and blackTexture as the background. Each onGUI
 * call scales and centres the rect, gives the field keyboard focus, and reports an edit by
 * returning a result holding ID and this instance. The caller can then read the new text through
 * asString or asInt.
 */
using UnityEngine;
using System.Collections.Generic;

class TextField : GUIObjectBase
{

    protected float width;
    protected float height;
    protected Rect textRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Public, and replaced by GUI.TextField's return value every frame, so a value written from
    /// outside appears on the next draw.
    /// </summary>
    public string stringToEdit;

    GUIStyle fieldStyle;

    public TextField(string ID, float x, float y, float width, float height, string text, string textFont, string colour, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, int fontSize, Texture2D blackTexture)
    {
        this.ID = ID;
        this.x = x;
        this.y = y;
        this.toolTip = toolTip;
        this.width = width;
        this.height = height;
        stringToEdit = text;

        fieldStyle = new GUIStyle();
        fieldStyle.fontSize = fontSize;
        fieldStyle.font = (Font)Resources.Load("Fonts/" + textFont);
        fieldStyle.normal.textColor = convertColourString(colour, errorFileHandler);
        fieldStyle.alignment = TextAnchor.MiddleCenter;
        fieldStyle.normal.background = blackTexture;
    }

    public int asInt()
    {
        int value;
        // TryParse leaves value at 0 on failure: "42" gives 42, but "4.2", "12a" or empty text
        // give 0.
        int.TryParse(stringToEdit, out value);
        return value;
    }

    public string asString()
    {
        return stringToEdit;
    }

    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        textRect.x = x * scaleFactor.x;
        textRect.y = y * scaleFactor.y;
        textRect.width = width * scaleFactor.x;
        textRect.height = height * scaleFactor.y;

        AutoCentre(ref textRect);
        actualX = textRect.x;

        string tempString = stringToEdit;
        
        GUI.SetNextControlName("TextField");
        // The fixed control name is focused on every draw, so the field keeps receiving keyboard
        // input.
        GUI.FocusControl("TextField");
        stringToEdit = GUI.TextField(textRect, stringToEdit, fieldStyle);
        // Comparing against the copy taken before drawing detects an edit made during this frame.
        if (tempString != stringToEdit)
        {
            List<object> objectList = new List<object>();
            objectList.Add(this);
            return new UIReturnObject(ID, objectList);
        }
        else
        {
            return new UIReturnObject();
        }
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
