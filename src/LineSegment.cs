/*
 * One route arrow queued for GLLineRenderer, with world endpoints, a colour, a vehicle index
 * choosing the material, and default pixel widths.
 */
using UnityEngine;

public class LineSegment {

	public Vector3 pt1;
	public Vector3 pt2;
	public Color color;
	public float lineWidth;
	public float arrowWidth;
	public int vehicleIDX;

	public LineSegment(Vector3 pt1, Vector3 pt2, Color color, int vehicleIDX)
	{
		this.pt1 = pt1;
		this.pt2 = pt2;
		this.color = color;
		lineWidth = 3;
		arrowWidth = 18f;
		this.vehicleIDX = vehicleIDX;
	}
}
