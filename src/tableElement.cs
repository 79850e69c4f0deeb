using UnityEngine;


public class tableElement
{
    //the content of the table element
    public string content
    {
        get
        {
            string returnString;
            if (elementType == elementTypes.floatType)
            {
                returnString = _floatContent.ToString("### ### ##0.##", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            }
            else
            {
                returnString = _stringContent;
            }
            return returnString;
        }
        set
        {
            _stringContent = value;
            elementType = elementTypes.stringType;
        }
    }
    // all of the content should be stored as a string.
    private string _stringContent;

    // unless it is a number, in which case it shoudl be stored as a float - this will allow us to sort by number values later
    private float _floatContent;

    //An enum for recording the type of value held.
    private enum elementTypes { stringType, floatType, intType };

    //Records whether the content is a number or a string.
    private elementTypes elementType;

    private object connectingObject;

    //The constructor tries to parse a float - if it succeeds the type is float, if it fails it is a string.
    public tableElement(string content, object connectingObject)
    {
            try
            {
                _floatContent = float.Parse(content);
                elementType = elementTypes.floatType;
            }
            catch
            {
                _stringContent = content;
                elementType = elementTypes.stringType;
            }

            this.connectingObject = connectingObject;
    }
    
    //Numeric elements take their colour from the connected object.
    public Color getColor(Color originalColor)
    {
        if (connectingObject == null)
        {
            return originalColor;
        }
        else
        {
            if (elementType != elementTypes.stringType)
            {
                return ((Customer)connectingObject).getTableElementColour(_floatContent, originalColor);
            }
            else
            {
                return originalColor;
            }
        }
    }

}
