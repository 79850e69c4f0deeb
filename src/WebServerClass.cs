/*
 * Holds the web server's base address, read from WebServerSetUp.xml.
 */
using UnityEngine;

public class WebServerClass {
	public string address;
}
