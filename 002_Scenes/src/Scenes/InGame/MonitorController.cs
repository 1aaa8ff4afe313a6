/*
 * Drives up to five Animators of a monitor (color, display, motion, scale and rotate) from a
 * five-digit code plus a speed; any Animator left unassigned is skipped. After the Animators are
 * assigned, setAnimationName must run so that each channel's state-name prefix is built from its
 * controller's name. Without it, the prefixes stay empty and the played names carry no prefix. The
 * display channel goes through Util.playAnimation with a key and toggles hide, which must be set
 * whenever disp is.
 */
using System.Globalization;
using UnityEngine;
using Scenes.Common;

namespace Scenes.InGame {
public class MonitorController
{
    private Animator _disp;
    private Animator _motion;
    private Animator _color;
    private Animator _scale;
    private Animator _rotate;
    
    private float _bfMotion;
    private float _bfColor;
    private float _bfTex;
    
    private GameObject _obj;

    
    /// <summary>
    /// setAnimationName fills these prefixes as "&lt;controller name&gt;_".
    /// </summary>
    private string _animationColor = string.Empty;
    private string _animationMotion = string.Empty;
    private string _animationScale = string.Empty;
    private string _animationRotate = string.Empty;
    
    public MonitorController()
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

    public Animator disp
    {
        get { return _disp; }
        set { _disp = value; }
    }

    public Animator scale
    {
        get { return _scale; }
        set { _scale = value; }
    }
    
    public Animator rotate
    {
        get { return _rotate; }
        set { _rotate = value; }
    }

    public GameObject obj
    {
        set { _obj = value; }
    }
    public ObjectHide hide { get; set; }

    /// <summary>
    /// Reads each controller name once, so it must be rerun after any animator or controller is
    /// replaced. Channels whose animator is null keep their current prefix.
    /// </summary>
    public void setAnimationName()
    {
        if(_color != null)
        {
            _animationColor = _color.runtimeAnimatorController.name + "_";
        }
        if(_motion != null)
        {
            _animationMotion = _motion.runtimeAnimatorController.name + "_";
        }
        if(_scale != null)
        {
            _animationScale = _scale.runtimeAnimatorController.name + "_";
        }
        if(_rotate != null)
        {
            _animationRotate = _rotate.runtimeAnimatorController.name + "_";
        }
    }

    /// <summary>
    /// Expects "CDMSR/speed", with one digit per channel. The call returns with no change if the
    /// code is not five characters or lacks a speed that parses in the invariant culture. Example:
    /// "04217/1" plays color state 0, display kInOut, motion 2, scale 1 and rotate 7, each at speed
    /// 1.
    /// </summary>
    public void animation(string name_)
    {
        string[] names = name_.Split('/');
        string name = names[0];
        decimal speed_ = 0;
        
        if(name.Length != 5) { return; }
        if(names.Length < 2 || !decimal.TryParse(names[1], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) { return; }
        
        string colorName = name.Substring(0,1);
        string texName   = name.Substring(1,1);
        string motionName = name.Substring(2,1);
        string scaleName = name.Substring(3,1);
        string rotateName = name.Substring(4,1);
        int colorNo = 0;
        int texNo   = 0;
        int motionNo = 0;
        int scaleNo = 0;
        int rotateNo = 0;
        float speed = (float)speed_;
        
        // The digit must parse and the animator must be non-null; failing either skips only this
        // channel.
        if(int.TryParse(colorName, out colorNo) && _color != null) {
            _color.Play(_animationColor + Util.padInt2Str(colorNo, 2), 0, 0f);
            _color.speed = speed;
        }

        if(int.TryParse(texName, out texNo) && _disp != null) {
            Util.AnimationKey key = Util.AnimationKey.kIn;
            // key starts at kIn only as a placeholder. Digits 6–9 return from the method, so
            // motion, scale and rotate are also skipped.
            switch(texNo)
            {
            case 0: key = Util.AnimationKey.kIn; break;
            case 1: key = Util.AnimationKey.kOut; break;
            case 2: key = Util.AnimationKey.kOn; break;
            case 3: key = Util.AnimationKey.kOff; break;
            case 4: key = Util.AnimationKey.kInOut; break;
            case 5: key = Util.AnimationKey.kLoop; break;
            default: 		return;
            }

            Util.playAnimation(_disp, key);
            _disp.speed = speed;

            // kOff disables the object's animator through hide; any other key enables it.
            if(key == Util.AnimationKey.kOff) {
                hide.animatorDisable();
            } else {
                hide.animatorEnable();
            }
        }

        if(int.TryParse(motionName, out motionNo) && _motion != null) {
            _motion.Play(_animationMotion + Util.padInt2Str(motionNo, 2), 0, 0f);
            _motion.speed = speed;
        }
        
        if(int.TryParse(scaleName, out scaleNo) && _scale != null) {
            _scale.Play(_animationScale + Util.padInt2Str(scaleNo, 2), 0, 0f);
            _scale.speed = speed;
        }
		
        if(int.TryParse(rotateName, out rotateNo) && _rotate != null) {
            _rotate.Play(_animationRotate + Util.padInt2Str(rotateNo, 2), 0, 0f);
            _rotate.speed = speed;
        }
    }
}
}
