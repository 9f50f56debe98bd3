using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Paint toolbox: three tools (brush, wax crayon, pencil), each with a small and a big tip whose
/// sizes are set in the scene. The tool in use gives its colour and tip size to paintTool.
/// </summary>
public class ControllerPaintMenu : MonoBehaviour
{
    public PaintToolController paintTool;

    public int brushSmallTip = 4;
    public int brushBigTip = 12;
    public int waxSmallTip = 8;
    public int waxBigTip = 20;
    public int pencilSmallTip = 2;
    public int pencilBigTip = 6;

    enum Tool { Brush, Wax, Pencil }

    Tool currentTool = Tool.Brush;
    // Current tip of each tool: false is the small one.
    bool brushBig, waxBig, pencilBig;

    public void selectColor(Color color)
    {
        selectTool(Tool.Brush, color);
    }

    public void selectWaxColor(Color color)
    {
        selectTool(Tool.Wax, color);
    }

    public void selectPencilColor(Color color)
    {
        selectTool(Tool.Pencil, color);
    }

    public void selectSmallTip()
    {
        brushBig = false;
        refreshSize(Tool.Brush);
    }

    public void selectBigTip()
    {
        brushBig = true;
        refreshSize(Tool.Brush);
    }

    public void selectSmallTipWax()
    {
        waxBig = false;
        refreshSize(Tool.Wax);
    }

    public void selectBigTipWax()
    {
        waxBig = true;
        refreshSize(Tool.Wax);
    }

    public void selectSmallTipPen()
    {
        pencilBig = false;
        refreshSize(Tool.Pencil);
    }

    public void selectBigTipPen()
    {
        pencilBig = true;
        refreshSize(Tool.Pencil);
    }

    /// <summary>
    /// Saves the canvas as a PNG in persistentDataPath (dibujo_yyyyMMddHHmmss.png).
    /// </summary>
    public void takeSnapShot()
    {
        Texture2D texture = paintTool.Lienzo.GetComponent<Renderer>().material.mainTexture as Texture2D;
        string path = Application.persistentDataPath + "/dibujo_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }

    void selectTool(Tool tool, Color color)
    {
        currentTool = tool;
        paintTool.brushColor = color;
        paintTool.brushSize = currentTip();
    }

    void refreshSize(Tool tool)
    {
        if (tool == currentTool)
        {
            paintTool.brushSize = currentTip();
        }
    }

    int currentTip()
    {
        switch (currentTool)
        {
            case Tool.Wax:
                return waxBig ? waxBigTip : waxSmallTip;
            case Tool.Pencil:
                return pencilBig ? pencilBigTip : pencilSmallTip;
            default:
                return brushBig ? brushBigTip : brushSmallTip;
        }
    }
}
