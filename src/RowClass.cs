using UnityEngine;
using System.Collections.Generic;


//Row class which holds a list of table elements. Should be used to create a 2d structure of the table.
public class RowClass
{
    public List<tableElement> rowList = new List<tableElement>();

    public RowClass( )
    {
    }

    public void addElement(string elementContent, object connectingObject=null)
    {
        tableElement tempElement = new tableElement(elementContent,connectingObject);
        rowList.Add(tempElement);
    }
}
