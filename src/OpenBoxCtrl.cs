/*
 * Spawns the box-opening popup under the UI root and plays a timed reveal of the reward inside.
 * First the box sprite is set and shaken, then the background and light layers are shown, and last
 * the reward icon and label are filled from whichever reward argument applies. OpenBox stores the
 * four reward arguments and the close callback on the new component before calling Init, because
 * the coroutine started there reads them. The reward branches are tried in a fixed order: a
 * ComponentInfo first, then a nonzero num, then stCar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class OpenBoxCtrl: GameCtrlBase {
    private int index;
	private ComponentInfo ci;
	private StCarInfo stCar;
    private int num;
    public static GameObject OpenBox(int _index, ComponentInfo _ci, StCarInfo _stCar, int _num, Action _onClose) {
        GameObject openboxObj = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/OpenBox"));
        openboxObj.name = "OpenBox";
        OpenBoxCtrl openbox = openboxObj.GetComponent<OpenBoxCtrl>();
        openbox.index = _index;
		openbox.ci = _ci;
		openbox.stCar = _stCar;
        openbox.num = _num;
        openbox.onClose = _onClose;
        openbox.Init();
        return openboxObj;
    }
	protected override void Init() {
        StartCoroutine(OpenBoxAnim());
        base.Init();
	}
    /// <summary>
    /// The waits add up so that the reward appears about 2.5 seconds after Init: 0.5 s before the
    /// shake, 1 s before the layers show, and 1 s more before the reward.
    /// </summary>
    IEnumerator OpenBoxAnim() {
        this["bg"].target.GetComponent<UISprite>().spriteName = "daoju" + index;
        yield return new WaitForSeconds(0.5f);
        iTween.ShakePosition(this["bg"].target.gameObject, Vector3.one * 0.05f, 1);
        yield return new WaitForSeconds(1f);
        this["bgalpha"].Set(true);
        this["lightalpha"].Set(true);
        yield return new WaitForSeconds(1f);
        if(ci != null) {
            // A car_stid of 0 marks a plain item. Its id modulo 3 picks one of three square
            // sprites, and a remainder of 0 maps to item3: id 7 gives Square_item1_0, while id 9
            // gives Square_item3_0.
            if(ci.car_stid == 0) {
                if(ci.id % 3 == 0) {
                    this["icon"].Set("Square_item3_0");
                }
                else {
                    this["icon"].Set(string.Format("Square_item{0}_0", ci.id % 3));
                }
                this["icon"].target.GetComponent<UISprite>().width = 100;
                this["icon"].target.GetComponent<UISprite>().height = 80;
                this["iteminfo"].Set(string.Format("{0}级{1}", ci.type, ci.name));
            }
            else if(ci.car_stid > 0) {
                StCarInfo carInfo = LocalDataService.GetStCarInfoById(ci.car_stid);
				Debug.Log (carInfo.name);
                this["icon"].Set(string.Format("car_soul{0}", carInfo.id));
                this["iteminfo"].Set(string.Format("{0}级车魂{1}", carInfo.quality, carInfo.name));
            }
            else if(ci.id == 997) {
                this["icon"].Set("huizhang3");
                this["iteminfo"].Set(ci.name);
            }
            else if(ci.id == 996) {
                this["icon"].Set("huizhangS");
                this["iteminfo"].Set(ci.name);
            }
        }
        else if(num != 0 && num <= 100) {
            this["icon"].Set("diamond");
            this["icon"].target.GetComponent<UISprite>().width = 100;
            this["icon"].target.GetComponent<UISprite>().height = 80;
            this["iteminfo"].Set("钻石" + num);
        }
        else if(num != 0 && num > 100) {
            this["icon"].Set("coin");
            this["icon"].target.GetComponent<UISprite>().width = 100;
            this["icon"].target.GetComponent<UISprite>().height = 80;
            this["iteminfo"].Set("金币" + num);
        }
        else if(stCar != null) {
            this["icon"].Set(string.Format("car_soul{0}", stCar.id));
            this["iteminfo"].Set(stCar.name);
        }
        // The info node is turned on even when no branch above matched.
        this["info"].Set(true);
    }
}
