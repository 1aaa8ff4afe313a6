/*
 * Drives a spotlight's color, display and motion Animators from a three-digit code plus a speed,
 * switching the attached ObjectHide with the display state. The three Animators and hide must be
 * assigned before animation is called. pause saves the current speeds and zeroes them, and start
 * restores the saved values, so start is meaningful only after a pause.
 */
using System.Globalization;
using UnityEngine;

namespace Scenes.InGame {
public class SpotController
{
    private const string _kAnimationColor		= "000SpotLight_Color_";
    private const string _kAnimationTex			= "Light_Disp_";
    private const string _kAnimationMotion		= "000SpotLight_Motion_";
    
    private Animator _motion;
    private Animator _color;
    private Animator _tex;
    public ObjectHide hide { get; set; }
    
    public SpotController()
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
    /// Accepts "CDM/speed" with a three-character code and an invariant-culture speed, and returns
    /// early otherwise. Example: "231/1" plays 000SpotLight_Color_02, Light_Disp_Off and
    /// 000SpotLight_Motion_01 at speed 1, and disables the object's animator through hide.
    /// </summary>
    public void animation(string name_)
    {
        string[] names = name_.Split('/');
        string name = names[0];
        decimal speed_ = 0;
        
        if(name.Length != 3) { return; }
        if(names.Length < 2 || !decimal.TryParse(names[1], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) { return; }
        
        string colorName = name_.Substring(0,1);
        string texName   = name_.Substring(1,1);
        string motionName = name_.Substring(2,1);
        int colorNo = 0;
        int texNo = 0;
        int motionNo = 0;
        float speed = (float)speed_;
        
        // A non-digit character leaves the color animator as it was; the same holds for the
        // display and motion channels.
        if(int.TryParse(colorName, out colorNo)) {
            _color.Play(_kAnimationColor + colorNo.ToString("00"), 0, 0f);
            _color.speed = speed;
        }
        if(int.TryParse(texName, out texNo)) {
            string name_no = string.Empty;
            // Digits above 5 return at once, so neither hide nor the motion channel is touched.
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
    /// A second pause before start stores the already-zeroed speeds, and the earlier ones are lost.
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
