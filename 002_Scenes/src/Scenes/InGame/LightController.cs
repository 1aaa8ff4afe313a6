/*
 * Drives a fixed light's color, display and motion Animators from a three-digit code plus a speed,
 * and keeps the attached ObjectHide in step with the display state. The Animators and hide are
 * assigned through the properties first. pause and start form a pair: pause saves and zeroes the
 * three speeds, and start writes the saved ones back. Calling start before any pause leaves every
 * speed at 0.
 */
using System.Globalization;
using UnityEngine;

namespace Scenes.InGame {
public class LightController
{
    private const string _kAnimationColor		= "000FixLight_Color_";
    private const string _kAnimationTex			= "Light_Disp_";
    private const string _kAnimationMotion		= "000FixLight_Motion_";
    
    private Animator _motion;
    private Animator _color;
    private Animator _tex;
    public ObjectHide hide { get; set; }
    
    public LightController()
    {
    }
    
    public Animator motion
    {
        get { return _motion; }
        set { _motion = value; }
    }
    
    public Animator color
    {
        get { return _color; }
        set { _color = value; }
    }
    
    public Animator tex
    {
        get { return _tex; }
        set { _tex = value; }
    }
    
    private float _bfMotion;
    private float _bfColor;
    private float _bfTex;
    
    /// <summary>
    /// Takes "CDM/speed" and returns early if the code is not three characters or the speed is
    /// missing or fails invariant-culture parsing. Example: "120/0.5" plays 000FixLight_Color_01,
    /// Light_Disp_On and 000FixLight_Motion_00 at speed 0.5.
    /// </summary>
    public void animation(string name_)
    {
        string[] names = name_.Split('/');
        string name = names[0];
        decimal speed_ = 0;
        
        if(name.Length != 3) { return; }
        if(names.Length < 2 || !decimal.TryParse(names[1], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) { return; }
        
        string colorName = name.Substring(0,1);
        string texName   = name.Substring(1,1);
        string motionName = name.Substring(2,1);
        int colorNo = 0;
        int texNo = 0;
        int motionNo = 0;
        float speed = (float)speed_;
        
        if(int.TryParse(colorName, out colorNo)) {
            _color.Play(_kAnimationColor + colorNo.ToString("00"), 0, 0f);
            _color.speed = speed;
        }
        if(int.TryParse(texName, out texNo)) {
            string name_no = string.Empty;
            // Only digits 0–5 name a display state; any other digit ends the call before hide and
            // motion are touched.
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
            
            // hide switches the object's animator off only for Off and back on for every other
            // state.
            if(name_no == "Off") {
                hide.animatorDisable();
            } else {
                hide.animatorEnable();
            }
        }
        if(int.TryParse(motionName, out motionNo)) {
            _motion.Play(_kAnimationMotion + motionNo.ToString("00"), 0, 0f);
            _motion.speed = speed;
        }
    }
    
    /// <summary>
    /// Speeds are saved before zeroing, so a later start can restore them as they were at this
    /// moment.
    /// </summary>
    public void pause()
    {
        _bfMotion = _motion.speed;
        _bfColor  = _color.speed;
        _bfTex    = _tex.speed;
        
        _motion.speed = 0.0f;
        _color.speed  = 0.0f;
        _tex.speed    = 0.0f;
    }
    
    public void start()
    {
        _motion.speed = _bfMotion;
        _color.speed  = _bfColor;
        _tex.speed    = _bfTex;
    }
}
}
