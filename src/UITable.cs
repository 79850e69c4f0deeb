/*
 * Draws a scrollable grid of text cells: rows added with addRow sit under a row of column titles
 * inside a GUI scroll view, and each cell is a button styled by its column and row parity. Each
 * onGUI call fixes the horizontal position and sizes the scroll content from the column widths and
 * row count. It then draws the body and the header, the header last so it covers the top of the
 * view. The body pass records any clicked row, and onGUI turns that into its return value after
 * closing the scroll view. Column definitions and style state are fields shared by all drawing
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;


public sealed class UITable : GUIObjectBase
{
    /// <summary>
    /// Reset to (-1, -1) at the start of every onGUI; onGUI reports a change only when its x
    /// differs from -1.
    /// </summary>
    Vector2 cellChanged;
    

    GUIStyle tableBorderStyle;
    Rect tableRect;

    //table data
    public int numberCollumns;
    /// <summary>
    /// Column layout: each entry's width sets both its drawn cell width and the table width, and
    /// its colours and image names style the body cells.
    /// </summary>
    public List<CollumnClass> collumns = new List<CollumnClass>();
    /// <summary>
    /// One RowClass per row. drawBody reads rowList[column] for each column, so every row needs at
    /// least as many elements as there are columns.
    /// </summary>
    List<RowClass> tableContent = new List<RowClass>();
    string text;
    string font;
    Color originalColour;
    Font textFont;
    GUIStyle headerStyle = new GUIStyle();
    
    GUIStyle bodyStyle = new GUIStyle();

    float headerHeight;
    float bodyHeight;
    /// <summary>
    /// A negative value here makes onGUI centre the table horizontally on each draw instead of
    /// using a fixed x.
    /// </summary>
    float originalX;

    Color lineColour = new Color(255, 255, 255, 255);
    Color headerInnerColour = new Color(255, 0, 0, 255);
    Color bodyInnerColour = new Color(0, 255, 0, 255);
    Color highlightColor = new Color(0.75f, 0.75f, 0.75f, 1f);

    float boarderWidth = 2;

    /// <summary>
    /// Size of the scroll view's viewport in unscaled units; the content inside may be larger and
    /// then scrolls.
    /// </summary>
    float visibleWidth;
    float visibleHeight;

    public float CollumnWidth;


    /// <summary>
    /// Index of the row whose cell was clicked in the latest drawBody pass, or -1 when none was.
    /// </summary>
    int buttonClicked = -1;

    Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// When true, the scroll content reserves headerHeight at its top and body rows start below it.
    /// </summary>
    bool scrollHeader;
    /// <summary>
    /// Column index whose cells use the column's highlight colour and image in place of the
    /// alternating ones.
    /// </summary>
    public int highlightCollumnIndex;

    /// <summary>
    /// Appended to every non-empty body cell whose text does not end in 'g' or 'f'.
    /// </summary>
    public string bodyPostfix = string.Empty;

    int showScrollBars;
     

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="ID">
    /// The ID.
    /// </param>
    /// <param name="x">
    /// The x position on screen relative to the top left corner.
    /// </param>
    /// <param name="y">
    /// The y position on screen relative to the top left corner.
    /// </param>
    /// <param name="visibleWidth">
    /// The width of the table.
    /// </param>
    /// <param name="visibleHeight">
    /// The height of the table.
    /// </param>
    /// <param name="numberCollumns">
    /// The number collumns in the table.
    /// </param>
    /// <param name="collumns">
    /// A list of collumns.
    /// </param>
    /// <param name="font">
    /// The font to use. This should be in the Resources/Fonts/ folder.
    /// </param>
    /// <param name="colour">
    /// The colour.
    /// </param>
    /// <param name="toolTip">
    /// The tool tip.
    /// </param>
    /// <param name="developmentMode">
    /// Whether in development mode or not.
    /// </param>
    /// <param name="errorFileHandler">
    /// The error file handler instance.
    /// </param>
    /// <param name="headerHeight">
    /// The header height in pixels (at the original resolution).
    /// </param>
    /// <param name="bodyHeight">
    /// The height of the body in pixels (at the original resolution).
    /// </param>
    /// <param name="tableBorderStyle">
    /// The table border style.
    /// </param>
    /// <param name="headerFontSize">
    /// The header font size.
    /// </param>
    /// <param name="bodyFontSize">
    /// The body font size.
    /// </param>
    /// <param name="headerBackGround">
    /// The header back ground texture.
    /// </param>
    /// <param name="bodyBackGround">
    /// The body back ground texture.
    /// </param>
    public UITable(
        string ID, 
        float x, 
        float y, 
        float visibleWidth, 
        float visibleHeight, 
        int numberCollumns,
        List<CollumnClass> collumns, 
        string font, 
        string colour, 
        string toolTip, 
        bool developmentMode, 
        ErrorFileClass errorFileHandler,
        float headerHeight,
        float bodyHeight,
        ref GUIStyle tableBorderStyle,
        int headerFontSize,
        int bodyFontSize,
        Texture2D headerBackGround,
        Texture2D bodyBackGround,
        bool scrollHeader,
        int showScrollBars)
    {
        this.tableBorderStyle = tableBorderStyle;
        this.ID = ID;

        this.originalX = x;
        this.y = y;

        this.font = "ARIAL";
        this.originalColour = convertColourString(colour, errorFileHandler);

        this.textFont = (Font)Resources.Load("Fonts/" + font);
        this.toolTip = toolTip;


        this.headerHeight = headerHeight;
        this.bodyHeight = bodyHeight;

        this.collumns = collumns;
        this.numberCollumns = numberCollumns;


        this.visibleWidth = visibleWidth;
        this.visibleHeight = visibleHeight;


        headerStyle.font = textFont;
        headerStyle.fontSize = headerFontSize;


        headerStyle.normal.textColor = originalColour;

        headerStyle.alignment = TextAnchor.UpperLeft;

        headerStyle.wordWrap = true;

        headerStyle.fontStyle = FontStyle.Bold;

        headerStyle.normal.background = (Texture2D)Resources.Load("ArtistUIData/Images/Table/Blue_subtitle");


        bodyStyle.font = textFont;
        bodyStyle.fontSize = bodyFontSize;

        bodyStyle.normal.textColor = originalColour;

        bodyStyle.alignment = TextAnchor.MiddleCenter;

        bodyStyle.wordWrap = true;

        bodyStyle.fontStyle = FontStyle.Bold;

        bodyStyle.normal.background = bodyBackGround;

        bodyStyle.padding = new RectOffset(8, 8, 0, 0); 


        // With no columns, CollumnWidth stays 0.
        if (collumns.Count > 0)
        {
            CollumnWidth = collumns[0].width;
        }

        this.scrollHeader = scrollHeader;
        this.showScrollBars = showScrollBars;

    }

    /// <summary>
    /// Exposes the vertical scroll offset; a value set here is passed into the next BeginScrollView
    /// call.
    /// </summary>
    public float scrollY
    {
        get
        {
            return scrollPosition.y;
        }
        set
        {
            scrollPosition.y = value;
        }
    }

    public float scrollX
    {
        get
        {
            return scrollPosition.x;
        }
        set
        {
            scrollPosition.x = value;
        }
    }

    /// <summary>
    /// Only alignment and the header background change here. drawHeader resets the header alignment
    /// to MiddleCenter on every draw, so the lasting effect is right-aligned body cells.
    /// </summary>
    public void rightJustify()
    {

        bodyStyle.alignment = TextAnchor.MiddleRight;


        headerStyle.alignment = TextAnchor.MiddleRight;
        headerStyle.normal.background = null;
    }

    /// <summary>
    /// Row count as a float, taken straight from the row list.
    /// </summary>
    public float numberRows
    {
        get
        {
            return tableContent.Count;
        }
    }


    /// <summary>
    /// clearTable
    /// 
    /// Expected result: Clears the contents the table.
    /// </summary>
    public void clearTable()
    {
        tableContent = new List<RowClass>();

    }

    /// <summary>
    /// addRow.
    /// 
    /// Expected result: Adds a row to the table.
    /// </summary>
    public void addRow(List<string> entry, object connectedObject = null)
    {

        RowClass newRow = new RowClass();

        // Each string becomes one cell, and every cell in the row gets the same connectedObject.
        foreach (string row in entry)
        {
            newRow.addElement(row, connectedObject);
        }
        tableContent.Add(newRow);

    }

    /// <summary>
    /// addRow.
    /// 
    /// Expected result: Adds a null row.
    /// </summary>
    public void addNullRow()
    {
        List<string> nullRow = new List<string>();

        // One empty string per declared column, so the row satisfies drawBody's per-column lookup;
        // empty cells get no bodyPostfix.
        for (int i = 0; i < numberCollumns; i++)
        {
            nullRow.Add(string.Empty);
        }

        addRow(nullRow);
    }


    /// <summary>
    /// OnGUI
    /// 
    /// Expected result:   Displays the text on screen.
    /// </summary>
    /// <param name="scaleFactor">
    /// The scale factor.
    /// </param>
    /// <param name="errorFileHandler">
    /// The error file handler instance.
    /// </param>
    /// <returns>
    /// The processed result of the GUI.
    /// </returns>
    public override UIReturnObject onGUI(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
       

        cellChanged = new Vector2(-1, -1);
        
        // Example of auto-centring: Screen.width 1600, scaleFactor.x 2 and columns totalling 300
        // give x = 1600 / 2 / 2 - (150 + 2) = 248 unscaled units, so the table starts at pixel
        // 496.
        if (originalX < 0)
        {
            x = Screen.width / 2 / scaleFactor.x - (getTableWidth(errorFileHandler) / 2 + boarderWidth);
        }
        else
        {
            x = originalX;
        }

        tableRect.x = x * scaleFactor.x;
        tableRect.y = y * scaleFactor.y;

        Vector2 tableDimensions = getTableDimensions(scaleFactor, errorFileHandler);


        // The viewport uses the visible size in screen pixels while the content rect uses the full
        // table size, so scrolling is possible when the table is larger. Everything drawn until
        // EndScrollView is positioned relative to the content's top-left corner.
        scrollPosition = GUI.BeginScrollView(new Rect(tableRect.x, tableRect.y, visibleWidth * scaleFactor.x, visibleHeight * scaleFactor.y), scrollPosition,
            new Rect(0, 0, tableDimensions.x, tableDimensions.y));


        drawBoarder(scaleFactor, errorFileHandler);
        drawBody(scaleFactor, errorFileHandler);

        // Drawn after the body and positioned at scrollPosition.y, so the titles cover the top of
        // the visible area while rows scroll underneath.
        drawHeader(scaleFactor, errorFileHandler, scrollPosition);


        GUI.EndScrollView();





        // Handled after EndScrollView so the scroll view is closed first. The result carries the
        // table, the first cell's text of the clicked row and that row's index.
        if (buttonClicked >= 0)
        {
            RowClass clickedRow = tableContent[buttonClicked];
            string clickedName = clickedRow.rowList[0].content; 
            return new UIReturnObject(ID, new List<object> { this, clickedName, buttonClicked });

        }


        if (cellChanged.x != -1)
        {
            return new UIReturnObject(ID);
        }
        else
        {
            return new UIReturnObject();
        }
        
    }


    /// <summary>
    /// Example: 10 rows of bodyHeight 20, with scrollHeader on and headerHeight 30 at scaleFactor.y
    /// 1.5, give a content height of (200 + 30) * 1.5 = 345 pixels.
    /// </summary>
    public Vector2 getTableDimensions(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        return new Vector2()
        {
            x = getTableWidth(errorFileHandler) * scaleFactor.x,
            y = (tableContent.Count * bodyHeight + (scrollHeader ? headerHeight : 0)) * scaleFactor.y
        };
    }

    /// <summary>
    /// Sum of the column widths in unscaled units; 0 when there are no columns.
    /// </summary>
    public float getTableWidth(ErrorFileClass errorFileHandler)
    {
                
        float tableWidth = 0;
        foreach (CollumnClass collumn in collumns)
        {
            tableWidth += collumn.width;
        }

        return tableWidth;
    }


    public void drawBoarder(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        float x = tableRect.x;
        float y = tableRect.y;
        float tableWidth = visibleWidth * scaleFactor.x;
        float tableHeight = visibleHeight * scaleFactor.y;


        Rect boxBounds = new Rect(x - 2, y - 1, tableWidth + boarderWidth + 2, tableHeight + boarderWidth + 2);

        string boxText = string.Empty;

    }


    /// <summary>
    /// The box is pinned at the current vertical scroll offset and spans the visible width, two
    /// units taller than the header before scaling.
    /// </summary>
    public void drawHeaderBoarder(Vector2 scaleFactor, ErrorFileClass errorFileHandler, Vector2 scrollPosition)
    {
        float x = 0;
        float y = scrollPosition.y;
        float tableWidth = visibleWidth * scaleFactor.x;
        float tableHeight = (headerHeight + 2) * scaleFactor.y;

        Rect boxBounds = new Rect(x - 2, y - 1, tableWidth + boarderWidth + 2, tableHeight);


        string boxText = string.Empty;

        Debug.Log("DrawHeaderBoarder Draw box");

        GUI.Box(boxBounds, boxText, tableBorderStyle);
    }

    /// <summary>
    /// DrawBody
    /// 
    /// Expected result:   Draws the table body
    /// </summary>
    /// <param name="scaleFactor">
    /// The scale factor.
    /// </param>
    /// <param name="errorFileHandler">
    /// The error file handler instance.
    /// </param>
    public void drawBody(Vector2 scaleFactor, ErrorFileClass errorFileHandler)
    {
        bool firstRowFlag = false;

        
        float y = 0;

        float boxOffSet = 0;


        int bodyRow = 0;

        // Cleared before the loop so a click from an earlier draw is not reported again.
        buttonClicked = -1;

        if (scrollHeader)
        {
            y = headerHeight * scaleFactor.y;
        }

        foreach (RowClass row in tableContent)
        {
            float x2 = 0;

            int column = 0;
            foreach (CollumnClass collumn in collumns)
            {

                Rect boxBounds = new Rect(x2, y, collumn.width * scaleFactor.x, bodyHeight * scaleFactor.y);
                // With boxOffSet at 0 this is the same rectangle as boxBounds; raising it insets
                // each cell on all sides.
                Rect boxBounds2 = new Rect(x2 + boxOffSet, y + boxOffSet, (collumn.width * scaleFactor.x) - 2 * boxOffSet, (bodyHeight * scaleFactor.y) - 2 * boxOffSet);

                string boxText = row.rowList[column].content;

                if (boxText != string.Empty)
                {
                    if( boxText[boxText.Length-1] == 'g' || boxText[boxText.Length - 1] == 'f')
                        boxText = boxText;
                    else
                        boxText += bodyPostfix;
                }


                Color tempBackGround = GUI.backgroundColor;

                // bodyStyle is one shared style, so its background and text colour are reassigned
                // for every cell rather than carried over from the previous one.
                bodyStyle.normal.background = (Texture2D)Resources.Load("ArtistUIData/Images/Table/Yell_day_01");

                // Even rows use the column's first colour and image, odd rows the second, giving
                // alternating stripes.
                if (bodyRow % 2 == 0)
                {
                    bodyStyle.normal.textColor = collumn.txtColorBase1;
                    bodyStyle.normal.background = (Texture2D)Resources.Load("ArtistUIData/Images/" + collumn.backGround1);
                }
                else
                {
                    bodyStyle.normal.textColor = collumn.txtColorBase2;
                    bodyStyle.normal.background = (Texture2D)Resources.Load("ArtistUIData/Images/" + collumn.backGround2);
                }

                if (column == highlightCollumnIndex)
                {
                    bodyStyle.normal.textColor = collumn.txtColorHighlight;
                    bodyStyle.normal.background = (Texture2D)Resources.Load("ArtistUIData/Images/" + collumn.highLight);
                }

                Color tempTextColor = bodyStyle.normal.textColor;

                // The cell may replace the colour; getColor receives the colour chosen so far from
                // row parity and highlight.
                bodyStyle.normal.textColor = row.rowList[column].getColor(tempTextColor);

                if (GUI.Button(boxBounds2, boxText, bodyStyle))
                {
                    // Any cell of the row counts as a click on that row; the column is not
                    // recorded.
                    buttonClicked = bodyRow;
                }
                                
                x2 += collumn.width * scaleFactor.x;
                column++;

            }

            // Rows stack downward by the scaled body height, starting below the header when
            // scrollHeader is set.
            y += bodyHeight * scaleFactor.y;
            bodyRow ++;

        }
    }


    public void drawHeader(Vector2 scaleFactor, ErrorFileClass errorFileHandler, Vector2 scrollPosition)
    {

        float x = tableRect.x;
        float y = tableRect.y;


        float boxOffSet = 0;

        x = 0;
        y = scrollPosition.y;

        // The global GUI colours are saved and restored at the end so controls drawn after the
        // table are not tinted.
        Color restoreBackGroundColor = GUI.backgroundColor;
        Color restoreContentColor = GUI.contentColor;
        GUI.backgroundColor = highlightColor;


        foreach (CollumnClass collumn in collumns)
        {
            GUI.contentColor = Color.white;

            // Header text colour and alignment are set per column, overriding values from the
            // constructor or rightJustify.
            headerStyle.normal.textColor = new Color(0.9f, 0.9f, 0.9f);
            headerStyle.alignment = TextAnchor.MiddleCenter;

            Rect boxBounds = new Rect(x, y, collumn.width * scaleFactor.x, headerHeight * scaleFactor.y);
            Rect boxBounds2 = new Rect(x + boxOffSet, y + boxOffSet, (collumn.width * scaleFactor.x) - 2 * boxOffSet, (headerHeight * scaleFactor.y) - 2 * boxOffSet);

            // Titles are drawn as boxes, not buttons, so clicking a header does not change
            // buttonClicked.
            GUI.Box(boxBounds2, collumn.title, headerStyle);
            x += collumn.width * scaleFactor.x;
        }

        GUI.backgroundColor = restoreBackGroundColor;
        GUI.contentColor = restoreContentColor;

    }

    public override void showToolTip(Vector2 scaleFactor, GUIStyle toolTipStyle)
    {
        if (toolTip != string.Empty)
        {
            Debug.Log(toolTip);
            float height = 60;

            float width = 200;

            // Same placement as the text labels: 120 pixels right of the scaled anchor, flipped
            // left when it would cross the right edge and lifted to touch the bottom edge when it
            // would cross the bottom.
            float x = this.x * scaleFactor.x + 120;
            float y = this.y * scaleFactor.y;


            if (x + width > Screen.width)
            {
                x = this.x * scaleFactor.x - width;
            }

            if (y + height > Screen.height)
            {
                y = Screen.height - height;
            }

            Rect boxBounds = new Rect(x, y, width, height);

            GUI.Label(boxBounds, toolTip, toolTipStyle);
        }
    }

   
}
