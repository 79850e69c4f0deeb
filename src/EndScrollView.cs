/*
 * Closes the scroll area opened by BeginScrollView.onGUI. Its onGUI only calls GUI.EndScrollView,
 * which must follow a matching GUI.BeginScrollView in the same draw pass, and it always returns an
 * empty result.
 */
using UnityEngine;

class EndScrollView : GUIObjectBase
{
    public EndScrollView(string ID, bool developmentMode, ErrorFileClass errorFileHandler)
    {
        this.ID = ID;
    }


    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        GUI.EndScrollView();
        return new UIReturnObject();
    }

    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            float labelWidth = 200;
            float labelHeight = 60;
            // For example, with x 700 at scale 1 on a 1000 px screen, 820 + 200 passes the edge,
            // so the label moves to 500.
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
