/*
 * Lets the user paint on the Lienzo texture with one finger. Each frame, Update turns the first
 * touch into canvas-local units. Draw scales those units to texels and joins them to the previous
 * touch with a Bresenham line, and DrawPoint stamps a square brush into the cached colors32Draw
 * array. After each Draw the whole array is written back with SetPixels32 and Apply. hasPrevious
 * links consecutive touches into one stroke and is cleared whenever no finger is down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaintToolController : MonoBehaviour {
	public Transform Brush;
	public Transform Lienzo;

	/// <summary>
	/// Brush edge in texels. Below 3 the stamp starts at the touch point; from 3 up it is centred
	/// on it.
	/// </summary>
	public int brushSize = 4;
	public Color brushColor = Color.green;
	public Color backgroundColor = Color.white;
	private Texture2D texLienzo;
	/// <summary>
	/// Mask of brushSize*brushSize colours that DrawPoint rebuilds when the size or the colour
	/// changes.
	/// </summary>
	private List<Color> fill = new List<Color>();
	Vector2 previousPoint = Vector2.zero;
	/// <summary>
	/// CPU copy of the canvas pixels, row-major with index y*texWidth+x. Every stamp edits this
	/// copy, and Draw uploads it whole.
	/// </summary>
	Color32[] colors32Draw;

	private int texWidth;
	private int texHeight;
	
	/// <summary>
	/// True while a finger has stayed down since the last Draw, so the next point is joined to
	/// previousPoint.
	/// </summary>
	private bool hasPrevious;
	private bool touching;

	private Camera viewCamera;
	private List<Vector3> TouchedPoints;


	/// <summary>
	/// Caches the canvas texture, its size and its pixels. GetPixels32 needs a readable texture,
	/// and any change made to the texture elsewhere is overwritten by the next Draw.
	/// </summary>
	void Start () {
		touching = false;
		Debug.Log ("---------------- Cargando textura lienzo.");
		texLienzo = (Texture2D) Lienzo.GetComponent<Renderer>().material.mainTexture;
		texWidth = texLienzo.width;
		texHeight= texLienzo.height;
		colors32Draw = (Lienzo.GetComponent<Renderer>().material.mainTexture as Texture2D).GetPixels32();
		Debug.Log ("---------------- Cargando textura lienzo.OK.");
		
		viewCamera = tk2dCamera.Instance.GetComponent<Camera>();
		if (viewCamera == null){
			Debug.Log ("No hay camara.");
		}
	 
	 
	}
	
	/// <summary>
	/// Only the first touch paints. The ray origin is offset by the canvas's lower-left corner,
	/// which is its position minus half its local scale. For example, a canvas at x 0 with scale 10
	/// maps world x -5 to 0 and world x 5 to 10.
	/// </summary>
	private void Update(){
		if (Input.touchCount < 1) {
			hasPrevious = false;
			return;
		}
		Touch touch = Input.GetTouch(0);
		Ray ray = viewCamera.ScreenPointToRay(touch.position);
		Debug.Log ("SCREENHEIGHT"+Screen.height +"      RAY POSITION : "+  ray.GetPoint(0).x +","+ ray.GetPoint(0).y);
		Vector3 p = ray.GetPoint(0);
		Draw(new Vector2(p.x - (Lienzo.position.x - Lienzo.localScale.x / 2), p.y - (Lienzo.position.y - Lienzo.localScale.y / 2)));
	}
	
	#region private methods

	private void gotoBack(){
		Application.LoadLevel("MainMenu_scene");

	}

	/// <summary>
	/// Instantiates Brush copies at z -1. It places one at the last touched point, or 20 along the
	/// segment from the previous point at fractions 0.05 to 1.0.
	/// </summary>
	private IEnumerator PaintBrush(){
     		if(this.TouchedPoints.Count <= 1){
     			
     			Vector3 lastPoint = TouchedPoints[TouchedPoints.Count -1];
		        Transform Print = Instantiate(this.Brush, new Vector3(lastPoint.x,lastPoint.y,-1),Quaternion.identity);
		   		Print.gameObject.SetActive(true);    
			Debug.Log (">>>>>>> Poniendo punto unico.");

    		}else{
				Vector3 lastPoint = TouchedPoints[TouchedPoints.Count -1];
				Vector3 prevPoint = TouchedPoints[TouchedPoints.Count -2];
				
				//distanceBetweenPoints
				float desp = 0.05f;
				for(int i=0;i<20;i++){
					Vector3 interPoint = Vector3.Lerp(prevPoint,lastPoint,desp);
					Transform Print = Instantiate(this.Brush, new Vector3(interPoint.x,interPoint.y,-1),Quaternion.identity);
					Print.gameObject.SetActive(true);
					desp+= 0.05f;
				}
    		}

    	yield return 0;
    }


   /// <summary>
   /// Writes colour c straight into the texture. A single point gets a seven-pixel cluster; a
   /// segment gets 20 pixels at fractions 0.05 to 1.0, with Apply called after each one.
   /// </summary>
   private IEnumerator PaintPixel(){

   		Texture2D texture = (Texture2D) Lienzo.GetComponent<Renderer>().material.mainTexture;

		   Color c = new Color(0.00f,0.00f,255f, 1.0f);
		   if(this.TouchedPoints.Count <= 1){

			   Vector3 lastPoint = TouchedPoints[TouchedPoints.Count -1];
			   texture.SetPixel((int)lastPoint.x,(int)lastPoint.y, c);
			   texture.SetPixel((int)lastPoint.x-1,(int)lastPoint.y-1, c);
			   texture.SetPixel((int)lastPoint.x+1,(int)lastPoint.y+1, c);
			   texture.SetPixel((int)lastPoint.x+1,(int)lastPoint.y  , c);
			   texture.SetPixel((int)lastPoint.x  ,(int)lastPoint.y+1, c);
			   texture.SetPixel((int)lastPoint.x  ,(int)lastPoint.y-1, c);
			   texture.SetPixel((int)lastPoint.x-1,(int)lastPoint.y  , c);
			   texture.Apply();

		   }else{
				Vector3 lastPoint = TouchedPoints[TouchedPoints.Count -1];
				Vector3 prevPoint = TouchedPoints[TouchedPoints.Count -2];
				
				//distanceBetweenPoints
				float desp = 0.05f;
				for(int i=0;i<20;i++){
					Vector3 interPoint = Vector3.Lerp(prevPoint,lastPoint,desp);
					texture.SetPixel((int)interPoint.x,(int)interPoint.y, c);
					texture.Apply();
					
					desp+= 0.05f;
				}
     		}

    	yield return 0;
    }

 	/// <summary>
 	/// Copies the canvas into a temporary render target and draws the brush texture there as a
 	/// 10-pixel square centred on the last point. It then reads the result back into the canvas,
 	/// clears RenderTexture.active and releases the target.
 	/// </summary>
 	private IEnumerator PaintRenderTexture(){


        Texture2D texLienzo = (Texture2D) Lienzo.GetComponent<Renderer>().material.mainTexture;
        Texture2D texBrush =  (Texture2D) Brush.GetComponent<Renderer>().material.mainTexture;
        Vector3 lastPoint = TouchedPoints[TouchedPoints.Count -1];
		float brushSizePixels = 10.0f;
	
		
		int width = texLienzo.width;
		int height = texLienzo.height;
		
		RenderTexture rt = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
		Graphics.Blit(texLienzo, rt);
	
		RenderTexture.active = rt;
		
		float bs2 = brushSizePixels / 2.0f;
		Graphics.DrawTexture(new Rect(lastPoint.x - bs2, lastPoint.y - bs2,
			                            brushSizePixels, brushSizePixels), texBrush);
	
		texLienzo.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
		texLienzo.Apply();
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(rt);

	yield return 0;

	}	

	/// <summary>
	/// Only logs and yields.
	/// </summary>
	private IEnumerator Paint32(Vector2 point){
	 
		Debug.Log ("-------------> Pintando.");
		
		Debug.Log ("-------------> Pintando.OK");

		
		yield return 0;
	}

   /// <summary>
   /// Writes brushColor into colors32Draw around point and skips texels outside the texture. Below
   /// size 3 it fills a square whose lower-left corner is the point; size 2 at (5,5) fills 5..6 on
   /// both axes. Larger sizes start at point minus brushSize/2, and i and j cap each side at
   /// brushSize. Size 4 at x 5 therefore covers 3..6, not 3..7.
   /// </summary>
   private void DrawPoint(Vector2 point)
    {
        int x = (int)point.x;
        int y = (int)point.y;
        int size = brushSize / 2;
        int i = 0;
        int j = 0;
        // Rebuilding on a size or colour change keeps the mask indexes below in range and equal to
        // the current colour.
        if (fill.Count != brushSize * brushSize || (fill.Count > 0 && !fill[0].Equals(brushColor)))
        {
            fill = new List<Color>(System.Linq.Enumerable.Repeat(brushColor, brushSize * brushSize));
        }
        if(brushSize < 3)
        {
            for (int xx = x; xx < x + brushSize; xx++)
            {
                for (int yy = y; yy < y + brushSize; yy++)
                {
                    if (xx >= 0 && xx < texWidth && yy >= 0 && yy < texHeight)
                    {
                        colors32Draw[yy * texWidth + xx] = brushColor;
                    }
                }
            }
        }
        else
        {
            for (int xx = x - size; xx <= x + size; xx++)
            {
                j = 0;
                for (int yy = y - size; yy <= y + size; yy++)
                {
                    if (xx >= 0 && xx < texWidth && yy >= 0 && yy < texHeight && brushColor.Equals(fill[j * brushSize + i]))
                    {
                        // Painting in the background colour writes that colour with zero alpha.
                        if (brushColor != backgroundColor)
                        {
                            colors32Draw[yy * texWidth + xx] = brushColor;
                        }
                        else
                        {
                            colors32Draw[yy * texWidth + xx] = new Color32((byte)(backgroundColor.r * 255f), (byte)(backgroundColor.g * 255f), (byte)(backgroundColor.b * 255f), (byte)(0));
                        }
                    }
                    j++;
                    if (j == brushSize) break;
                }
                i++;
                if (i == brushSize) break;
            }
        }
    }
	

	/// <summary>
	/// point arrives in canvas units. Dividing by the local scale and multiplying by the texture
	/// size gives texels; for example, 2.5 on a canvas of scale 10 and width 512 gives texel x 128.
	/// </summary>
	private void Draw(Vector2 point) 
	{
		int x = (int)(point.x / Lienzo.transform.localScale.x *texWidth);
		int y = (int)(point.y / Lienzo.transform.localScale.y*texHeight);
		point = new Vector2 (x, y);
		
		Debug.Log("Punto dibujando: "+x+", "+y);
		
       if (hasPrevious)
        {
            int x0 = (int)previousPoint.x;
            int y0 = (int)previousPoint.y;

            //for Bresenham's line algorithm
            int dx = (int)Mathf.Abs(point.x - x0);
            int dy = (int)Mathf.Abs(point.y - y0);
            int sx = -1;
            if (x0 < point.x) sx = 1;
            int sy = -1;
            if (y0 < point.y) sy = 1;
            //brush size
            if (brushSize > 40)
            {
                // Brushes over 40 texels step brushSize/10 texels at a time, so 50 steps 5, which
                // means fewer stamps. The clamps below stop an overshooting step at the end point,
                // and the loop ends only once both coordinates equal it.
                sx *= brushSize/10;
                sy *= brushSize/10;
            }
            int err = dx - dy;
            while (true)
            {
                DrawPoint(new Vector2(x0, y0));
                if (x0 == (int)point.x && y0 == (int)point.y) break;
                int e2 = 2 * err;
                if (e2 > -dy)
                {
                    err -= dy;
                    x0 += sx;
                    if ((sx > 0 && x0 > (int)point.x) || (sx < 0 && x0 < (int)point.x)) x0 = (int)point.x;
                }
                if (e2 < dx)
                {
                    err += dx;
                    y0 += sy;
                    if ((sy > 0 && y0 > (int)point.y) || (sy < 0 && y0 < (int)point.y)) y0 = (int)point.y;
                }
            }
        }
        else
        {
            DrawPoint(point);
        }
		
       // The whole pixel array is uploaded on every Draw, even for a stroke of one texel.
       Texture2D texture =  (Lienzo.GetComponent<Renderer>().material.mainTexture as Texture2D);
	   texture.SetPixels32(colors32Draw);
	   texture.Apply();

        // The point stored is in texels, which is what the line code reads on the next Draw.
        hasPrevious = true;
        previousPoint = point;
	}
	
	
	#endregion
}
