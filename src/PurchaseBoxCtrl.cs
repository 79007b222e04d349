/*
 * Shows one of eight purchase or gift popups, chosen by index, and applies its reward when the
 * player confirms. OpenPurchaseBoxCtrl stores the index and callbacks before calling Init, which
 * turns on the matching gift node and points the static instance at the newest popup. For indexes
 * 1 to 6, Buy hands a value to ShopUI.CostRMBConfirm and leaves the rest of the work to the
 * callback passed with it. Indexes 7 and 8 grant their rewards directly. Index 7 also ties the
 * popup to the SDKConenction flags, setting isOpen in Init and clearing it in Close.
 */
using System;
using UnityEngine;
public class PurchaseBoxCtrl: GameCtrlBase {
    public static PurchaseBoxCtrl instance;
    private int index;
    private Action onPurchased;
    public static GameObject OpenPurchaseBoxCtrl(GameObject _parent, int _index, Action _onPurchased = null, Action _onClose = null) {
        GameObject purchaseObj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/PurchaseBox"));
        purchaseObj.name = "PurchaseBox";
        PurchaseBoxCtrl purchaseBox = purchaseObj.GetComponent<PurchaseBoxCtrl>();
        purchaseBox.index = _index;
        purchaseBox.onPurchased = _onPurchased;
        purchaseBox.onClose = _onClose;
        purchaseBox.Init();
        return purchaseObj;
    }
    protected override void Init() {
        instance = this;
        GameAudioManager.PlayAudio("ui_window");
        // The node name is built from the index, so index 3 turns on gift3.
        this["gift"+index].Set(true);
        if(index == 7) {
            // SDKConenction.index values of 15 and 16 each get their own gift7label text. Any
            // other value leaves the label as the prefab has it.
            if(SDKConenction.index == 15) {
                this["gift7label"].Set("你获得了混沌!");
            }
            else if(SDKConenction.index == 16) {
                this["gift7label"].Set("你获得了传奇!");
            }
			SDKConenction.isOpen = true;
        }
        base.Init();
    }
    public void Buy() {
        switch(index) {
            case 1:
                // Each case from 1 to 6 passes its own first argument to CostRMBConfirm. The popup
                // closes only through the callback handed over with it, and in cases 1 to 4 that
                // callback runs onPurchased before Close.
                ShopUI.instance.CostRMBConfirm(4, () => {
                    if(onPurchased != null) {
                        onPurchased();
                    }
                    Close();
                });
                break;
            case 2:
                ShopUI.instance.CostRMBConfirm(3, () => {
                    onPurchased();
                    Close();
                });
                break;
            case 3:
                ShopUI.instance.CostRMBConfirm(6, () => {
                    onPurchased();
                    Close();
                });
                break;
            case 4:
                ShopUI.instance.CostRMBConfirm(11, () => {
                    onPurchased();
                    Close();
                });
                break;
            case 5:
                ShopUI.instance.CostRMBConfirm(17, Close);
                break;
            case 6:
                // Clearing onClose before the confirmation drops the caller's close callback for
                // this popup.
                onClose = null;
                ShopUI.instance.CostRMBConfirm(7, Close);
                break;
            case 7:
                // Case 7 grants the static car whose id equals SDKConenction.index (15 or 16) as a
                // newly owned car.
                StCarInfo stCar = null;
                if(SDKConenction.index == 15) {
                    stCar = LocalDataService.GetStCarInfoById(15);
                }
                else if(SDKConenction.index == 16) {
                    stCar = LocalDataService.GetStCarInfoById(16);
                }
                DyCarInfo dyCar = new DyCarInfo();
                // The new owned car's id is one past the current count of owned cars: with 3 cars
                // it gets id 4. Its stats are copied from the static record, and its color starts
                // at 0.
                dyCar.id = LocalDataService.GetAllDyCarInfo().Length + 1;
                dyCar.st_id = stCar.id;
                dyCar.speed = stCar.speed;
                dyCar.turto = stCar.turto;
                dyCar.smart = stCar.smart;
                dyCar.power = stCar.power;
                dyCar.mana = stCar.mana;
                dyCar.hp = stCar.hp;
                dyCar.color = 0;
                LocalDataService.InsertDyCarInfo(dyCar);
                // The granted car becomes the current car: it is saved, and the menu turns to it
                // before it refreshes (the refresh saves the car the menu shows).
                UIManager.instance.playerInfo.carid = stCar.id;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MainMenuUICtrl.instance.ChangeCar(MainMenuUICtrl.instance.carId, stCar.id);
                MainMenuUICtrl.instance.carId = stCar.id;
                MainMenuUICtrl.instance.UpdateCarInfo();
                MainMenuUICtrl.instance.LockDisappearAnim();
                // Both granting cases report the same achievement id with a value of 1 before
                // closing.
                AchievementManager.UpdateAchievementState(23, 1);
                Close();
                break;
            case 8:
                // Case 8 resets owned car 1 to the base stats of static car 1. It then adds 5000
                // money, 100 diamonds and 5 each of nos, magnet and fix, and sets isFirstGame.
                StCarInfo stCar2 = LocalDataService.GetStCarInfoById(1);
                DyCarInfo dyCar2 = LocalDataService.GetDyCarInfoById(1);
                dyCar2.hp = stCar2.hp;
                dyCar2.mana = stCar2.mana;
                dyCar2.power = stCar2.power;
                dyCar2.smart = stCar2.smart;
                dyCar2.turto = stCar2.turto;
                dyCar2.speed = stCar2.speed;
                LocalDataService.UpdateDyCar(dyCar2);
                UIManager.instance.playerInfo.money += 5000;
                UIManager.instance.playerInfo.diamond += 100;
                UIManager.instance.playerInfo.nos += 5;
                UIManager.instance.playerInfo.magnet += 5;
                UIManager.instance.playerInfo.fix += 5;
                UIManager.instance.playerInfo.isFirstGame = true;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                // The main menu is refreshed only after the player info is saved, so it reads the
                // new totals.
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MainMenuUICtrl.instance.UpdateCarInfo();
                AchievementManager.UpdateAchievementState(23, 1);
                Close();
                break;
        }
    }
    public override void Close() {
        GameAudioManager.PlayAudio("ui_button");
		// Any close of an index 7 popup clears the flag set in Init, including one where nothing
		// was bought.
		if(index == 7) {
			SDKConenction.isOpen = false;
		}
        base.Close();
    }
}
