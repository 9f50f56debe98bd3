/*
 * Relays button actions from a paint menu item to the ControllerPaintMenu on the toolbox object.
 * The three color methods pass the tint of this object's sprite, so each swatch offers its own
 * color. The tip and snapshot methods only forward the request. The controller is fetched anew on
 * every call, so toolbox must carry a ControllerPaintMenu whenever a method runs.
 */
using UnityEngine;

public class PaintToolDetail : MonoBehaviour
{
    /// <summary>
    /// GetComponent is called on this object in every method, with no cached reference kept between
    /// calls.
    /// </summary>
    public GameObject toolbox;
    /// <summary>
    /// Its color at the moment of the click is what gets selected, so recoloring the sprite changes
    /// the color it offers.
    /// </summary>
    public tk2dSprite sprite;

    public void selectColor()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectColor(sprite.color);
    }
    
    public void selectWaxColor()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectWaxColor(sprite.color);
    }
    
    public void selectPencilColor()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectPencilColor(sprite.color);
    }

    public void selectSmallTip()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectSmallTip();
    }
    
    public void selectBigTip()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectBigTip();
    }

    public void selectSmallTipWax()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectSmallTipWax();
    }
    
    public void selectBigTipWax()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectBigTipWax();
    }

    public void selectSmallTipPen()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectSmallTipPen();
    }
    
    public void selectBigTipPen()
    {
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.selectBigTipPen();
    }

    /// <summary>
    /// The snapshot itself is handled by the menu controller.
    /// </summary>
    public void takeSnapShot()
    { 
        ControllerPaintMenu c_pm = toolbox.GetComponent<ControllerPaintMenu>();
        c_pm.takeSnapShot();
    }

}
