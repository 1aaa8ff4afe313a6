/*
 * Drives an audience model's color, texture and motion Animators from a short text code of three
 * digits plus a speed, restarting each chosen state from its beginning. The three Animators are
 * assigned through the properties before any call. pause stores the current speeds and zeroes
 * them, and start writes the stored speeds back. start should therefore follow a pause: before any
 * pause the stored values are 0, and start would freeze all three.
 */
using System.Globalization;
using UnityEngine;

namespace Scenes.InGame {
public class AudienceController
{
    private const string _kAnimationColor		= "000Audience_Color_";
    private const string _kAnimationTex			= "000Audience_Tex_";
    private const string _kAnimationMotion		= "000Audience_Motion_";
    
    private Animator _motion;
    private Animator _color;
    private Animator _tex;
    
    public AudienceController()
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
    /// Expects "CTM/speed", one digit each for color, texture and motion. The call ends with
    /// nothing changed if the code is not three characters long, there is no slash, or the speed
    /// does not parse as an invariant-culture number. Parts after the second are ignored. Example:
    /// "123/1.5" plays 000Audience_Color_01, 000Audience_Tex_10 and 000Audience_Motion_03, each at
    /// speed 1.5.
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
        
        // A non-digit character skips only this channel and leaves its animator as it was; the
        // same holds for texture and motion.
        if(int.TryParse(colorName, out colorNo)) {
            _color.Play(_kAnimationColor + colorNo.ToString("00"), 0, 0f);
            _color.speed = speed;
        }
        if(int.TryParse(texName, out texNo)) {
            int name_no = 0;
            // Texture digits 0–5 map to states 00, 01, 10, 11, 20 and 21. Digits 6–9 return from
            // the whole method, so the motion channel is not played either.
            switch(texNo)
            {
            case 0: name_no = 0; break;
            case 1: name_no = 1; break;
            case 2: name_no = 10; break;
            case 3: name_no = 11; break;
            case 4: name_no = 20; break;
            case 5: name_no = 21; break;
            default: 		return;
            }
            _tex.Play(_kAnimationTex + name_no.ToString("00"), 0, 0f);
            _tex.speed = speed;
        }
        if(int.TryParse(motionName, out motionNo)) {
            _motion.Play(_kAnimationMotion + motionNo.ToString("00"), 0, 0f);
            _motion.speed = speed;
        }
    }
    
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
