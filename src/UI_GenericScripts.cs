/*
 * Builds immediate-mode menu controls that all derive from GUIObjectBase and are drawn once per
 * GUI pass through onGUI, which receives the current scale factor and returns a UIReturnObject.
 * That object carries a control ID only when something happened, such as a click, a toggle flip or
 * a slider move, so the caller can tell events apart from an empty result. Textures come from
 * loose files under Assets/Resources/ArtistUIData in development mode and from Resources.Load
 * otherwise, and load failures go to the shared ErrorFileClass. Positions and sizes are stored
 * unscaled and multiplied by the scale factor at draw time, so the same layout fits any screen.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds one table column's fixed width and title, set once by the constructor, plus public
/// background, highlight and text colour settings that callers may change at any time.
/// </summary>
public class CollumnClass
{
	private float _width = 0;
	private string _title = string.Empty;
	public string backGround1 = string.Empty;
	public string backGround2 = string.Empty;
	public Color txtColorBase1 = Color.black;
	public Color txtColorBase2 = Color.black;
	public string highLight = string.Empty;
	public string highLight2 = string.Empty;
	public Color txtColorHighlight = Color.black;
	
	public CollumnClass(float width, string title)
	{
		_width = width;
		_title = title;
	}
	
	public float width
	{
		get
		{
			return _width;
		}
	}
	
	public string title
	{
		get
		{
			return _title;
		}
	}
}

/// <summary>
/// Writes layout-file parse errors to a text file, prefixing each entry with the value in
/// lineNumber, which the caller must keep current while it parses.
/// </summary>
public class ErrorFileClass
{
	private TextWriter errorFile;
	public int lineNumber = 0;
	/// <summary>
	/// Gates every write, so when the file was opened with enabled false, or never opened, the
	/// report and close calls do nothing and errorFile is never touched.
	/// </summary>
	private bool enabled = false;
	
	
	public ErrorFileClass()
	{
	}
	
	public void openErrorFile(string UIFileName, bool enabled = false)
	{
		this.enabled = enabled;
		if(enabled == true)
		{
			// StreamWriter on a path creates the file or overwrites it, so each open replaces the
			// previous session's log instead of appending to it.
			errorFile = new StreamWriter(Application.dataPath + "/UI_Error_File.txt");
			errorFile.WriteLine("Error file for: " + UIFileName);
		}
	}
	
	/// <summary>
	/// Keeps only the text before the first newline of the exception's string form, so the log gets
	/// the exception type and message without the stack trace.
	/// </summary>
	public void reportParseError(Exception e)
	{
		string errorString = e.ToString();
		int pos = errorString.IndexOf('\n');//Only print first line of error
		string firstLineOfString = errorString.Substring(0, pos);
		if(enabled == true)
		{
			errorFile.WriteLine("Error in GUI file at line: " + lineNumber + " : " + firstLineOfString);
		}
	}
	
	public void reportParseError(string errorString)
	{
		if(enabled == true)
		{
			errorFile.WriteLine("Error in GUI file at line: " + lineNumber + " : " + errorString);
		}
	}
	
	/// <summary>
	/// StreamWriter buffers its output, so entries may not reach the disk until this is called.
	/// </summary>
	public void closeErrorFile()
	{
		if(enabled == true)
		{
			errorFile.Close();
		}
	}
}

/// <summary>
/// Result of a control's onGUI call; an object built with the empty constructor has an empty
/// ControlID, meaning nothing happened this frame.
/// </summary>
public class UIReturnObject
{
	private string ID = string.Empty;
	private List<System.Object> arguments = new List<System.Object>();
	
	public UIReturnObject(string ID, List<System.Object> arguments)
	{
		this.ID = ID;
		this.arguments = arguments;
	}
	
	/// <summary>
	/// The arguments list keeps its field initializer here, so callers get an empty list rather
	/// than null.
	/// </summary>
	public UIReturnObject(string ID)
	{
		this.ID = ID;
	}
	
	public UIReturnObject()
	{
	}
	
	public string ControlID
	{
		get
		{
			return ID;
		}
	}
	
	public List<System.Object> controlArguments
	{
		get
		{
			return arguments;
		}
	}
}

/// <summary>
/// Shared base for every control: stores the unscaled position and tooltip text, and provides
/// texture loading, colour parsing, centring and tooltip hooks.
/// </summary>
public abstract class GUIObjectBase
{
	public string ID;
	protected float x;
	protected float y;
	protected string toolTip;
	public float actualX;
		
	public Vector2 scaleFactor = new Vector2(1f, 1f);
	/// <summary>
	/// Captured from the screen size when the control is constructed, and used by AutoCentre and
	/// getWindowExtent; it does not follow later resolution changes.
	/// </summary>
	public Vector2 bounds = new Vector2(Screen.width, Screen.height);
	
	public bool enabled = true;
	public bool visible = true;
	
	protected GUIObjectBase()
	{
	}

	public abstract UIReturnObject onGUI(Vector2 relativeScreenSize, ErrorFileClass errorFileHandler);
	
	public abstract void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle);
	
	/// <summary>
	/// These setValue overloads do nothing by default, so a caller can push any value type to any
	/// control; only subclasses that override a matching overload react.
	/// </summary>
	public virtual void setValue(string newValue)
	{
	}
	
	public virtual void setValue(bool newValue)
	{
	}
	
	public virtual void setColor(Color color)
	{
	}
	
	public virtual void setValue(int newValue)
	{
	}
	
	public virtual void setValue(float newValue)
	{
	}
	
	public virtual void setValue(Texture2D newValue)
	{
	}
	
	/// <summary>
	/// Uses the scaleFactor field rather than a parameter; of these classes only GUIImage.onGUI
	/// writes that field, so for other controls this returns x and y times one unless the caller
	/// sets it.
	/// </summary>
	public Vector2 getScaledXY()
	{
		Vector2 scaledXY = new Vector2(x*scaleFactor.x, y*scaleFactor.y);
		return scaledXY;
	}
	
	public virtual object getValue()
	{
		return null;
	}
	
	
	/// <summary>
	/// Expects eight hex digits in RRGGBBAA order; each pair is parsed to an integer from 0 to 255
	/// and then divided down to a Color channel.
	/// </summary>
	public Color convertColourString(string colourString, ErrorFileClass errorFileHandler)
	{
		float redFactor = 0;
		float greenFactor = 0;
		float blueFactor = 0;
		float alphaFactor = 0;
		
		try
		{
			redFactor = int.Parse(colourString.Substring(0,2), NumberStyles.HexNumber);
			greenFactor = int.Parse(colourString.Substring(2,2), NumberStyles.HexNumber);
			blueFactor = int.Parse(colourString.Substring(4,2), NumberStyles.HexNumber);
			alphaFactor = int.Parse(colourString.Substring(6,2), NumberStyles.HexNumber);
		}catch(Exception e)
		{
			errorFileHandler.reportParseError(e);
		}
		redFactor /= 255;
		greenFactor /= 255;
		blueFactor /= 255;
		alphaFactor /= 255;
		Color colour = new Color(redFactor, greenFactor, blueFactor, alphaFactor);
		return colour;
	}
	
	/// <summary>
	/// Builds a fresh GUIStyle from four textures named path plus _up, _down, _over and _on. Path
	/// is appended directly after ArtistUIData, so it must begin with a slash: "/Menu/play" loads
	/// "ArtistUIData/Menu/play_up" and the other three.
	/// </summary>
	protected void setUpStyle(ref GUIStyle thisStyle, string path, bool developmentMode, ErrorFileClass errorFileHandler)
	{
		Texture2D buttonUp, buttonDown, buttonOver, buttonOn;
		if(developmentMode == true)
		{
			//Grab local file in development mode
			WWW wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData" + path + "_up.png");
			buttonUp = wwwImage.texture;
			
			wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData" + path + "_down.png");
			buttonDown = wwwImage.texture;
			
			wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData" + path + "_over.png");
			buttonOver = wwwImage.texture;
			
			wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData" + path + "_on.png");
			buttonOn = wwwImage.texture;
		}
		else
		{
			buttonUp = (Texture2D)Resources.Load("ArtistUIData" + path + "_up");
			buttonDown = (Texture2D)Resources.Load("ArtistUIData" + path + "_down");
			buttonOver = (Texture2D)Resources.Load("ArtistUIData" + path + "_over");
			buttonOn = (Texture2D)Resources.Load("ArtistUIData" + path + "_on");
		}
		
		thisStyle = new GUIStyle();
		thisStyle.normal.background = buttonUp;
		thisStyle.active.background = buttonDown;
		thisStyle.hover.background = buttonOver;
		// The same on texture fills all three on states, so a toggle that is switched on looks the
		// same whether it is idle, pressed or hovered.
		thisStyle.onNormal.background = buttonOn;//used for toggles
		thisStyle.onActive.background = buttonOn;
		thisStyle.onHover.background = buttonOn;
	}
	
	/// <summary>
	/// Unlike setUpStyle, this adds the slash itself: "Bars/health" with "png" reads
	/// ArtistUIData/Bars/health.png in development mode, and loads "ArtistUIData/Bars/health"
	/// otherwise.
	/// </summary>
	protected Texture2D getTextureFromString(string imageName, string fileExtension, bool developmentMode, ErrorFileClass errorFileHandler )
	{
		Texture2D returnTexture;
		if(developmentMode == true)
		{
			WWW wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData/" + imageName + "." + fileExtension);
			returnTexture = wwwImage.texture; 
			// Only development mode reports a failed load; in the other branch Resources.Load
			// yields null for a missing asset and nothing is logged.
			if(wwwImage.error != null)
			{
				errorFileHandler.reportParseError(wwwImage.error);
			}
		}
		else
		{
			string assetName = "ArtistUIData/" + imageName;
			returnTexture = (Texture2D)Resources.Load(assetName);
		}
		return returnTexture;
	}
	
	/// <summary>
	/// A negative x acts as a request to centre the control horizontally within bounds; with
	/// bounds.x 1024 and a width of 200, x becomes 412. It runs after scaling, and a positive scale
	/// factor keeps a negative x negative.
	/// </summary>
	protected void AutoCentre(ref Rect buttonRect)
	{
		if(buttonRect.x < 0)
		{
			buttonRect.x = (bounds.x - buttonRect.width) * 0.5f;
		}
	}
	
	/// <summary>
	/// Covers the whole screen as it measured at construction time, starting at the top-left
	/// corner.
	/// </summary>
	protected Rect getWindowExtent()
	{
		Rect windowRect = new Rect(0 ,0, bounds.x, bounds.y);
		return windowRect;
	}
}

/// <summary>
/// Horizontal slider that reports a change only when the value, after snapping, differs from the
/// stored one.
/// </summary>
internal sealed class horizontalSlider: GUIObjectBase
{
	public float leftValue;
	public float rightValue = 100;
	public float currentValue = 50;
	/// <summary>
	/// These defaults are replaced by the constructor's arguments.
	/// </summary>
	float width = 16;
	float height = 16;
	private float _snapValue = 1;
	private GUIStyle sliderStyle;
	private GUIStyle thumbStyle;
	
	public horizontalSlider(string ID, float x, float y, float width, float height, bool developmentMode, ErrorFileClass errorFileHandler, GUIStyle sliderStyle, GUIStyle thumbStyle)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.sliderStyle = sliderStyle;
		this.thumbStyle = thumbStyle;
	}
	
	public float snapValue
	{
		get
		{
			return _snapValue;
		}
		set
		{
			_snapValue = value;
		}
	}
	
	public override void setValue(int newValue)
	{
		currentValue = newValue;
	}
	
	/// <summary>
	/// The control is redrawn from its stored state every frame, and the slider result is snapped
	/// before it is compared, so only moves that cross a snap step produce an event.
	/// </summary>
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		float newValue;
		
		Rect buttonRect = new Rect(x*scaleFactor.x, y*scaleFactor.y, width*scaleFactor.x, height*scaleFactor.y);

		newValue = GUI.HorizontalSlider(buttonRect, currentValue, leftValue, rightValue);
		// Rounds down to a whole multiple of the snap step; with a snap value of 5, a raw 47.3
		// becomes 45, and a snap value of 1 drops the fraction.
		newValue = Mathf.Floor(newValue / _snapValue) * _snapValue;
		if(currentValue != newValue)
		{
			currentValue = newValue;
			List<System.Object> arguments = new List<System.Object>();
			// The event carries the control itself first and the snapped value second, so a
			// handler can read both without looking the control up by ID.
			arguments.Add(this);
			arguments.Add(newValue);
			return new UIReturnObject (ID, arguments);
		}
		return new UIReturnObject ();
	}
	
	/// <summary>
	/// Places a 200 by 60 tooltip 120 pixels right of the scaled position; if it would pass the
	/// right edge it moves left so its right edge meets the control's x. With Screen.width 800 and
	/// a scaled x of 550, 670 plus 200 overflows, so the tooltip goes to x 350. If it would pass
	/// the bottom edge, it is pinned to the bottom.
	/// </summary>
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}

/// <summary>
/// Horizontal progress bar that fills from the left in proportion to currentValue over maxValue; it
/// draws only and never returns an event.
/// </summary>
internal sealed class HorizontalBarChart: GUIObjectBase
{
	public float currentValue;
	public float maxValue = 100;
	float width;
	float height;
	bool rounded;
	Texture2D fullBarTexture;
	Texture2D fullBarTextureLeft;
	Texture2D fullBarTextureRight;
	Texture2D emptyBarTexture;
	bool developmentMode;
	ErrorFileClass errorFileHandler;
	
	/// <summary>
	/// The rounded form also loads end-cap textures named after the full graphic plus _left and
	/// _right.
	/// </summary>
	public HorizontalBarChart(string ID, float x, float y, float width, float height, string fullGraphicName, string emptyGraphicName, float maxValue, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, bool rounded)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.maxValue = maxValue;
		this.toolTip = toolTip;
		this.rounded = rounded;
		this.developmentMode = developmentMode;
		this.errorFileHandler = errorFileHandler;
		
		fullBarTexture = getTextureFromString(fullGraphicName, "png", developmentMode, errorFileHandler);
		if(rounded == true)
		{
			fullBarTextureLeft = getTextureFromString(fullGraphicName + "_left", "png", developmentMode, errorFileHandler);
			fullBarTextureRight = getTextureFromString(fullGraphicName + "_right", "png", developmentMode, errorFileHandler);
		}
		emptyBarTexture = getTextureFromString(emptyGraphicName, "png", developmentMode, errorFileHandler);
	}
	
	/// <summary>
	/// End caps are looked up under Miscelaneous by the new texture's asset name, so a replacement
	/// texture needs matching _left and _right images there.
	/// </summary>
	public void changeFullBarTexture(Texture2D fullBarTexture)
	{
		this.fullBarTexture = fullBarTexture;
		if(rounded == true)
		{
			fullBarTextureLeft = getTextureFromString("Miscelaneous/" + fullBarTexture.name + "_left", "png", developmentMode, errorFileHandler);
			fullBarTextureRight = getTextureFromString("Miscelaneous/" + fullBarTexture.name + "_right", "png", developmentMode, errorFileHandler);
		}
	}
	
	public void changeEmptyBarTexture(Texture2D emptyBarTexture)
	{
		this.emptyBarTexture = emptyBarTexture;
	}
	
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		Rect buttonRect = new Rect(x*scaleFactor.x, y*scaleFactor.y, width*scaleFactor.x, height*scaleFactor.y);
		
		// The empty texture is drawn only for square bars; rounded bars show only the fill and its
		// caps.
		if(rounded == false)
		{
			GUI.DrawTexture(buttonRect, emptyBarTexture);
		}
		
		float currentValuePercentage = currentValue/maxValue;
		
		float fullBarX = x*scaleFactor.x;
		// The fill width is the scaled width times the fraction; a bar 200 wide with a scale of 1
		// showing 30 out of 100 fills 60 pixels.
		float fullBarWidth = width*scaleFactor.x*currentValuePercentage;
		float fullBarY = y*scaleFactor.y;
		float fullBarHeight = height*scaleFactor.y;
		if(currentValue > 0)
		{
			Rect fullBarRect = new Rect(fullBarX, fullBarY, fullBarWidth, fullBarHeight);
			
			GUI.DrawTexture(fullBarRect, fullBarTexture);
		}
		
		// The caps are drawn whatever the value, so a rounded bar at zero still shows both caps
		// touching each other at the bar's x.
		if(rounded == true)
		{
			try
			{
				//Hard coded! NOT SCALABLE!
				float additionalWidth = fullBarTextureLeft.width*scaleFactor.x;
				// The left cap sits entirely left of the bar, and its width comes from the
				// texture's own pixel width times the scale, not from the layout.
				Rect buttonBarRect = new Rect(fullBarX-additionalWidth, fullBarY, additionalWidth, fullBarHeight);
				
				GUI.DrawTexture(buttonBarRect, fullBarTextureLeft);
				
				additionalWidth = fullBarTextureRight.width*scaleFactor.x;
				// The right cap starts where the fill ends, so it moves along as the value
				// changes.
				buttonBarRect = new Rect(fullBarX + fullBarWidth, fullBarY, additionalWidth, fullBarHeight);
				
				GUI.DrawTexture(buttonBarRect, fullBarTextureRight);
			}
			catch
			{
			}
		}
		
		return new UIReturnObject();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}

	public override void setValue(float newValue)
	{
		currentValue = newValue;
	}
}

/// <summary>
/// Vertical progress bar that fills upward from the bottom in proportion to currentValue over
/// maxValue; it draws only and never returns an event.
/// </summary>
internal sealed class VerticalBarChart: GUIObjectBase
{
	public float currentValue;
	public float maxValue = 100;
	float width;
	float height;
	Texture2D fullBarTexture;
	Texture2D emptyBarTexture;
	Texture2D fullBarTextureBottom;
	Texture2D fullBarTextureTop;
	bool rounded;
	bool developmentMode;
	ErrorFileClass errorFileHandler;
	
	public VerticalBarChart(string ID, float x, float y, float width, float height, string fullGraphicName, string emptyGraphicName, float maxValue, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, bool rounded)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.maxValue = maxValue;
		this.toolTip = toolTip;
		this.developmentMode = developmentMode;
		this.errorFileHandler = errorFileHandler;
		
		fullBarTexture = getTextureFromString(fullGraphicName, "png", developmentMode, errorFileHandler);
		emptyBarTexture = getTextureFromString(emptyGraphicName, "png", developmentMode, errorFileHandler);
		this.rounded = rounded;
		if(rounded == true)
		{
			fullBarTextureTop = getTextureFromString(fullGraphicName + "_top", "png", developmentMode, errorFileHandler);
			fullBarTextureBottom = getTextureFromString(fullGraphicName + "_bottom", "png", developmentMode, errorFileHandler);
		}
	}
	
	public void changeFullBarTexture(Texture2D fullBarTexture)
	{
		this.fullBarTexture = fullBarTexture;
		if(rounded == true)
		{
			// As in the horizontal bar, the caps follow the new texture's name, here under the
			// level folder with _top and _bottom suffixes.
			fullBarTextureTop = getTextureFromString("level/" + fullBarTexture.name + "_top", "png", developmentMode, errorFileHandler);
			fullBarTextureBottom = getTextureFromString("level/" + fullBarTexture.name + "_bottom", "png", developmentMode, errorFileHandler);
		}
	}
	
	public void changeEmptyBarTexture(Texture2D emptyBarTexture)
	{
		this.emptyBarTexture = emptyBarTexture;
	}
	
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		Rect buttonRect = new Rect(x*scaleFactor.x, y*scaleFactor.y, width*scaleFactor.x, height*scaleFactor.y);
		
		if(rounded == false)
		{
			GUI.DrawTexture(buttonRect, emptyBarTexture);
		}
		
		float currentValuePercentage = currentValue/maxValue;
		
		// Fill height and the unfilled gap are in unscaled units; with a height of 100 and 25 out
		// of 100, the fill is 25 and the gap 75, so the fill is drawn from y plus 75 down to y
		// plus 100 before scaling.
		float fullBarHeight = currentValuePercentage * height;
		float heightDiff = height-fullBarHeight;
		// Cap height is half the unscaled width, scaled vertically; a bar 20 wide at a vertical
		// scale of 1 gets caps 10 pixels tall.
		float bottomTopHeight = width*0.5f * scaleFactor.y;
		
		//Draw bar balls
		if(rounded == true)
		{
			try
			{
				//Hard coded! NOT SCALABLE!
				Rect top = new Rect(x*scaleFactor.x, (y + heightDiff)*scaleFactor.y - bottomTopHeight, width*scaleFactor.x, bottomTopHeight);
				
				GUI.DrawTexture(top, fullBarTextureTop);
				
				top = new Rect(x*scaleFactor.x, (y+height)*scaleFactor.y, width*scaleFactor.x, bottomTopHeight);
				
				GUI.DrawTexture(top, fullBarTextureBottom);
			}
			catch
			{
			}
		}
		
		if(currentValue > 0)
		{
			Rect fullBarRect = new Rect(x*scaleFactor.x, (y + heightDiff)*scaleFactor.y, width*scaleFactor.x, fullBarHeight*scaleFactor.y);
		
			GUI.DrawTexture(fullBarRect, fullBarTexture);
		}
		
		return new UIReturnObject();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}

	public override void setValue(float newValue)
	{
		currentValue = newValue;
	}
}

/// <summary>
/// Vertical slider with a fixed range of 0 to 100 and no snapping.
/// </summary>
internal sealed class verticalSlider: GUIObjectBase
{
	float leftValue = 0;
	float rightValue = 100;
	public float currentValue = 50;
	float width;
	float height;
	
	public verticalSlider(string ID, float x, float y, float width, float height, bool developmentMode, ErrorFileClass errorFileHandler)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
	
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		float newValue;
		
		Rect buttonRect = new Rect(x*scaleFactor.x, y*scaleFactor.y, width*scaleFactor.x, height*scaleFactor.y);

		newValue = GUI.VerticalSlider(buttonRect, currentValue, leftValue, rightValue);
		if(currentValue != newValue)
		{
			currentValue = newValue;
			List<System.Object> arguments = new List<System.Object>();
			// Unlike the horizontal slider, the event carries only the control itself; the handler
			// reads currentValue for the new value.
			arguments.Add(this);
			return new UIReturnObject (ID, arguments);
		}
		return new UIReturnObject ();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}

/// <summary>
/// Full-screen background image with no position or size of its own.
/// </summary>
internal sealed class GUIBackgroundImage: GUIObjectBase
{
	public Texture2D image = null;
	string imageName;
	
	public GUIBackgroundImage(string ID, string imageName, bool developmentMode, ErrorFileClass errorFileHandler)
	{
		this.ID = ID;
		this.imageName = imageName;
		if(developmentMode == true)
		{
			// In development mode this loads a .jpg, not a .png.
			WWW wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData/" + imageName + ".jpg");
			image = wwwImage.texture; 
			if(wwwImage.error != null)
			{
				errorFileHandler.reportParseError(wwwImage.error);
			}
		}
		else
		{
			string assetName = "ArtistUIData" + imageName;
			image = (Texture2D)Resources.Load(assetName);
		}
	}

	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		// Stretches the image over the whole window extent captured at construction, whatever the
		// image's own proportions.
		GUI.DrawTexture(getWindowExtent(), image);
		return new UIReturnObject();
	}
	
	/// <summary>
	/// Takes a full Resources path with no ArtistUIData prefix added, and keeps the current image
	/// if nothing loads under that path.
	/// </summary>
	public void changeGraphic(string imageName)
	{
		Texture2D newImage = (Texture2D)Resources.Load(imageName);
		Debug.Log (imageName);
		if(newImage != null)
		{
			image = newImage;
		}
	}
	
	/// <summary>
	/// Backgrounds never show a tooltip.
	/// </summary>
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
	}
}

/// <summary>
/// Image drawn at a scaled position and size, with a tooltip and a texture that can be swapped at
/// runtime.
/// </summary>
internal sealed class GUIImage: GUIObjectBase
{
	public Texture2D image = null;
	string imageName;
	float width;
	float height;
	
	public GUIImage(string ID, float x, float y, float width, float height, string imageName, bool developmentMode, ErrorFileClass errorFileHandler)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.imageName = imageName;
		if(developmentMode == true)
		{
			// Here imageName carries its own leading slash and extension, such as
			// "/Icons/coin.png".
			WWW wwwImage = new WWW("file://" + Application.dataPath + "/Resources/ArtistUIData" + imageName);
			image = wwwImage.texture; 
			if(wwwImage.error != null)
			{
				errorFileHandler.reportParseError(wwwImage.error);
				Debug.Log(wwwImage.error);
			}
		}
		else
		{
			// Everything from the first dot on is dropped to get the resource name, so
			// "/Icons/coin.png" loads "ArtistUIData/Icons/coin".
			string[] imgFileName = imageName.Split('.');
			string assetName = "ArtistUIData" + imgFileName[0];
			image = (Texture2D)Resources.Load(assetName);
		}
	}
	
	/// <summary>
	/// Builds the control around a texture that is already loaded, so nothing is read from disk and
	/// no error can be logged.
	/// </summary>
	public GUIImage(string ID, float x, float y, Texture2D image)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.image = image;
		this.width = image.width;
		this.height = image.height;
	}

	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		// Storing the scale that was passed in makes getScaledXY match what was last drawn.
		this.scaleFactor = scaleFactor;
		GUI.DrawTexture(new Rect(x*scaleFactor.x, y*scaleFactor.y, width*scaleFactor.x, height*scaleFactor.y), image);
		return new UIReturnObject();
	}
	
	public void changeGraphic(string imageName)
	{
		Texture2D newImage = (Texture2D)Resources.Load(imageName);
		Debug.Log (imageName);
		if(newImage != null)
		{
			image = newImage;
		}
	}
	
	public override void setValue(Texture2D newValue)
	{
		image = newValue;
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}

/// <summary>
/// Clickable image button that returns its ID on the frame it is clicked.
/// </summary>
internal class ImageButton : GUIObjectBase
{
	protected string imageName;
	protected GUIStyle buttonStyle;
	protected string buttonLabel = string.Empty;
	protected Rect buttonRect = new Rect(0,0,0,0);
	
	public ImageButton(string ID, float x, float y, string buttonName, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.toolTip = toolTip;
		setUpStyle(ref buttonStyle, buttonName, developmentMode, errorFileHandler);
		buttonStyle.name = ID;
	}
	
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		buttonRect.x = x*scaleFactor.x;
		buttonRect.y = y*scaleFactor.y;
		// The button's size is the up texture's pixel size times the scale factor, so the artwork
		// sets the button's dimensions.
		buttonRect.width = buttonStyle.normal.background.width*scaleFactor.x;
		buttonRect.height = buttonStyle.normal.background.height*scaleFactor.y;
		AutoCentre(ref buttonRect);
		// The ID goes in as the content's tooltip, so while this button is hovered GUI.tooltip
		// holds its ID.
		GUIContent content = new GUIContent(buttonLabel, ID);
		// A disabled or hidden button is not drawn at all and always returns an empty result.
		if(enabled == true && visible == true)
		{
			if (GUI.Button(buttonRect, content, buttonStyle))
			{
				return new UIReturnObject(ID);
			}
			return new UIReturnObject();
		}
		return new UIReturnObject();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}

/// <summary>
/// Image toggle with an explicit size and a text label in a font and colour loaded from resources.
/// </summary>
internal class ImageToggleSized : GUIObjectBase
{
	protected string imageName;
	protected GUIStyle buttonStyle;
	protected bool state;
	protected string buttonLabel = string.Empty;
	protected Rect buttonRect = new Rect(0,0,0,0);
	float width;
	float height;
	
	public ImageToggleSized(string ID, float x, float y, string buttonName, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, string textContent, float width, float height, string textFont, string colour, int fontSize)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.toolTip = toolTip;
		buttonLabel = textContent;
		setUpStyle(ref buttonStyle, buttonName, developmentMode, errorFileHandler);
		buttonStyle.name = ID;
		buttonStyle.fontSize = fontSize;
		// Fonts are loaded from the Fonts resource folder by name.
		buttonStyle.font = (Font)Resources.Load("Fonts/" + textFont);
		// The colour string is in the RRGGBBAA form that convertColourString expects, and it is
		// applied only to the normal state's text.
		buttonStyle.normal.textColor = convertColourString(colour, errorFileHandler);
		buttonStyle.alignment = TextAnchor.MiddleCenter;
		this.width = width;
		this.height = height;
	}
	
	/// <summary>
	/// Sets the state directly without reporting an event; only a flip made in onGUI returns the
	/// ID.
	/// </summary>
	public void setState(bool newState)
	{
		state = newState;
	}
	
	public override void setValue(bool newValue)
	{
		state = newValue;
	}
	
	public bool getState()
	{
		return state;
	}
	
	/// <summary>
	/// Any exception during layout or drawing is swallowed, and the state then stays as it was.
	/// </summary>
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		bool newState = state;
		buttonRect.x = x*scaleFactor.x;
		buttonRect.y = y*scaleFactor.y;
		try
		{
			buttonRect.width = width*scaleFactor.x;
			buttonRect.height = height*scaleFactor.y;
			AutoCentre(ref buttonRect);
			GUIContent content = new GUIContent(buttonLabel, ID);
			if(enabled == true)
			{
				newState = GUI.Toggle(buttonRect, state, content, buttonStyle);
			}
		}
		catch
		{
		}
		// State is stored before returning, so a flip is reported once, on the frame it happens.
		if(newState != state)
		{
			state = newState;
			return new UIReturnObject(ID);
		}
		return new UIReturnObject();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}

/// <summary>
/// Image toggle whose size comes from its up texture, as for ImageButton.
/// </summary>
internal class ImageToggle : GUIObjectBase
{
	protected string imageName;
	protected GUIStyle buttonStyle;
	protected bool state;
	protected string buttonLabel = string.Empty;
	protected Rect buttonRect = new Rect(0,0,0,0);
	
	public ImageToggle(string ID, float x, float y, string buttonName, bool developmentMode, ErrorFileClass errorFileHandler, string toolTip, string textContent)
	{
		this.ID = ID;
		this.x = x;
		this.y = y;
		this.toolTip = toolTip;
		buttonLabel = textContent;
		setUpStyle(ref buttonStyle, buttonName, developmentMode, errorFileHandler);
		buttonStyle.name = ID;
	}
	
	public void setState(bool newState)
	{
		state = newState;
	}
	
	public override void setValue(bool newValue)
	{
		state = newValue;
	}
	
	public bool getState()
	{
		return state;
	}
	
	public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
	{
		bool newState = state;
		buttonRect.x = x*scaleFactor.x;
		buttonRect.y = y*scaleFactor.y;
		try
		{
			// A missing up texture makes this line throw; the catch below then skips drawing for
			// that frame.
			buttonRect.width = buttonStyle.normal.background.width*scaleFactor.x;
			buttonRect.height = buttonStyle.normal.background.height*scaleFactor.y;
			AutoCentre(ref buttonRect);
			GUIContent content = new GUIContent(buttonLabel, ID);
			if(enabled == true)
			{
				newState = GUI.Toggle(buttonRect, state, content, buttonStyle);
			}
		}
		catch
		{
		}
		if(newState != state)
		{
			state = newState;
			return new UIReturnObject(ID);
		}
		return new UIReturnObject();
	}
	
	public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
	{
		if(toolTip != string.Empty)
		{
			float toolTipWidth = 200;
			float toolTipHeight = 60;
			float toolTipX = x*scaleFactor.x+120;
			float toolTipY = y*scaleFactor.y;
			
			if(toolTipX+toolTipWidth > Screen.width)
			{
				toolTipX = x*scaleFactor.x-toolTipWidth;
			}
			
			if(toolTipY+toolTipHeight > Screen.height)
			{
				toolTipY = Screen.height-toolTipHeight;
			}
			
			Rect toolTipRect = new Rect(toolTipX, toolTipY, toolTipWidth, toolTipHeight);
			GUI.Label(toolTipRect, toolTip, toolTipStyle);
		}
	}
}
