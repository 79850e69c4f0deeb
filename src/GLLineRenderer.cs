/*
 * Draws route arrows as GL triangles over the camera image. Callers queue segments with addLine.
 * OnPostRender draws them all once in normalized screen space and then empties the queue, so
 * segments must be added again every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class GLLineRenderer : MonoBehaviour {

    public Material mat1;
	public Material mat2;
	List<LineSegment> lineSegments = new List<LineSegment>();
	public Camera thisCamera;
	
	// Use this for initialization
	void Start () {
        
	}

	public void clearLines()
	{
		lineSegments.Clear();
	}

	public void addLine(Vector3 p1, Vector3 p2, Color color, int vehicleIDX)
	{
		lineSegments.Add(new LineSegment(p1,p2,color, vehicleIDX));
	}

	void OnPostRender()
	{
		GL.PushMatrix();
		// LoadOrtho maps 0..1 to the screen, so every vertex below is divided by the screen size.
		GL.LoadOrtho();
		renderLines();
		GL.PopMatrix();
	}

	void renderLines()
	{ 
		foreach(LineSegment ls in lineSegments)
		{
			// Vehicle 0 uses mat1; every other index uses mat2.
			if(ls.vehicleIDX == 0)
			{
				mat1.SetPass(0);
			}
			else
			{
				mat2.SetPass(0);
			}
			drawLineToScreen(ls.pt1,ls.pt2,ls.color, ls.lineWidth, ls.arrowWidth);
		}
			lineSegments.Clear();
	}

	public void setMaterial(Material mat)
	{
		mat.SetPass(0);
	}
	
	public void drawLineToScreen(Vector3 startPoint, Vector3 endPoint,Color color, float lineWidth, float arrowSize)
	{	
		Vector3 screenStart = thisCamera.WorldToScreenPoint(startPoint);
		Vector3 screenEnd = thisCamera.WorldToScreenPoint(endPoint);
		screenStart.z = 0;
		screenEnd.z = 0;
		// dirn points from the end toward the start in screen pixels.
		Vector3 dirn = Vector3.Normalize((screenStart - screenEnd));
		
		// Pulls the tip back 10 px toward the start. The shaft stops arrowSize further back, where
		// the head's base begins.
		screenEnd += (dirn * 10);
		Vector3 perpenDirn = new Vector3(-dirn.y, dirn.x, 0);
		Vector3 arrowHead = screenEnd + (dirn * arrowSize);
		
		// The offset is applied on both sides, so lineWidth 3 gives a 6 px shaft. The head's base
		// is arrowSize wide, for example 18 px.
		Vector3 thickness = perpenDirn * lineWidth;
		Vector3 halfArrowThickness = perpenDirn * arrowSize * 0.5f;
		
		Vector3 tl = screenStart + thickness;
		Vector3 bl = screenStart - thickness;
		Vector3 tr = arrowHead + thickness;
		Vector3 br = arrowHead - thickness;
		
		tl.x /= Screen.width;
		tl.y /= Screen.height;
		bl.x /= Screen.width;
		bl.y /= Screen.height;
		tr.x /= Screen.width;
		tr.y /= Screen.height;
		br.x /= Screen.width;
		br.y /= Screen.height;
		
		GL.Begin(GL.TRIANGLES);
		GL.Color (color);
		
		GL.Vertex(tl);
		GL.Vertex(bl);
		GL.Vertex(tr);
		GL.Vertex(bl);
		GL.Vertex(br);
		GL.Vertex(tr);
		
		arrowHead = (screenEnd) + (dirn * arrowSize);
		
		// The head triangle has its tip at screenEnd and its base centred on arrowHead.
		tl = (screenEnd);
		bl = (arrowHead) - halfArrowThickness;
		tr = (arrowHead) + halfArrowThickness;
		
		tl.x /= Screen.width;
		tl.y /= Screen.height;
		bl.x /= Screen.width;
		bl.y /= Screen.height;
		tr.x /= Screen.width;
		tr.y /= Screen.height;
		
		GL.Vertex(tr);
		GL.Vertex(bl);
		GL.Vertex(tl);
		
		GL.End();
	}
}
