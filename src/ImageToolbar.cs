using UnityEngine;
using System.Collections.Generic;

public class ImageToolbar : GUIObjectBase {
    
    protected int toolbarInt;
    public Texture2D[] buttonImages; 
    protected Rect position = new Rect(0, 0, 0, 0);
    GUIStyle barButtonStyle;
    protected float height;
    
    
    
    //Pass in a []string containing all of the names of the images to be used.
    public ImageToolbar (string ID, float x, float y, float width, float height, string[] ToolbarImageNames, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
    {
        this.ID = ID;
        this.x = x;
        this.y = y;
        this.toolTip = toolTip;
        position.x = x;
        position.y = y;
        position.width = width;
        position.height = height;

        toolbarInt = 0;
        int i = 0; 
        buttonImages = new Texture2D[ToolbarImageNames.Length];

        //For all of the image names provided, get the corresponding textures and put it in our Texture2D[] array.
        foreach (string str in ToolbarImageNames)
        {
            buttonImages[i] =  getTextureFromString(str,"png",developmentMode, errorFileHandler);
            
            i++;
        }

    }

    // Remove all of the image buttons, ready for re-creation
    public void clear()
    {
        buttonImages = new List<Texture2D>().ToArray(); ;
    }

    public void setWidth(int width)
    {
        position.width = width;
    }

    //Add extra buttons to the bar.
    public void Add(Texture2D texture)
    {
        System.Array.Resize<Texture2D>(ref buttonImages, buttonImages.Length + 1);
        buttonImages[buttonImages.Length - 1] = texture;
    }

    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
            Rect positionScaled = new Rect(position.x * scaleFactor.x, position.y * scaleFactor.y, position.width * scaleFactor.x, position.height * scaleFactor.y);
            int returnCheck = GUI.Toolbar(positionScaled, toolbarInt, buttonImages);
            if (returnCheck != toolbarInt)
            {
                toolbarInt = returnCheck;
                //pass up that the toolbar was pressed.
                List<object> objectList = new List<object>();
                objectList.Add(this);
                return new UIReturnObject(ID, objectList);
            }

            return new UIReturnObject();
    }

    // Return the int value of which button is active.
    public virtual int getValue()
    {
        return toolbarInt;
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
