/*
 * Draws a TextButton variant that scales and places its rect like TextButton, but it draws the
 * button whenever it is called, ignores enabled and visible, and leaves actualX unchanged.
 */
using UnityEngine;

sealed class MenuTextButton : TextButton {

    public MenuTextButton(string ID, float x, float y, float width, float height, string buttonText, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
        : base(ID, x, y, width, height, buttonText, developmentMode, errorFileHandler, toolTip)
    {
    }


    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        buttonRect.x = x * scaleFactor.x;
        buttonRect.y = y * scaleFactor.y;
        buttonRect.width = width * scaleFactor.x;
        buttonRect.height = height * scaleFactor.y;

        // AutoCentre takes the rect by reference and may move it before it is drawn.
        AutoCentre(ref buttonRect);

        GUIContent tempContent = new GUIContent(buttonLabel, ID);

        if (GUI.Button(buttonRect, tempContent))
        {
            return new UIReturnObject(ID);
        }
        else
        {
            return new UIReturnObject();
        }
    }
}
