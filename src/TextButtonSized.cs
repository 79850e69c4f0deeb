/*
 * Draws a text button with its own style. The constructor builds buttonStyle through setUpStyle
 * from buttonName, then sets its name to ID along with the font size, a font loaded from
 * Resources/Fonts, the text colour and centred alignment. Each onGUI call scales the stored
 * position and size and passes the rect through AutoCentre. It then draws the button as clickable,
 * faded or not at all, depending on enabled and visible, and returns a result with ID only on a
 * click.
 */
using UnityEngine;

class TextButtonSized : GUIObjectBase {

    protected string imageName;
    protected float width;
    protected float height;
    protected string buttonLabel = string.Empty;
    protected Rect buttonRect = new Rect(0, 0, 0, 0);
    protected GUIStyle buttonStyle;
    protected string buttonName;



    public TextButtonSized(string ID, float x, float y, string buttonName, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, string textContent, float width, float height, string textFont, string colour, int fontSize )
    {
        this.ID = ID;
        this.x = x;
        this.y = y;
        this.buttonName = buttonName;
        this.toolTip = toolTip;
        buttonLabel = textContent;

        // Set up Style
        setUpStyle(ref buttonStyle,this.buttonName,developmentMode,errorFileHandler);
        buttonStyle.name = ID;
        buttonStyle.fontSize = fontSize;
        // Resources.Load returns null for a missing asset, so the style is then left without a
        // font; an asset of another type makes the cast throw.
        buttonStyle.font = (Font)Resources.Load("Fonts/" + textFont);
        buttonStyle.normal.textColor = convertColourString(colour, errorFileHandler);
        buttonStyle.alignment = TextAnchor.MiddleCenter;

        this.width = width;
        this.height = height;

    }

    public void setLabel(string buttonLabel)
    {
        this.buttonLabel = buttonLabel;
    }

    public void setButtonName(string buttonName)
    {
        // Only the stored name changes; buttonStyle, built from the old name in the constructor,
        // stays as it was.
        this.buttonName = buttonName;
    }

    public string getButtonName()
    {
        return buttonName;
    }
    
    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        buttonRect.x = x * scaleFactor.x;
        buttonRect.y = y * scaleFactor.y;
        // For example, width 200 and height 40 at scale (1.5, 1.2) give a 300 by 48 rect.
        buttonRect.width = width * scaleFactor.x;
        buttonRect.height = height * scaleFactor.y;

        AutoCentre(ref buttonRect);
        actualX = buttonRect.x;

        GUIContent tempContent = new GUIContent(buttonLabel, ID);
        if (enabled && visible)
        {
            if (GUI.Button(buttonRect, tempContent, buttonStyle))
            {
                return new UIReturnObject(ID);
            }
            else
            {
                return new UIReturnObject();
            }
        }
        else if (!enabled && visible)
        {
            Color tempColor = GUI.contentColor;
            GUI.contentColor = new Color(1f, 1f, 1f, 0.4f);
            // The disabled box is drawn without buttonStyle, so it takes the default box look at
            // 40% content alpha.
            GUI.Box(buttonRect,tempContent);
            GUI.contentColor = tempColor;
            return new UIReturnObject();
        }
        return new UIReturnObject();
    }
    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            float labelWidth = 200;
            float labelHeight = 60;
            float xPos = (x * scaleFactor.x) + 120;
            float yPos = y * scaleFactor.y;
            if ((xPos + labelWidth)>Screen.width)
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
