/*
 * Drives a light's color and display Animators from a two-digit code plus a speed, and toggles the
 * attached ObjectHide to match the display state. The color Animator must be assigned before
 * animation runs, because its setter caches the controller's name plus "_" as the prefix for color
 * state names. hide must also be set before a display digit is played.
 */
using System.Globalization;
using UnityEngine;

namespace Scenes.InGame {
public class BotLightController
{
    private const string _kAnimationTex			= "Light_Disp_";
    private const string _kAnimationMotion		= "000SpotLight_Motion_";
    
    private Animator _motion;
    private Animator _color;
    private Animator _tex;
    
    private string   _nameAnimationColor;
    
    public BotLightController()
    {
    }
    
    public Animator color
    {
        get { return _color; }
        // The prefix follows whatever controller is on the Animator at assignment time, so
        // swapping controllers later needs a reassignment to refresh it.
        set { _color = value; _nameAnimationColor = _color.runtimeAnimatorController.name + "_";}
    }
    
    public Animator tex
    {
        get { return _tex; }
        set { _tex = value; }
    }
    
    public ObjectHide hide {
        get;
        set;
    }
    
    private float _bfMotion;
    private float _bfColor;
    private float _bfTex;
    
    /// <summary>
    /// Expects "CT/speed". A code that is not two characters long, or a speed that is missing or
    /// unparsable, returns without changes. Color digit 3 plays the state "&lt;controller
    /// name&gt;_03".
    /// </summary>
    public void animation(string name_)
    {
        string[] names = name_.Split('/');
        string name = names[0];
        decimal speed_ = 0;
        
        if(name.Length != 2) { return; }
        if(names.Length < 2 || !decimal.TryParse(names[1], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) { return; }
        
        string colorName = name_.Substring(0,1);
        string texName   = name_.Substring(1,1);
        int colorNo = 0;
        int texNo = 0;
        float speed = (float)speed_;
        
        if(int.TryParse(colorName, out colorNo)) {
            _color.Play(_nameAnimationColor + colorNo.ToString("00"));
            _color.speed = speed;
        }
        if(int.TryParse(texName, out texNo)) {
            string name_no = string.Empty;
            // Digits 0–5 pick the Light_Disp_ suffix; any other digit returns before the hide
            // toggle.
            switch(texNo)
            {
            case 0: name_no = "In";	break;
            case 1: name_no = "Out"; 	break;
            case 2: name_no = "On"; 	break;
            case 3: name_no = "Off";	break;
            case 4: name_no = "InOut";	break;
            case 5: name_no = "Loop";	break;
            default: 		return;
            }
            _tex.Play(_kAnimationTex + name_no, 0, 0f);
            _tex.speed = speed;
            
            // Only the Off state disables the object's animator through hide; every other display
            // state re-enables it.
            if(name_no == "Off") {
                hide.animatorDisable();
            } else {
                hide.animatorEnable();
            }
        }
    }
}
}
