/*
 * Opens a Unity immediate-mode scroll area. Each onGUI call scales the stored outer and content
 * rects by the scale factor, draws a box frame just outside the outer rect, then calls
 * GUI.BeginScrollView and keeps the scroll offset it returns, so the offset carries over between
 * frames. Unity needs a matching GUI.EndScrollView after the controls that should scroll, and
 * EndScrollView.onGUI makes that call; anything drawn between the two is clipped to the outer rect
 * and shifted by the offset.
 */
using UnityEngine;

    public class BeginScrollView : GUIObjectBase
    {

    /// <summary>
    /// Starts at zero and is replaced by GUI.BeginScrollView's return value every frame, which is
    /// how moving the bars is remembered.
    /// </summary>
    protected Vector2 scrollPosition;
    protected float height;



    protected Rect position = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Unscaled content area; when it is larger than position, Unity shows scroll bars for the part
    /// that overflows.
    /// </summary>
    protected Rect vewRect = new Rect(0, 0, 0, 0);

    // Pass in two rect. One for the outside of the scroll view, and one for the actual view portal itself.
    public BeginScrollView(string ID, float x, float y, float width, float height, float viewX, float viewY, float viewWidth, float viewHeight, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
    {
        this.ID = ID;
        this.x = x;
        this.y = y;
        this.toolTip = toolTip;
        position.x = x;
        position.y = y;
        position.width = width;
        position.height = height;

        vewRect.x = viewX;
        vewRect.y = viewY;
        vewRect.width = viewWidth;
        vewRect.height = viewHeight;
        scrollPosition = new Vector2(0, 0);
    }

    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        Rect positionScaled = new Rect(position.x * scaleFactor.x, position.y * scaleFactor.y, position.width * scaleFactor.x, position.height * scaleFactor.y);
        Rect vewRectScaled = new Rect(vewRect.x * scaleFactor.x, vewRect.y * scaleFactor.y, vewRect.width * scaleFactor.x, vewRect.height * scaleFactor.y);

        // The frame is drawn before BeginScrollView, so it sits outside the clipped area.
        drawBoarder(positionScaled,errorFileHandler);

        scrollPosition = GUI.BeginScrollView(positionScaled, scrollPosition, vewRectScaled);
        return new UIReturnObject();
    }

    //draw a grey boarded outline around the scroll area as we can't control the scroll bar itself.
    public void drawBoarder(Rect scaledPosition, ErrorFileClass errorFileHandler)
    {
        Debug.Log("DrawBoarder Called!");
        
        int boarderWidth = 4;
        // The fixed 4 px is not scaled and is added on every side, so a scaled rect
        // (100,50,300,200) gives a box at (96,46,308,208).
        Rect boarderRect = new Rect(scaledPosition.x - boarderWidth, scaledPosition.y - boarderWidth, scaledPosition.width + (boarderWidth * 2), scaledPosition.height + (boarderWidth * 2));
        GUI.Box(boarderRect,string.Empty);
    }

    public void setWidth(int width)
    {
        // Only the content width changes, in unscaled units that take effect on the next onGUI.
        vewRect.width = width;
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
