/*
 * Drives a laser's color, display and motion Animators from a three-digit code plus a speed, and
 * switches the attached ObjectHide on or off with the display state. All three Animators and hide
 * must be assigned before animation is called. pause stores the current speeds and zeroes them,
 * and start puts the stored speeds back. Calling start without a prior pause sets every speed to
 * 0, and a second pause in a row overwrites the stored speeds with 0.
 */
using System.Globalization;
using UnityEngine;

namespace Scenes.InGame
{
    public class LazerController
    {
        private const string _kAnimationColor = "000Lazer_Color_";
        private const string _kAnimationTex = "Light_Disp_";
        private const string _kAnimationMotion = "000Lazer_Motion_";

        private Animator _motion;
        private Animator _color;
        private Animator _tex;
        public ObjectHide hide { get; set; }

        public LazerController()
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
        /// Expects "CDM/speed", with digits for color, display and motion. The call returns without
        /// touching any animator if the code is not three characters, the second part is missing,
        /// or the speed does not parse in the invariant culture. Example: "355/2" plays
        /// 000Lazer_Color_03, Light_Disp_Loop and 000Lazer_Motion_05 at speed 2.
        /// </summary>
        public void animation(string name_)
        {
            string[] names = name_.Split('/');
            string name = names[0];
            decimal speed_ = 0;

            if (name.Length != 3) { return; }
            if (names.Length < 2 || !decimal.TryParse(names[1], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) { return; }

            string colorName = name.Substring(0, 1);
            string texName = name.Substring(1, 1);
            string motionName = name.Substring(2, 1);
            int colorNo = 0;
            int texNo = 0;
            int motionNo = 0;
            float speed = (float)speed_;

            // Each digit channel is independent; a non-digit character such as "x" leaves that
            // animator untouched.
            if (int.TryParse(colorName, out colorNo))
            {
                _color.Play(_kAnimationColor + colorNo.ToString("00"), 0, 0f);
                _color.speed = speed;
            }
            if (int.TryParse(texName, out texNo))
            {
                string name_no = string.Empty;
                // Digits 6–9 return from the method, skipping both the hide toggle and the motion
                // channel.
                switch (texNo)
                {
                    case 0: name_no = "In"; break;
                    case 1: name_no = "Out"; break;
                    case 2: name_no = "On"; break;
                    case 3: name_no = "Off"; break;
                    case 4: name_no = "InOut"; break;
                    case 5: name_no = "Loop"; break;
                    default: return;
                }
                _tex.Play(_kAnimationTex + name_no, 0, 0f);
                _tex.speed = speed;

                // Off disables the object's animator through hide; any other display state enables
                // it.
                if (name_no == "Off")
                {
                    hide.animatorDisable();
                }
                else
                {
                    hide.animatorEnable();
                }
            }
            if (int.TryParse(motionName, out motionNo))
            {
                _motion.Play(_kAnimationMotion + motionNo.ToString("00"), 0, 0f);
                _motion.speed = speed;
            }
        }

        public void pause()
        {
            _bfMotion = _motion.speed;
            _bfColor = _color.speed;
            _bfTex = _tex.speed;

            _motion.speed = 0.0f;
            _color.speed = 0.0f;
            _tex.speed = 0.0f;
        }

        public void start()
        {
            _motion.speed = _bfMotion;
            _color.speed = _bfColor;
            _tex.speed = _bfTex;
        }
    }
}
