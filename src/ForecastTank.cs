/*
 * Maps an XML record that carries a geoIndex and a single space-separated string of usage values.
 * splitTheValues turns that string into the forcastUsage float list. Tokens that fail to parse
 * become 0, so the token count is kept. splitTheValues must run before debugValues, which walks
 * the split tokens.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;

public class ForecastTank { 
	
	[XmlAttribute("geoIndex")]
	public int geoIndex {get;set;}
	
	[XmlAttribute("values")]
	public String values { get; set; }
	
	private String[] splitValuesStrings;
	public List<Single> forcastUsage = new List<Single>();
	
	
	public void splitTheValues(){
		 // RemoveEmptyEntries drops the empties from repeated spaces, so "1  2" yields two tokens.
		 // Each call appends to forcastUsage again rather than replacing it.
		 splitValuesStrings = values.Split(new Char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		 foreach (string s in splitValuesStrings) {
            try {
             // The invariant culture makes "." the decimal separator whatever the machine's
             // locale.
             forcastUsage.Add(Single.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
			} catch {
				forcastUsage.Add(0);
			}
        }
	}
	
	
	public void debugValues(){
		Debug.Log("geoIndex" + geoIndex);
		Debug.Log("values " + values);
		foreach (string s in splitValuesStrings) {
			Debug.Log(s);
        }
    }
}
