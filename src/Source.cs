/*
 * A supply point loaded from XML, with its scene GameObject attached at runtime.
 * GameControlVariables uses the first source as the depot that vehicles reset to and that
 * emergency trips are measured from.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Source {
	public float geoIndex;
	public string name;
	public float setupTime; 
	public float latitude;
	public float longitude;
	public Vector3 worldSpace;
	
	private GameObject sourceObject;
	
	public GameObject getSourceObject(){
		return sourceObject;
	}
	
	public void setSourceObject(GameObject sourceObject){
		this.sourceObject = sourceObject; 
	}
	
	public void debugValues(){
		Debug.Log("geoIndex " + geoIndex);
		Debug.Log("name>Source1 " + name);
		Debug.Log("setupTime " + setupTime);
		Debug.Log("latitude " + latitude);
		Debug.Log("longitude " + longitude);
    }
}
