/*
 * Wraps the Home phone widget at the left-top anchor: the constructor looks up its controller and
 * face texture and routes Phone button clicks to the clickAction delegate. loadingIcon replaces
 * the face texture with a card's icon.
 */
using Scenes.Menu.CommonMenu;
using Scenes.Common;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Home
{
	//--------------------------------------------------
    // 扱うオブジェクト
    //--------------------------------------------------
    public class PhoneObject : MenuGameObject
    {

        public PhoneObject(string findPath_, string labelPath_, List<string> anmNames_) : base(findPath_, labelPath_, anmNames_)
        { 
            clickAction = null;
            _phoneButton = GameObject.Find("Home/" + MenuCmnConst.kAnchorLeftTop + "/" + "Home_Phone" + "/Ctrl_PhonePos").GetComponent<Ctrl_PhonePos>();
            // The lambda reads clickAction at click time, so a delegate assigned after
            // construction still runs, and a null one makes clicks do nothing.
            _phoneButton.buttonIs("Phone").button.clickAction(
                () => {
                    
                    if(clickAction != null)
                        clickAction();
                    
                    return;
                }
            );

            _phoneIcon = GameObject.Find("Home/" + MenuCmnConst.kAnchorLeftTop + "/" + "Home_Phone" + "/Ctrl_PhonePos/Ctrl_Face/Img_Card01").GetComponent<UITexture>();
        }

        ~PhoneObject()
        {
            clickAction = null;
            _phoneIcon = null;
        }

        public void loadingIcon(UInt16 status_)
        {
            // status_ is used as a card id, and the resulting file name names both the loaded
            // bundle and the asset inside it.
            string iconFileName = DataManager.cardIdToIconImgFileName(status_);
            _phoneIcon.mainTexture = ResourceManager.load2(iconFileName).LoadAsset(iconFileName, typeof(Texture2D)) as Texture2D;
        }

        private UITexture _phoneIcon { get; set; }

        public Action clickAction { get; set; }

        private Ctrl_PhonePos _phoneButton { get; set; }
    }
}
