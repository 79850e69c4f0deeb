using UnityEngine;


//the way this is set up is that you pass named images to it in the form of a string, and they should be accessible from the ButtonGraphics folder.

sealed class menuImageButton : ImageButton
{

    public menuImageButton(string ID, float x, float y, string image, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
        :base(ID, x ,y , image, developmentMode, errorFileHandler, toolTip)
    {

    }
    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        buttonRect.x = x * scaleFactor.x;
        buttonRect.y = y * scaleFactor.y;
        buttonRect.width = buttonStyle.normal.background.width * scaleFactor.x;
        buttonRect.height = buttonStyle.normal.background.height * scaleFactor.y;

        AutoCentre(ref buttonRect);

        GUIContent tempContent = new GUIContent(buttonLabel, ID);

        if (GUI.Button(buttonRect, tempContent, buttonStyle))
        {
            return new UIReturnObject(ID);
        }
        else
        {
            return new UIReturnObject();
        }
    }
 }
