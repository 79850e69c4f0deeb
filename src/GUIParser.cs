/*
 * Builds a Unity immediate-mode GUI from comma-separated text layout files and passes the
 * resulting clicks on to game logic. At start and on each menu change, a layout file is read,
 * either through Resources or, in development mode, straight from disk. It is split into lines,
 * and each line's leading keyword picks which widget to construct. Widgets go into a fixed-size
 * array, with a hashtable mapping their IDs to slots, and a second array and table pair holds the
 * current popup's widgets, filled the same way by createPopup. OnGUI draws the main list and then
 * the popup window, and activated controls go to buttonDown, which either runs a '#' command or
 * broadcasts a "UI_" message to the gameLogic object.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GUIParser : MonoBehaviour
{
	
	/// <summary>
	/// Seconds the pointer has rested on a control with a tooltip; reset to zero whenever
	/// GUI.tooltip is empty during a repaint.
	/// </summary>
	private float toolTipCount = 0;
	/// <summary>
	/// Seconds toolTipCount must exceed before the hovered element's tooltip is drawn, and then
	/// only when doToolTips is set.
	/// </summary>
	public float toolTipDelay = 2.0f;
	public bool doToolTips = false;
	
	/// <summary>
	/// Chooses the source for every load. True reads layout, localization and skin images from disk
	/// under Application.dataPath/Resources; false uses Resources.Load, which takes paths without
	/// an extension.
	/// </summary>
	public bool developmentMode = true;
	public GUISkin  genericSkin;

	
	private string DebugString = string.Empty;
	/// <summary>
	/// Name of the active layout without extension; "none" means no main menu is loaded.
	/// </summary>
	public string GUIFileName = "none";
	/// <summary>
	/// Name of the layout last opened as a popup; it is sent along with the popup's close, accept
	/// and cancel messages.
	/// </summary>
	public string PopupFileName = string.Empty;
	/// <summary>
	/// Whole text of the layout last read by ReadGUIFile. Main and popup parsing share it, so each
	/// parse must directly follow its own read.
	/// </summary>
	private string GUIFile;
	
	public string LocalizedFileName = "none";
	private string LocalizedFile;
	
	private ErrorFileClass errorFileHandler = new ErrorFileClass();
	
	/// <summary>
	/// Number of filled slots in GUIObjectList, which is also the next free slot; OnGUI draws only
	/// indices below it.
	/// </summary>
	private int numberOfUIElements = 0;
	private int numberOfPopUpUIElements = 0;
	
	public bool editMode = true;
	/// <summary>
	/// Capacity of each element array, applied when resetUITables reallocates it; a layout must
	/// register no more elements than this.
	/// </summary>
	public int maxUIElements= 100;
	private string debugString;
	public GUIStyle toolTipStyle;
	
	/// <summary>
	/// Main and popup widget lists in layout order, which is also their draw order.
	/// </summary>
	private GUIObjectBase[] GUIObjectList;
	private GUIObjectBase[] PopupObjectList; 
	
	/// <summary>
	/// Map ID to array index for the main and popup widgets; localizationTable maps a token to its
	/// localized text.
	/// </summary>
	private Hashtable UIElelementTable = new Hashtable();
	private Hashtable PopUPUIElelementTable = new Hashtable();
	private Hashtable localizationTable =  new Hashtable();  
	
	/// <summary>
	/// Design resolution set by a ScreenExtents line; OnGUI divides the real screen size by it, so
	/// the default (1,1) passes the screen size through unchanged.
	/// </summary>
	private Vector2 relativeScreenSize = new Vector2(1.0f,1.0f);
	
	public GUIStyle tableBorderStyle;
	int lineNumber = 1;
	
	/// <summary>
	/// Popup window rectangle, set by a popUpBackGround line and reassigned each frame from
	/// GUI.Window's return value.
	/// </summary>
	Rect PopUpWindowRect ;
	/// <summary>
	/// While true, main elements are drawn disabled and the popup window is drawn on top of them.
	/// </summary>
	bool PopupOpen = false;
	string PopUpTitle;
	public Texture2D headerElement;
	public Texture2D bodyElement; 
	public Texture2D popupBackground; 
	public Texture2D blackTexture;
	public GUIStyle popupStyle;
	
	private GameObject gameLogic;
	
	public GUIStyle sliderStyle;
	public GUIStyle thumbStyle;
	
	private gameControl gameControlScript;
	
    /// <summary>
    /// Rebuilds one element set from scratch: a new table, a new array of maxUIElements empty slots
    /// and a count of zero. The ref parameters let the same helper reset either the main set or the
    /// popup set.
    /// </summary>
    void resetUITables(ref GUIObjectBase[] ThisGUIObjectList, ref Hashtable ThisUIElelementTable, ref int numberOfUIElements)
		{
		numberOfUIElements = 0;
		ThisUIElelementTable = new Hashtable();
		ThisGUIObjectList = new GUIObjectBase[maxUIElements];
		}
		
	/// <summary>
	/// Localization is loaded before the layout because getLabel resolves '@' fields while parsing.
	/// With GUIFileName "none", the main list stays empty until changeMenu is called.
	/// </summary>
	void Start ()
	{
		// gameControlScript must be set before parsing, because the ShowQty button case and the
		// HelpScreen1 command read it.
		gameControlScript = (gameControl)(GameObject.Find("gameLogic").GetComponent("gameControl"));
		readLocalizedFile();
		
		gameLogic = GameObject.Find("gameLogic");
		if(gameLogic==null)
		{Debug.Log("Game Object not found");}
        
        resetUITables(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);

		if(GUIFileName!="none")
		{
			ReadGUIFile(GUIFileName);
		
			ParseUIFile(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);
		}
        
	}
	
	void readLocalizedFile()
	{
		// An empty or "none" name skips localization, so every '@' field later resolves to
		// "!Missing localization".
		if(LocalizedFileName!=string.Empty && LocalizedFileName!="none")
		{
			if(developmentMode==false)
			{
				// The Resources.Load path is relative to a Resources folder and has no extension,
				// unlike the development path below, which appends .txt.
				string	FILE_NAME = "Localization/" + LocalizedFileName;
            	TextAsset tmp_asset =  Resources.Load(FILE_NAME) as TextAsset;
				LocalizedFile = tmp_asset.text;
			}
			else
			{
				TextReader tr = new StreamReader(Application.dataPath+"/Resources/Localization/"+ LocalizedFileName+".txt");
				LocalizedFile = tr.ReadToEnd();	
				tr.Close();
				
			}
			
			parseLocalizationFile();
		}
		
	}
	/// <summary>
	/// Splits LocalizedFile into lines on any character below 30, which covers CR, LF and tab.
	/// Because of this, CRLF endings and blank lines produce no empty entries. A final line without
	/// a trailing break is flushed after the loop.
	/// </summary>
	void  parseLocalizationFile()
	{
		string tempString = string.Empty;
		foreach (char c in LocalizedFile) 
       	{ 
			if  (c < 30)
			{
				if(tempString.Length>0)
				{parseLocalizationLine(tempString);}
				
				tempString = string.Empty;
				
			}
			else
			{
				tempString+=c;
			}
		}
		
		if(tempString.Length>0)
		{parseLocalizationLine(tempString);}
	}
	
	/// <summary>
	/// Splits at the first comma only, so "TITLE,Hello, world" stores the key "TITLE" with the
	/// value "Hello, world". Lines without a comma are ignored. A repeated key keeps its first
	/// value, because Hashtable.Add throws and the catch only logs it.
	/// </summary>
	void parseLocalizationLine(string line)
	{
		string token = string.Empty;
		string LocalizedString = string.Empty;
		
		int lineLength =  line.Length;
		int delimiter = line.IndexOf(",");
		if(delimiter<0)
		{return;}
		
		token = line.Substring(0,delimiter); 
		LocalizedString = line.Substring(delimiter+1,lineLength-delimiter-1);
		try
		{
			localizationTable.Add(token,LocalizedString);
		}
		
		catch
		{
			Debug.Log("Dublicate Localization Token: "+token);
		}
	}
	
	/// <summary>
	/// The Hashtable indexer returns null for an absent key, which becomes the "!Missing
	/// localization" marker; the catch covers a null token, which Hashtable rejects.
	/// </summary>
	public string getLocalizedString(string token)
	{
		try
		{
			string returnString = (string)localizationTable[token];
			if(returnString==null)
			{return "!Missing localization";}
			return returnString;
		}
		catch
		{
		 	return "!Missing localization"; 
		}
		
	}

	string localizeString(string input)
	{
		if(input.Length>0)
		{
			if(input[0]=='@')
			{
				int tokenLength = input.Length;
				string token = input.Substring(1,tokenLength-1);
				return getLocalizedString(token);
			}
		}
		
		return input;
	}
	
	/// <summary>
	/// Uses the same line splitting as the localization parser, but sends each nonempty line to
	/// parseLine, which appends widgets to the list passed by ref. errorFileHandler.lineNumber
	/// advances per nonempty line so that reported errors point into the layout. The finally block
	/// closes the error file even when parseLine throws.
	/// </summary>
	void ParseUIFile(ref GUIObjectBase[] ThisGUIObjectList,ref Hashtable ThisUIElelementTable,ref int numberOfUIElements)
	{
		errorFileHandler.openErrorFile(GUIFileName,developmentMode);
		string tempString = string.Empty;
		errorFileHandler.lineNumber = 1;
		try
		{
			foreach (char c in GUIFile) 
	       	{ 
				if  (c < 30)
				{
					if(tempString.Length>0)
					{

						parseLine(tempString,ref ThisGUIObjectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
						errorFileHandler.lineNumber++;
					}
				
					tempString = string.Empty;
				}
				else
				{
					tempString+=c;
				}
			}
			if(tempString.Length>0)
			{parseLine(tempString,ref ThisGUIObjectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);}
		}
		finally
		{
			errorFileHandler.closeErrorFile();
		}
	}
	
	/// <summary>
	/// Writes the cached GUIFile text to the development-path copy of the active layout.
	/// </summary>
	void WriteGUIGile()
	{
		TextWriter tw = new StreamWriter(Application.dataPath+"/Resources/FormatFiles/"+GUIFileName+".txt");
		tw.Write(GUIFile);	
		tw.Close();
	}
	
	/// <summary>
	/// Loads layout text into GUIFile. If the named layout is missing, the "root menu" layout is
	/// used instead, in either mode. In development mode, if that is missing too, GUIFile becomes
	/// empty so parsing adds nothing, and debugString gets a message that DoDebug shows on screen.
	/// </summary>
	void ReadGUIFile(string fileName)
	{
		if(developmentMode==false)
		{
			string	FILE_NAME = "FormatFiles/" + fileName;
			
            TextAsset tmp_asset =  Resources.Load(FILE_NAME) as TextAsset;
			if(tmp_asset==null)
			{
				FILE_NAME = "FormatFiles/root menu";
				tmp_asset =  Resources.Load(FILE_NAME) as TextAsset;
				GUIFile = tmp_asset.text;				
			}
			else
			{
				GUIFile = tmp_asset.text;			
			}	
			
		}
		else
		{
			TextReader tr;
			try
			{ 
				tr = new StreamReader(Application.dataPath+"/Resources/FormatFiles/" + fileName+".txt");
				GUIFile = tr.ReadToEnd();
				tr.Close();
			}
			catch
			{
				try
				{
					tr = new StreamReader(Application.dataPath+"/Resources/FormatFiles/root menu.txt");
					GUIFile = tr.ReadToEnd();
					tr.Close();
				}
				catch
				{
					debugString = "In development mode UI files are missing.  Are you sure you copied them in the correct place? ";
                    debugString +=  Application.dataPath + "/Resources/FormatFiles/root menu.txt";
                    GUIFile = string.Empty;
				}

			}
			
		}
	}
	void Update ()
	{

	}
	
	/// <summary>
	/// Turns one layout line into state. getLabel, getFloat and getInt read the comma-separated
	/// fields left to right, each advancing index, so the order of reads in each case is the line
	/// format for that keyword. For example, "Image,logo,10,20,100,50,title" yields ID "logo", x
	/// 10, y 20, w 100, h 50 and image "/Images/title". Unknown keywords match no case and add
	/// nothing.
	/// </summary>
	void parseLine(string line,ref GUIObjectBase[] objectList,ref int numberOfUIElements,int lineNumber,ref Hashtable ThisUIElelementTable)
	{	
		bool drawable = false;
		int length  = line.Length;
		int index = 0;
		
		// Lines starting with "//" are skipped here but still advance the error line count in
		// ParseUIFile.
		if(line[0]=='/' && line[1]=='/')
		{
			return;
		}
		
		string  label = getLabel(ref line,ref index);
		switch (label)
		{
			// Sets the design resolution used by OnGUI; no element is created.
			case ("ScreenExtents"):
				relativeScreenSize.x  = getFloat(ref line,ref index);
				relativeScreenSize.y  = getFloat(ref line,ref index);
			break;
			
			// Every background is registered under the fixed ID "backGround", so a second
			// BackGround line in one layout fails as a duplicate ID in addObjectToList.
			case ("BackGround"):	
				string backGroundName = getLabel(ref line,ref index);
				GUIBackgroundImage bgImage = new GUIBackgroundImage("backGround","/BackGrounds/"+backGroundName,developmentMode,errorFileHandler);
				addObjectToList(bgImage,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			case ("Image"):	
				string imageIDString = getLabel(ref line,ref index);
				float x = getFloat(ref line,ref index);
				float y = getFloat(ref line,ref index);
				float w = getFloat(ref line,ref index);
				float h = getFloat(ref line,ref index);
				string imageNameString = getLabel(ref line,ref index);
				GUIImage guiImage =  new GUIImage(imageIDString, x, y, w, h, "/Images/"+imageNameString,developmentMode,errorFileHandler);
				addObjectToList(guiImage,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Format is action ID, x, y, image under /Buttons/, then tooltip; no size is read for
			// this kind.
			case ("ImageButton"):			
				ImageButton imgButton;
				string ImageActionString = getLabel(ref line,ref index);
				float imageX = getFloat(ref line,ref index);
				float imageY = getFloat(ref line,ref index);
				string imageString = "/Buttons/"+getLabel(ref line,ref index);
				
				string imageButtonToolTip = getLabel(ref line,ref index);
				imgButton = new ImageButton(ImageActionString, imageX, imageY, imageString, developmentMode,errorFileHandler,imageButtonToolTip);
				
				addObjectToList(imgButton,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// textButton and textButtonGeneric read the same fields (ID, x, y, w, h, text,
			// tooltip) and fill image, font, color and font size with fixed values; textButton
			// also logs its ID.
			case ("textButton"):	
				TextButtonSized textButtonGeneric;
				string textButtonIDString= getLabel(ref line,ref index);
				float textButtonx = getFloat(ref line,ref index);
				float textButtony = getFloat(ref line,ref index);
				float textButtonw = getFloat(ref line,ref index);
				float textButtonh = getFloat(ref line,ref index);
				string textButtonText = getLabel(ref line,ref index);
				string textButtonToolTipString = getLabel(ref line,ref index);
				string imageStringGeneric = "/Buttons/GENERIC/Genericbtn";
				string font = "Eurostib";
				string colorString = "404040ff";
				int textButtonFontSize = 22;	
				textButtonGeneric = new TextButtonSized(textButtonIDString,textButtonx, textButtony, imageStringGeneric,developmentMode,errorFileHandler,textButtonToolTipString, textButtonText, textButtonw, textButtonh,font,colorString,textButtonFontSize);	
				addObjectToList(textButtonGeneric,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);				
				Debug.Log("textButton :" + textButtonIDString);
				
			break;
			
			// Format is ID, x, y, image under /Buttons/, text, width, height, font, color, font
			// size, then tooltip. The image and text come before the size here, unlike in
			// textButton.
			case ("textButtonSized"):
				TextButtonSized buttonSized;
				string textButtonSizedIDString= getLabel(ref line,ref index);
				float textButtonSizedX = getFloat(ref line,ref index);
				float textButtonSizedY = getFloat(ref line,ref index);
				string imageStringtextButtonSized = "/Buttons/"+getLabel(ref line,ref index);
				
				string textButtonSizedText = getLabel(ref line,ref index);
				float textButtonSizedWidth = getFloat(ref line,ref index);
				float textButtonSizedHeight = getFloat(ref line,ref index);
				string textButtonSizedFont = getLabel(ref line,ref index);
				string textButtonSizedColorString = getLabel(ref line,ref index);
				int textButtonSizedFontSize = getInt(ref line,ref index);
				string textButtonSizedToolTipString = getLabel(ref line,ref index);
				
				buttonSized = new TextButtonSized(textButtonSizedIDString,textButtonSizedX, textButtonSizedY, imageStringtextButtonSized,developmentMode,errorFileHandler,textButtonSizedToolTipString, textButtonSizedText, textButtonSizedWidth,textButtonSizedHeight,textButtonSizedFont,textButtonSizedColorString,textButtonSizedFontSize);
				
				addObjectToList(buttonSized,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			case ("textButtonSizedForShowQtyAnd%"):
				TextButtonSized buttonSizedShowQty;
				string textButtonSizedForShowQtyAnd_IDString= getLabel(ref line,ref index);
				float textButtonSizedForShowQtyAnd_X = getFloat(ref line,ref index);
				float textButtonSizedForShowQtyAnd_Y = getFloat(ref line,ref index);
				string imageStringtextButtonSizedShowQty = "/Buttons/"+getLabel(ref line,ref index);
				
				// The image field is consumed even when it gets replaced, which keeps the
				// remaining fields aligned. percentageToggle is read only at parse time, so a
				// later change shows only after a reparse.
				if(gameControlScript.percentageToggle == true)
				{
					imageStringtextButtonSizedShowQty = "/Buttons/ShowQty/ShowQtybtn";	
				}
				
				string textButtonSizedForShowQtyAnd_Text = getLabel(ref line,ref index);
				float textButtonSizedForShowQtyAnd_Width = getFloat(ref line,ref index);
				float textButtonSizedForShowQtyAnd_Height = getFloat(ref line,ref index);
				string textButtonSizedForShowQtyAnd_Font = getLabel(ref line,ref index);
				string textButtonSizedForShowQtyAnd_ColorString = getLabel(ref line,ref index);
				int textButtonSizedForShowQtyAnd_FontSize = getInt(ref line,ref index);
				
				string textButtonSizedForShowQtyAnd_ToolTipString = getLabel(ref line,ref index);
				
				buttonSizedShowQty = new TextButtonSized(textButtonSizedForShowQtyAnd_IDString,textButtonSizedForShowQtyAnd_X, textButtonSizedForShowQtyAnd_Y, imageStringtextButtonSizedShowQty,developmentMode,errorFileHandler,textButtonSizedForShowQtyAnd_ToolTipString, textButtonSizedForShowQtyAnd_Text, textButtonSizedForShowQtyAnd_Width,textButtonSizedForShowQtyAnd_Height,textButtonSizedForShowQtyAnd_Font,textButtonSizedForShowQtyAnd_ColorString,textButtonSizedForShowQtyAnd_FontSize);	
				addObjectToList(buttonSizedShowQty,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			case ("textButtonGeneric"):
				TextButtonSized buttonGeneric;
				string textButtonGenericIDString= getLabel(ref line,ref index);
				float textButtonGenericX= getFloat(ref line,ref index);
				float textButtonGenericY = getFloat(ref line,ref index);
				float textButtonGenericWidth = getFloat(ref line,ref index);
				float textButtonGenericHeight = getFloat(ref line,ref index);
				
				string textButtonGenericText = getLabel(ref line,ref index);
				string textButtonGenericToolTipString = getLabel(ref line,ref index);
				string imageStringtextButtonGeneric = "/Buttons/GENERIC/Genericbtn";
				string textButtonGenericFont = "Eurostib";
				string color = "404040ff";
				int textButtonGenericFontSize = 22;
				buttonGeneric = new TextButtonSized(textButtonGenericIDString, textButtonGenericX, textButtonGenericY, imageStringtextButtonGeneric,developmentMode,errorFileHandler,textButtonGenericToolTipString, textButtonGenericText, textButtonGenericWidth,textButtonGenericHeight,textButtonGenericFont,color,textButtonGenericFontSize);
				
				addObjectToList(buttonGeneric,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Format is ID, x, y, w, h, text, then tooltip.
			case ("TextToggle"):
				TextToggle textToggle;
				string  textToggleIDString = getLabel(ref line,ref index);
				float textToggleX = getFloat(ref line,ref index); 
				float textToggleY = getFloat(ref line,ref index);
				float textToggleWidth = getFloat(ref line,ref index);
				float textToggleHeight = getFloat(ref line,ref index);
				string textToggleText = getLabel(ref line,ref index);
				string textToggleToolTipString = getLabel(ref line,ref index);
			
				textToggle = new TextToggle(textToggleIDString, textToggleX, textToggleY, textToggleWidth,textToggleHeight, textToggleText, developmentMode,errorFileHandler,textToggleToolTipString);
				addObjectToList(textToggle,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
				
			break;
			
			case ("ImageToggleSized"):
				ImageToggleSized imageToggleSized;
				string imageToggleSizedIDString = getLabel(ref line,ref index);
				float imageToggleSizedX = getFloat(ref line,ref index);
				float imageToggleSizedY = getFloat(ref line,ref index);
				string imageToggleSizedImageString = "/Buttons/"+getLabel(ref line,ref index);
				
				string imageToggleSizedText = getLabel(ref line,ref index);
				float imageToggleSizedWidth = getFloat(ref line,ref index);
				float imageToggleSizedHeight = getFloat(ref line,ref index);
				string imageToggleSizedFont = getLabel(ref line,ref index);
				string imageToggleSizedColorString = getLabel(ref line,ref index);
				int imageToggleSizedFontSize = getInt(ref line,ref index);
				string imageToggleSizedToolTipString = getLabel(ref line,ref index);
				
				imageToggleSized = new ImageToggleSized(imageToggleSizedIDString, imageToggleSizedX, imageToggleSizedY, imageToggleSizedImageString,developmentMode,errorFileHandler,imageToggleSizedToolTipString,imageToggleSizedText, imageToggleSizedWidth,imageToggleSizedHeight,imageToggleSizedFont,imageToggleSizedColorString,imageToggleSizedFontSize );
			
				addObjectToList(imageToggleSized,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Field order differs from ImageToggleSized: ID, x, y, image, then the tooltip comes
			// before the text.
			case ("ImageToggle"):
				ImageToggle imageToggleNormalSize;
				string  imageToggleIDString = getLabel(ref line,ref index);
				float imageToggleX = getFloat(ref line,ref index); 
				float imageToggleY = getFloat(ref line,ref index);
				string imageToggleImageString = "/Buttons/"+getLabel(ref line,ref index);
				string imageToggleToolTipString = getLabel(ref line,ref index);
				string imageToggleText = getLabel(ref line,ref index);
					
				imageToggleNormalSize = new ImageToggle(imageToggleIDString, imageToggleX, imageToggleY, imageToggleImageString,developmentMode,errorFileHandler,imageToggleToolTipString,imageToggleText);
				addObjectToList(imageToggleNormalSize,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// The four text kinds share the fields ID, x, y, text, font, color, font size and
			// tooltip. TextFull then reads one more field, its width, after the tooltip.
			case ("TextCenter"):
			case ("TextLeft"):
			case ("TextRight"):
			case ("TextFull"):
				GUIObjectBase textObject = null;
				string textObjectIDString = getLabel(ref line,ref index);
				float textObject_X = getFloat(ref line,ref index);
				float textObject_Y = getFloat(ref line,ref index);

				string textObjectString = getLabel(ref line,ref index);
				string textObjectFont = getLabel(ref line,ref index);
				string textObjectColorString = getLabel(ref line,ref index);
				int textObjectFontSize  = getInt(ref line,ref index);
				string  textObjectToolTipString  = getLabel(ref line,ref index);
				
				switch(label)
				{
					case ("TextCenter"):
					textObject = new TextCenter(textObjectIDString,textObject_X,textObject_Y,textObjectString,textObjectFont,textObjectColorString,errorFileHandler, textObjectToolTipString, textObjectFontSize);
					break;
					case ("TextLeft"):
					textObject = new TextLeft(textObjectIDString,textObject_X,textObject_Y,textObjectString,textObjectFont,textObjectColorString,errorFileHandler, textObjectToolTipString, textObjectFontSize);
					break;
					case ("TextRight"):
					textObject = new TextRight(textObjectIDString,textObject_X,textObject_Y,textObjectString,textObjectFont,textObjectColorString,errorFileHandler, textObjectToolTipString, textObjectFontSize);
					break;
					case ("TextFull"):
					float textFullWidth = getFloat(ref line,ref index);
					textObject = new TextFull(textObjectIDString,textObject_X,textObject_Y,textObjectString,textObjectFont,textObjectColorString,textFullWidth,errorFileHandler, textObjectToolTipString, textObjectFontSize);
					break;
				}
				
				if(textObject!=null)
				{
				
					addObjectToList(textObject,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
				}

			break;
			
			// Sliders read ID, x, y, w and h; only the horizontal slider also receives the
			// sliderStyle and thumbStyle set in the inspector.
			case ("HorizontalSlider"):
				string  horizontalSliderIDString = getLabel(ref line,ref index);
				float horizontalSliderX = getFloat(ref line,ref index);
				float horizontalSliderY = getFloat(ref line,ref index);
				float horizontalSliderWidth = getFloat(ref line,ref index);
				float horizontalSliderHeight = getFloat(ref line,ref index);
				
				horizontalSlider hzslider = new horizontalSlider(horizontalSliderIDString,horizontalSliderX,horizontalSliderY,horizontalSliderWidth,horizontalSliderHeight,developmentMode,errorFileHandler,sliderStyle,thumbStyle);
				addObjectToList(hzslider,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			case ("VerticalSlider"):
				string  verticalSliderIDString = getLabel(ref line,ref index);
				float verticalSliderX = getFloat(ref line,ref index);
				float verticalSliderY = getFloat(ref line,ref index);
				float verticalSliderWidth = getFloat(ref line,ref index);
				float verticalSliderHeight = getFloat(ref line,ref index);
				
				verticalSlider verslider = new verticalSlider(verticalSliderIDString,verticalSliderX,verticalSliderY,verticalSliderWidth,verticalSliderHeight,developmentMode,errorFileHandler);
				addObjectToList(verslider,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
					
			// Format is ID, x, y, w, h, header height, body height and a column count N, then N
			// pairs of column width and header text. After those come font, color, tooltip, header
			// font size, body font size and a scrollbar flag. For example, with N=2,
			// "...,2,80,Name,40,Qty,..." gives the columns (80,"Name") and (40,"Qty").
			case ("table"):
			case ("tableScrollingHeader"):
				string tableIDString = getLabel(ref line,ref index);
				float tableX = getFloat(ref line,ref index);
				float tableY = getFloat(ref line,ref index);
				float tableWidth = getFloat(ref line,ref index);
				float tableHeight = getFloat(ref line,ref index);
				float tableHeaderHeight = getFloat(ref line,ref index);  //float
				float tableBodyHeight = getFloat(ref line,ref index);//Float
				int numberofCollumns = getInt(ref line,ref index);
				List<CollumnClass> thisColumnData = new List<CollumnClass>();
				for(int i=0; i<numberofCollumns;i++ )
				{
					float thisColumnWidth = getFloat(ref line,ref index);
					string header = getLabel(ref line,ref index);
		
					thisColumnData.Add(new CollumnClass(thisColumnWidth,header));
				}
					
				string tableFont = getLabel(ref line,ref index);	
				string tableColorString = getLabel(ref line,ref index);
				string tableToolTipString = getLabel(ref line,ref index);
				int tableHeaderFontSize = getInt(ref line,ref index);
				int tableBodyFontSize = getInt(ref line,ref index);
				int tableShowScrollBars = getInt(ref line,ref index);
				
				bool bScrollingHeader = false;
				
				// The scrolling-header variant always passes 1 as the scrollbar flag, whatever
				// value the line held.
				if(label == "tableScrollingHeader")
				{
					bScrollingHeader = true;
					tableShowScrollBars = 1;
				}

				UITable newTable = new UITable(tableIDString, tableX, tableY,tableWidth,tableHeight,
							numberofCollumns,thisColumnData,tableFont,tableColorString,tableToolTipString,
							developmentMode,errorFileHandler,tableHeaderHeight,tableBodyHeight,
							ref tableBorderStyle,tableHeaderFontSize,tableBodyFontSize,
							headerElement,bodyElement, bScrollingHeader, tableShowScrollBars);
							
				addObjectToList(newTable,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
				
			break;
			
			// The path passed on is "/SliderData/name", and setUpHorizontalSliderSkin prefixes
			// "ArtistUIData", giving for example ArtistUIData/SliderData/name_up. Style lines
			// change genericSkin rather than adding an element.
			case ("HorizontalSliderStyle"):
				string SliderName = "/SliderData/"+getLabel(ref line,ref index);
				string thumbName = "/SliderData/"+getLabel(ref line,ref index);
				setUpHorizontalSliderSkin(genericSkin,SliderName,thumbName,developmentMode,errorFileHandler);
				Debug.Log("Dev SliderName : " + SliderName);
			break;
			
			case ("ToggleStyle"):
				string toggleName = "/Buttons/"+getLabel(ref line,ref index);
				setUpToggleSkin(genericSkin,toggleName,developmentMode,errorFileHandler);
			break;
			
			// Only "/" is prefixed here because setUpVerticalSliderSkin adds
			// "ArtistUIData/SliderData" itself, so both slider kinds resolve under the same
			// folder.
			case ("VerticalSliderStyle"):
				string verticalSliderName = "/"+getLabel(ref line,ref index);
				string verticalThumbName = "/"+getLabel(ref line,ref index);
				setUpVerticalSliderSkin(genericSkin,verticalSliderName,verticalThumbName,developmentMode,errorFileHandler);
			break;
			
			// Centers the popup using the screen size at parse time; for example, Screen.width
			// 1920 and popupWidth 600 give x = 660. It also sets the window title, and no element
			// is added.
			case ("popUpBackGround"):
				float popupWidth = getFloat(ref line,ref index);
				float popupHeight = getFloat(ref line,ref index);
				PopUpTitle = getLabel(ref line,ref index);
				PopUpWindowRect = new Rect((Screen.width-popupWidth)/2, (Screen.height-popupHeight)/2, popupWidth, popupHeight);
			break;
			
			case ("HorizontalBarChart"):
				string hBarChartIDString = getLabel(ref line,ref index);
				float hBarChartX = getFloat(ref line,ref index);
				float hBarChartY = getFloat(ref line,ref index);
				float hBarChartWidth = getFloat(ref line,ref index);
				float hBarChartHeight = getFloat(ref line,ref index);
				string hBarChartBarImageString = getLabel(ref line,ref index);
				string hBarChartBackGroundImageString = getLabel(ref line,ref index);
				float hBarChartMaxValue = getFloat(ref line,ref index);
				string hBarChartToolTipString = getLabel(ref line,ref index);
				// The flag is true only when the field parses to exactly 1. A 0, any other number,
				// or an unparsable field (which getFloat turns into 0) gives false.
				bool hBarChartRounded = (getFloat(ref line,ref index)==1)?true:false;
				
				HorizontalBarChart hBarChart = new HorizontalBarChart(hBarChartIDString,hBarChartX,hBarChartY,hBarChartWidth,hBarChartHeight,hBarChartBarImageString,hBarChartBackGroundImageString,hBarChartMaxValue,developmentMode,errorFileHandler,hBarChartToolTipString,hBarChartRounded);
				addObjectToList(hBarChart,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;

			case ("VerticalBarChart"):
				string vBarChartIDString = getLabel(ref line,ref index);
				float vBarChartX = getFloat(ref line,ref index);
				float vBarChartY = getFloat(ref line,ref index);
				float vBarChartWidth = getFloat(ref line,ref index);
				float vBarChartHeight = getFloat(ref line,ref index);
				string vBarChartBarImageString = getLabel(ref line,ref index);
				string vBarChartBackGroundImageString = getLabel(ref line,ref index);
				float vBarChartMaxValue = getFloat(ref line,ref index);
				string vBarChartToolTipString = getLabel(ref line,ref index);
				bool vBarChartRounded = (getFloat(ref line,ref index)==1)?true:false;
				
				VerticalBarChart vBarChart = new VerticalBarChart(vBarChartIDString,vBarChartX,vBarChartY,vBarChartWidth,vBarChartHeight,vBarChartBarImageString,vBarChartBackGroundImageString,vBarChartMaxValue,developmentMode,errorFileHandler,vBarChartToolTipString,vBarChartRounded);
				addObjectToList(vBarChart,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			case ("textField"):
				string textFieldIDString = getLabel(ref line,ref index);
				float textFieldX = getFloat(ref line,ref index);
				float textFieldY = getFloat(ref line,ref index);
				float textFieldWidth = getFloat(ref line,ref index);
				float textFieldHeight = getFloat(ref line,ref index);
				string textFieldText = getLabel(ref line,ref index);
				string textFieldFont = getLabel(ref line,ref index);
				string textFieldColorString = getLabel(ref line,ref index);
				int textFieldFontSize = getInt(ref line,ref index);
				string textFieldToolTip = getLabel(ref line,ref index);
				
				TextField tField = new TextField(textFieldIDString,textFieldX,textFieldY,textFieldWidth,textFieldHeight,textFieldText,textFieldFont,textFieldColorString,developmentMode,errorFileHandler,textFieldToolTip,textFieldFontSize,blackTexture);
				addObjectToList(tField,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Begin and end scroll view are separate list entries. Since list order is draw order,
			// elements listed between them are drawn after the begin entry and before the end
			// entry.
			case ("beginScrollView"):
				string beginScrollViewIDString = getLabel(ref line,ref index);
				float beginScrollViewX = getFloat(ref line,ref index);
				float beginScrollViewY = getFloat(ref line,ref index);
				float ScrollviewWidthf = getFloat(ref line,ref index);
				float ScrollviewHeightf = getFloat(ref line,ref index);
				float viewX = getFloat(ref line,ref index);
				float viewY = getFloat(ref line,ref index);
				float viewWidth = getFloat(ref line,ref index);
				float viewHeight = getFloat(ref line,ref index);
				string tooltipString = getLabel(ref line,ref index);
				
				BeginScrollView scrollView = new BeginScrollView(beginScrollViewIDString,beginScrollViewX,beginScrollViewY,ScrollviewWidthf,ScrollviewHeightf,viewX,viewY,viewWidth,viewHeight,developmentMode,errorFileHandler,tooltipString);
				addObjectToList(scrollView,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
				Debug.Log("BeginScrollView!");
			break;
			
			case ("endScrollView"):
				string endScrollViewIDString = getLabel(ref line,ref index);
				
				EndScrollView scrollEndView = new EndScrollView(endScrollViewIDString,developmentMode,errorFileHandler);
				addObjectToList(scrollEndView,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Format is ID, x, y, w, h, label count N, font, color, font size, then N labels, then
			// tooltip. Each label passes through getLabel, so '@' localization applies to them.
			case ("textToolbar"):
				List<string> toolbarlabels = new List<string>();
				string textToolBarIDString = getLabel(ref line,ref index);
				float textToolbarX = getFloat(ref line,ref index);
				float textToolbarY = getFloat(ref line,ref index);
				float textToolbarWidth = getFloat(ref line,ref index);
				float textToolbarHeight = getFloat(ref line,ref index);
				
				int textToolbarLabelsInt = getInt(ref line,ref index);
				string textToolbarFont = getLabel(ref line,ref index);
				
				string toolbarColorString = getLabel(ref line,ref index);
				int textToolbarFontSize = getInt(ref line,ref index);
				

				for(int i=0;i<textToolbarLabelsInt;i++)
				{
					string thisLabel = getLabel(ref line,ref index);
					toolbarlabels.Add(thisLabel);
				}				
				string textToolbarTooltipString= getLabel(ref line,ref index);
				
				TextToolbar textLabelToolbar = new TextToolbar(textToolBarIDString,textToolbarX,textToolbarY,textToolbarWidth,textToolbarHeight,toolbarlabels.ToArray(),developmentMode,errorFileHandler,textToolbarTooltipString,textToolbarFont,toolbarColorString,textToolbarFontSize);
				addObjectToList(textLabelToolbar,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;
			
			// Format is ID, x, y, w, h, image count N, then N image names (each prefixed with
			// "/Images/"), then tooltip; there are no font fields.
			case ("imageToolbar"):
				List<string> toolbarImages = new List<string>();
				string imageToolBarIDString = getLabel(ref line,ref index);
				float imageToolbarX = getFloat(ref line,ref index);
				float imageToolbarY = getFloat(ref line,ref index);
				float imageToolbarWidth = getFloat(ref line,ref index);
				float imageToolbarHeight = getFloat(ref line,ref index);
				
				int imageToolbarImagesInt = getInt(ref line,ref index);
				
				for(int i=0;i<imageToolbarImagesInt;i++)
				{
					string thisLabel = "/Images/"+getLabel(ref line,ref index);
					toolbarImages.Add(thisLabel);
				}				
				string imageToolbarTooltipString= getLabel(ref line,ref index);
				
				ImageToolbar imageToolbar = new ImageToolbar(imageToolBarIDString,imageToolbarX,imageToolbarY,imageToolbarWidth,imageToolbarHeight,toolbarImages.ToArray(),developmentMode,errorFileHandler,imageToolbarTooltipString);
				addObjectToList(imageToolbar,ref objectList,ref numberOfUIElements,lineNumber,ref ThisUIElelementTable);
			break;			
		}
	}
	
	protected void setUpHorizontalSliderSkin(GUISkin thisSkin,string sliderName,string thumbName,bool developmentMode,ErrorFileClass errorFileHandler)
	{
		Texture2D up;
		Texture2D down;
		Texture2D over;
		
		if(developmentMode)
		{
		WWW download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+sliderName+"_up.png");
		 up=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+sliderName+"_down.png");
		 down=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+sliderName+"_over.png");
		 over=download.texture;
		}
		else
		{
			string widgetName = "ArtistUIData"+sliderName;
			up = (Texture2D)Resources.Load(widgetName+"_up");
			down = (Texture2D)Resources.Load(widgetName+"_down");
			over = (Texture2D)Resources.Load(widgetName+"_over");
		}
		
		thisSkin.horizontalSlider.normal.background=up;
		thisSkin.horizontalSlider.active.background=down;
		thisSkin.horizontalSlider.hover.background=over;

		if(developmentMode)
		{
		WWW download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+thumbName+"_up.png");
		 up=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+thumbName+"_down.png");
		 down=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+thumbName+"_over.png");
		 over=download.texture;
		}
		else
		{
			string widgetName = "ArtistUIData"+thumbName;
			up = (Texture2D)Resources.Load(widgetName+"_up");
			down = (Texture2D)Resources.Load(widgetName+"_down");
			over = (Texture2D)Resources.Load(widgetName+"_over");
		}
		
		thisSkin.horizontalSliderThumb.normal.background=up;
		thisSkin.horizontalSliderThumb.active.background=down;
		thisSkin.horizontalSliderThumb.hover.background=over;
	}
	
	/// <summary>
	/// Uses the same loading scheme as the slider setup, but for the skin's toggle style only.
	/// </summary>
	protected void setUpToggleSkin(GUISkin thisSkin,string toggleName,bool developmentMode,ErrorFileClass errorFileHandler)
	{
		Texture2D up;
		Texture2D down;
		Texture2D over;
		
		if(developmentMode)
		{
		WWW download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+toggleName+"_up.png");
		 up=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+toggleName+"_down.png");
		 down=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData"+toggleName+"_over.png");
		 over=download.texture;
		}
		else
		{
			string widgetName = "ArtistUIData"+toggleName;
			up = (Texture2D)Resources.Load(widgetName+"_up");
			down = (Texture2D)Resources.Load(widgetName+"_down");
			over = (Texture2D)Resources.Load(widgetName+"_over");
		}
		
		thisSkin.toggle.normal.background=up;
		thisSkin.toggle.active.background=down;
		thisSkin.toggle.hover.background=over;


	}
	/// <summary>
	/// Same as the horizontal setup, but with ArtistUIData/SliderData in the path and targeting the
	/// vertical slider and vertical thumb styles.
	/// </summary>
	protected void setUpVerticalSliderSkin(GUISkin thisSkin,string sliderName,string thumbName,bool developmentMode,ErrorFileClass errorFileHandler)
	{
		Texture2D up;
		Texture2D down;
		Texture2D over;
		
		if(developmentMode)
		{
		WWW download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+sliderName+"_up.png");
		 up=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+sliderName+"_down.png");
		 down=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+sliderName+"_over.png");
		 over=download.texture;
		}
		else
		{
			string widgetName = "ArtistUIData/SliderData"+sliderName;
			up = (Texture2D)Resources.Load(widgetName+"_up");
			down = (Texture2D)Resources.Load(widgetName+"_down");
			over = (Texture2D)Resources.Load(widgetName+"_over");
		}
		
		thisSkin.verticalSlider.normal.background=up;
		thisSkin.verticalSlider.active.background=down;
		thisSkin.verticalSlider.hover.background=over;

		if(developmentMode)
		{
		WWW download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+thumbName+"_up.png");
		 up=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+thumbName+"_down.png");
		 down=download.texture;
		 download = new WWW("file://"+Application.dataPath+"/Resources/ArtistUIData/SliderData"+thumbName+"_over.png");
		 over=download.texture;
		}
		else
		{
			string widgetName = "ArtistUIData/SliderData"+thumbName;
			up = (Texture2D)Resources.Load(widgetName+"_up");
			down = (Texture2D)Resources.Load(widgetName+"_down");
			over = (Texture2D)Resources.Load(widgetName+"_over");
		}
		
		thisSkin.verticalSliderThumb.normal.background=up;
		thisSkin.verticalSliderThumb.active.background=down;
		thisSkin.verticalSliderThumb.hover.background=over;
	}

	/// <summary>
	/// Writes the object into the slot at the current count, then registers the ID against that
	/// slot and advances the count. On a duplicate ID, Hashtable.Add throws, the error is reported
	/// and the count stays put. The next object then reuses that slot, and the duplicate is never
	/// drawn.
	/// </summary>
	void addObjectToList(GUIObjectBase nextObject,ref GUIObjectBase[] objectList,ref int numberOfUIElements,int lineNumber,ref Hashtable UIElelementTable)
	{
		objectList[numberOfUIElements] = nextObject;
		
		try
		{
			UIElelementTable.Add(nextObject.ID,numberOfUIElements);
			numberOfUIElements+=1;
		}
		catch(Exception e)
		{
			errorFileHandler.reportParseError(e);
		}
		
	}
	
	/// <summary>
	/// Unboxes the table entry directly, so the ID must be registered; an absent ID yields null,
	/// and casting null to int throws.
	/// </summary>
	public int getUIObjectIndex(string ID)
	{
		return (int)UIElelementTable[ID];
	}
	
	/// <summary>
	/// Looks up an ID in the main list; an absent ID is logged and returns null instead of
	/// throwing. The setters below rely on that null to do nothing.
	/// </summary>
	public GUIObjectBase getUIObjectPointer(string ID)
	{
		int index = 0;
		try
		{
		 index = (int)UIElelementTable[ID];
		}
		catch
		{
			Debug.Log("Missing token "+ID);
			return null;
		}
		return GUIObjectList[index];
	}
	public void setPrimaryValueByID(string ID,Texture2D newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);	
	}
	public void setPrimaryValueByID(string ID,bool newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);	
	}
	public void setPrimaryValueByID(string ID,string newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);	
	}
	public void setPrimaryValueByID(string ID,int newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);	
	}	
	public void setPrimaryValueByID(string ID,float newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);				
	}
	
	public void setFloatValueByID(string ID,float newValue)
	{
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(newValue);				
	}
	/// <summary>
	/// Formats a value in hours as H:MM. For example, 2.5 gives "2" and (150 % 60) = 30, so "2:30";
	/// 0.75 gives "0:45". Minutes below 10 get a leading zero.
	/// </summary>
	public void setPrimaryValueByIDTime(string ID, string title,float newValue)
	{
		string hours = ((int)newValue).ToString();
		int miuntesInt = (int)((newValue * 60)%60);
		string miuntes = (miuntesInt<10)?("0"+miuntesInt.ToString()):(miuntesInt.ToString());
		GUIObjectBase pointer = getUIObjectPointer(ID);
		if(pointer==null){return;}
		pointer.setValue(title+hours+":"+miuntes);				
	}
	
	/// <summary>
	/// Works like getUIObjectPointer but over the popup table and list.
	/// </summary>
	public GUIObjectBase getPopUpObjectPointer(string ID)
	{
		int index = 0;
		try
		{
		 index = (int)PopUPUIElelementTable[ID];
		}
		catch
		{
			Debug.Log("Missing token "+ID);
			return null;
		}
		return PopupObjectList[index];
	}
	public void setPrimaryPopUpValueByID(string ID,string newValue)
	{
		GUIObjectBase pointer = getPopUpObjectPointer(ID);
		if(pointer==null)
		{
			Debug.Log("Failed: setPrimaryPopUpValueByID: "+ID);
		}
		else
		{
			pointer.setValue(newValue);
		}
	}
	/// <summary>
	/// Like setPrimaryValueByIDTime, but writes hours, "h", minutes and a unit word chosen from the
	/// whole value. Exactly 1.0 gives " hour", 2 or more gives " hours", and anything else,
	/// including 1.5, gives " minutes". For example, title "T: " with 1.5 gives "T: 1h30 minutes".
	/// </summary>
	public void setPrimaryPopUpValueByIDTime(string ID, string title,float newValue)
	{
		string hours = ((int)newValue).ToString();
		int miuntesInt = (int)((newValue * 60)%60);
		string miuntes = (miuntesInt<10)?("0"+miuntesInt.ToString()):(miuntesInt.ToString());
		
		string hourString;
		if(newValue == 1.0f)
		{
			hourString = " hour";	
		}
		else if(newValue >= 2)
		{
			hourString = " hours";	
		}
		else
		{
			hourString = " minutes";	
		}
		GUIObjectBase pointer = getPopUpObjectPointer(ID);
		if(pointer==null){Debug.Log("can't find "+ID); return;}
		pointer.setValue(title+hours+"h"+miuntes+hourString);				
	}
	/// <summary>
	/// Reads one text field: skips leading spaces, collects up to the next comma, then skips every
	/// comma that follows. Because runs of commas are skipped together, an empty field cannot be
	/// expressed and would shift later fields. Two specific values are swapped for fixed
	/// replacements before '@' localization applies. For example, in "Image, logo" starting at
	/// index 6, the space is skipped and "logo" is returned.
	/// </summary>
	string getLabel(ref string line,ref int startingIndex)
	{
		string returnString;
		returnString = string.Empty;
		while((startingIndex<line.Length)&&(line[startingIndex]==' '))
		{
			startingIndex+=1;
		}
		
		while((startingIndex<line.Length)&&(line[startingIndex]!=','))
		{
			returnString+=line[startingIndex];
			startingIndex+=1;	
		}

		while((startingIndex<line.Length)&&(line[startingIndex]==','))
		{
			startingIndex+=1;	
		}
		
		if(returnString=="ffffffff")
		{
			returnString = "404040ff";
		}
		
		if(returnString=="ARIAL")
		{
			returnString = "Eurostib";
		}
		return localizeString(returnString);
	}
	
	/// <summary>
	/// Scans a field the same way as getLabel, without substitutions or localization. Text that
	/// int.Parse rejects is reported and 0 is returned; the index has already moved past the field,
	/// so later fields stay aligned.
	/// </summary>
	int getInt(ref string line,ref int startingIndex)
	{
		int returnInt = 0;
		string tempString=string.Empty;
		
		while((startingIndex<line.Length)&&(line[startingIndex]==' '))
		{
			startingIndex+=1;
		}
		
		while((startingIndex<line.Length)&&(line[startingIndex]!=','))
		{
			tempString+=line[startingIndex];
			startingIndex+=1;	
		}
		while((startingIndex<line.Length)&&(line[startingIndex]==','))
		{
			startingIndex+=1;	
		}
		
		try
		{
			returnInt = int.Parse(tempString);
		}
		catch(Exception e)
		{
			errorFileHandler.reportParseError(e);
		}
		return returnInt ;
	}	
	
	/// <summary>
	/// Float counterpart of getInt; float.Parse follows the current culture, and a failed parse
	/// yields 0.
	/// </summary>
	float getFloat(ref string line,ref int startingIndex)
	{
		float returnFloat = 0.0f;
		string tempString=string.Empty;
		
		while((startingIndex<line.Length)&&(line[startingIndex]==' '))
		{
			startingIndex+=1;
		}
		
		while((startingIndex<line.Length)&&(line[startingIndex]!=','))
		{
			tempString+=line[startingIndex];
			startingIndex+=1;	
		}
		while((startingIndex<line.Length)&&(line[startingIndex]==','))
		{
			startingIndex+=1;	
		}
		
		try
		{
			returnFloat = float.Parse(tempString);
		}
		catch(Exception e)
		{
			errorFileHandler.reportParseError(e);
		}
		return returnFloat ;
	}
    
    /// <summary>
    /// Logs every key in the main table, then their count.
    /// </summary>
    void DebugHashTable()
    {
        int count= 0;
        foreach (DictionaryEntry element in UIElelementTable)
        {
            count++;
          Debug.Log(element.Key) ;  
        }
        
        Debug.Log("Size of UIElementTable" + count);
    }
	
	
    /// <summary>
    /// Draws the main elements in list order, then handles tooltip timing, the reload button, the
    /// popup window and the debug text.
    /// </summary>
    void OnGUI () 
	{
		GUI.depth = 1;
		GUI.skin = genericSkin;
		
		UIReturnObject returnObject;
		
		// Computes the screen-to-design ratio. For example, a 1920×1080 screen with ScreenExtents
		// 1024,768 gives (1.875, 1.40625), which is passed to every main element.
		Vector2 modifiedScreenSize = new Vector2(Screen.width/relativeScreenSize.x,Screen.height/relativeScreenSize.y);
		for(int i = 0;i<numberOfUIElements;i++)
		{
			// GUI.enabled is set per element and restored after each one, so everything drawn
			// outside this loop stays enabled while a popup is open.
			if(PopupOpen==true)
			{
				GUI.enabled = false;
			}
			GUIObjectList[i].bounds = new Vector2(Screen.width,Screen.height);
			returnObject = GUIObjectList[i].onGUI(modifiedScreenSize,errorFileHandler) ;
			// An empty ControlID means the element was not activated during this pass.
			if(returnObject.ControlID !=string.Empty)
			{
				buttonDown(returnObject);	
			}
			GUI.enabled = true;
		}
		
		// Time is added only on Repaint events, so mouse and layout events do not advance the
		// tooltip timer.
		if (Event.current.type == EventType.Repaint)
		{
			if(GUI.tooltip==string.Empty)
			{
				toolTipCount =0;	
			}
			else
			{
				toolTipCount+=Time.deltaTime;
				
				if(toolTipCount> toolTipDelay && doToolTips)
				{
					// The tooltip text is used as the key into the element table, so a tooltip
					// must equal a registered element ID for this lookup to work.
					int index = getUIObjectIndex(GUI.tooltip);
					GUIObjectList[index].showToolTip(modifiedScreenSize,toolTipStyle);	
				}
			}
		}
		
		checkForUIReload();
		
		// The window is drawn after the main list and focus is forced to window 0, so the popup
		// stays in front and keeps input.
		if(PopupOpen==true)
		{
			GUI.depth =3;
			PopUpWindowRect = GUI.Window (0, PopUpWindowRect, DoPopUp,PopUpTitle,popupStyle);
			GUI.FocusWindow(0);
		}
		
		DoDebug();
		
	}
	
	/// <summary>
	/// Window callback for GUI.Window. Popup elements get a unit scale (1,1) and the window size as
	/// bounds, so their coordinates are in window pixels. Clicks take the same buttonDown path as
	/// the main list.
	/// </summary>
	void DoPopUp(int WindowID) 
	{
		
		GUI.contentColor = Color.white;
		for(int i = 0;i<numberOfPopUpUIElements;i++)
		{
			PopupObjectList[i].bounds = new Vector2(PopUpWindowRect.width,PopUpWindowRect.height);
			UIReturnObject returnObject = PopupObjectList[i].onGUI(new Vector2(1.000f,1.00f),errorFileHandler) ;
			if(returnObject.ControlID !=string.Empty)
			{
				buttonDown(returnObject);	
			}
		}
	}
			
	/// <summary>
	/// Shows debugString, which is set when the development-mode fallback layout is missing, in a
	/// fixed box below the reload button.
	/// </summary>
	void DoDebug()
	{
		if(debugString !=null)
		{
			if(debugString !=string.Empty)
			{
				Rect labelRect = new Rect(0,80,500,200);
				GUI.TextArea(labelRect,debugString);
			}
		}
	}
	
	/// <summary>
	/// In editMode, a button at the top left rereads and reparses the current layout. The reset
	/// comes first so the reparsed layout does not collide with IDs already in the table.
	/// </summary>
	void checkForUIReload()
	{
		if(editMode)
		{
			Rect buttonRect = new Rect(0,0,100,20);
			if(GUI.Button(buttonRect,"Reload UI"))
			{
				resetUITables(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);
				ReadGUIFile(GUIFileName);
				ParseUIFile(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the popup set from the named layout, opens the window and asks gameLogic and its
	/// children to pause. Because GUIFile is shared, reading the popup replaces the cached main
	/// layout text, though the main element list itself is untouched.
	/// </summary>
	public void createPopup(string popupMenu)
	{
		Debug.Log("createPopup "+popupMenu);
		GUI.contentColor = Color.white;
		PopupFileName = popupMenu;
		resetUITables(ref PopupObjectList,ref PopUPUIElelementTable,ref numberOfPopUpUIElements);
		ReadGUIFile(popupMenu);
		ParseUIFile(ref PopupObjectList,ref PopUPUIElelementTable,ref numberOfPopUpUIElements);
		PopupOpen = true;
		gameLogic.BroadcastMessage("pauseGame", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Hides the window; popup elements stay allocated until the next createPopup resets them.
	/// </summary>
	public void closePopup()
	{
		PopupOpen = false;
		gameLogic.BroadcastMessage("unPauseGame", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Replaces the main menu, always clearing the table first. "none" leaves no main elements and
	/// sends only MenuClosing. Otherwise the new layout is parsed first, and then MenuClosing (with
	/// the old name) and MenuLoaded (with the new name) are broadcast in that order.
	/// </summary>
	public  void changeMenu(string nextMenu)
	{
		
		Debug.Log("change menu : "+nextMenu);
		string lastGUIFilename =  GUIFileName;
		GUIFileName = nextMenu;

        resetUITables(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);
		
		VehicleScript.doDraw = true;
		if(nextMenu!="none")
		{
			ReadGUIFile(GUIFileName);
			ParseUIFile(ref GUIObjectList,ref UIElelementTable,ref numberOfUIElements);
		
			gameLogic.BroadcastMessage("MenuClosing", lastGUIFilename,SendMessageOptions.DontRequireReceiver);
			gameLogic.BroadcastMessage("MenuLoaded", GUIFileName,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Debug.Log("Closing Menu");
			gameLogic.BroadcastMessage("MenuClosing", lastGUIFilename,SendMessageOptions.DontRequireReceiver);
		}
        
	}
	
	/// <summary>
	/// Called only with a nonempty ControlID, so control[0] exists. IDs starting with '#' are
	/// commands matched by substring, so one ID can trigger several of them. Any other ID is
	/// broadcast to gameLogic as "UI_" plus the ID with the element's arguments, so "StartGame"
	/// becomes "UI_StartGame".
	/// </summary>
	private void buttonDown (UIReturnObject buttonClicked)
	{
		Event currentEvent = Event.current;
		string control = buttonClicked.ControlID;
		
		Debug.Log("Dev buttonClicked.ControlID : " + buttonClicked.ControlID);
		
		if(control[0]=='#' )
		{
			if(control.IndexOf("EndGame")!=-1)
			{
				// BroadcastMessage on this GameObject reaches this component's own changeMenu,
				// which loads the "EndGame" layout.
				BroadcastMessage("changeMenu","EndGame");
			}				
				
			if(control.IndexOf("TenorGoWeb")!=-1)
			{
				Application.OpenURL("http://www.customer.example/");
			}
			if(control.IndexOf("TenorHelp")!=-1)
			{
				Debug.Log(Application.dataPath + "/helpTenor.pdf");
			}

			if(control.IndexOf("AddRow_")!=-1)
			{
				// The offsets skip the prefix including '#'. "#AddRow_" is 8 characters, so
				// "#AddRow_Costs" gives "Costs"; likewise 12 for "#ChangeMenu_" and 7 for
				// "#Popup_". The keyword must therefore sit directly after '#'.
				string tableName = control.Substring(8);
				UITable TableObject  = getUIObjectPointer(tableName) as UITable;
				TableObject.addNullRow();
			}
			if(control.IndexOf("ChangeMenu_")!=-1)
			{
				string changeTo = control.Substring(12);
				changeMenu(changeTo);
			}
			
			if(control.IndexOf("Popup_")!=-1)
			{
				string popupName = control.Substring(7);
				createPopup(popupName);
				
			}
			// Each of the three popup buttons broadcasts its own message with PopupFileName, then
			// closes the window and unpauses through closePopup.
			if(control.IndexOf("Close_popup")!=-1)
			{
				gameLogic.BroadcastMessage("Close_popup", PopupFileName,SendMessageOptions.DontRequireReceiver);
				closePopup();
			}
			if(control.IndexOf("Accept_popup")!=-1)
			{
				gameLogic.BroadcastMessage("Popup_Accept", PopupFileName,SendMessageOptions.DontRequireReceiver);
				closePopup();
			}
			if(control.IndexOf("Cancel_popup")!=-1)
			{
				gameLogic.BroadcastMessage("Popup_Cancel", PopupFileName  ,SendMessageOptions.DontRequireReceiver);
				closePopup();
			}
			
			if(control.IndexOf("HelpScreen1")!=-1)
			{
				// Opens the help address held in gameControlScript's variables.
				Application.OpenURL(gameControlScript.gameControlVariables.helpUrl);                
			}
		}
		else
		{
			gameLogic.BroadcastMessage("UI_"+control, buttonClicked.controlArguments,SendMessageOptions.DontRequireReceiver);
			Debug.Log("UI_"+control);
		}
		
	}
}
