/*
 * Draws a labelled button. Each onGUI call multiplies the unscaled position and size by the scale
 * factor, passes the rect through AutoCentre, and draws it one of three ways: clickable when
 * enabled and visible, as a faded box that can't be clicked when visible but disabled, and not at
 * all when hidden. Only a click in the enabled case returns a result carrying ID; every other path
 * returns an empty result.
 */
using UnityEngine;


class TextButton : GUIObjectBase {
  
  protected string imageName;
  protected float width;
  protected float height;
  protected string buttonLabel = string.Empty;
  protected Rect buttonRect = new Rect(0, 0, 0, 0);
  
  
  public TextButton(string ID, float x, float y, float width, float height, string buttonText, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
  {
    this.ID = ID;
    this.x = x;
    this.y = y;
    this.toolTip = toolTip;
    buttonLabel = buttonText;

    this.width = width;
    this.height = height;
  }
  

  public void setLabel(string buttonLabel)
  {
    this.buttonLabel = buttonLabel;
  }

  public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
  {
    buttonRect.x = x * scaleFactor.x;
    buttonRect.y = y * scaleFactor.y;
    buttonRect.width = width * scaleFactor.x;
    buttonRect.height = height * scaleFactor.y;

    AutoCentre(ref buttonRect);
    // Records x after AutoCentre has had a chance to move the rect.
    actualX = buttonRect.x;

    // ID goes in as the content's tooltip text.
    GUIContent tempContent = new GUIContent(buttonLabel, ID);
    if (enabled && visible)
    {
      if (GUI.Button(buttonRect, tempContent))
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
        // Content is drawn at 40% alpha to look disabled, and the old colour is restored straight
        // after so later controls are not tinted.
        GUI.contentColor = new Color(1f,1f,1f,0.4f);
        GUI.Box(buttonRect, tempContent);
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
