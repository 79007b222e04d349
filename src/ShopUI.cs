/*
 * Drives the shop screen: moving a highlight between four item slots, starting an in-app payment
 * for a numbered product, and applying that product's reward once the payment result comes back. A
 * payment is two steps that share the static shopId. CostRMB or CostRMBConfirm stores the id, maps
 * it to a per-mode code and hands that code to the Android activity's Pay method.
 * OnPurchaseConfirm or OnPurchaseCancle later switches on the same stored id. Rewards change the
 * player record held by UIManager (or GameManager in level 4), save it through LocalDataService,
 * advance achievements and refresh the money, diamond and stamina labels.
 */
using UnityEngine;
using System;

public class ShopUI:GameCtrlBase
{
	/// <summary>
	/// Set in both Awake and Init, so it points at the most recently created or initialised shop.
	/// </summary>
	public static ShopUI instance;
	/// <summary>
	/// Index (0 to 3) of the slot that is currently highlighted; the next selection turns this
	/// slot's "item" widget off.
	/// </summary>
	private int lastHit;
	/// <summary>
	/// 选择的商品
	/// </summary>
	public static int shopId=0;
	
	/// <summary>
	/// True between Init and Close; OnPurchaseConfirm refreshes the labels only while this is set.
	/// </summary>
	public bool isOpen=false;
	
	/// <summary>
	/// Static callback replaced on every CostRMBConfirm call and run at the end of
	/// OnPurchaseConfirm, so only the most recent purchase's callback fires.
	/// </summary>
	public static Action onPurchesd;
	public static bool isLicenceToShop=false;
	/// <summary>
	/// 获得购物界面
	/// </summary>
	/// <returns>The sh ouicontroler.</returns>
	public static GameObject OpenShoppUICtrl(GameObject parent,Action onPurchesd)
	{
		// Instantiates the "MainMenuUI/ShoppingUI" prefab as a child of parent, so that prefab
		// must carry a ShopUI component for the next lines to work.
		GameObject ui=NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/ShoppingUI"));
		ui.name="ShopUI";
		ShopUI shop=ui.GetComponent<ShopUI>();
		// The argument goes into the inherited onClose, not into the static onPurchesd field of
		// the same name.
		shop.onClose=onPurchesd;
		// Init is called here directly, after onClose is set, so the shop is initialised as soon
		// as it is created.
		shop.Init();
		return ui;
	}
	void Awake()
	{
		instance=this;
	}

	protected override void Init()
	{
		instance=this;
		lastHit=0;
		isOpen=true;
		// Resets the stored product to 0, which matches no case in the purchase switches until a
		// purchase sets it.
		shopId=0;
		// Reloads the player record from storage so that the labels filled by UpdateUIFortuneInfo
		// show saved values.
		UIManager.instance.playerInfo=LocalDataService.GetPlayerInfo();
		UpdateUIFortuneInfo();
		base.Init ();
	}
	//动态选中商品
	public void ChooseItem(string name)
	{
		GameAudioManager.PlayAudio ("ui_button");
		// The slot index is the single character at position 6 of the widget name, so the name
		// must have a digit there; a name with a '2' at index 6 selects slot 2. Re-selecting the
		// current slot does nothing.
		if (lastHit != int.Parse (name.Substring (6, 1))) {
				// Moves the shared "selected" marker onto the chosen slot's "itemlbN" label, then
				// turns the new "itemN" on and the old one off.
				this ["selected"].target.transform.localPosition = this [string.Format ("itemlb{0}", name.Substring (6, 1))].target.transform.localPosition;
				this [string.Format ("item{0}", name.Substring (6, 1))].Set (true);
				this [string.Format ("item{0}", lastHit.ToString ())].Set (false);
				lastHit = int.Parse (name.Substring (6, 1));
		}
	}
	/// <summary>
	/// Steps the highlight one slot left or right, wrapping around slots 0 to 3.
	/// </summary>
	public void BtnChooseItem(string name)
	{
		GameAudioManager.PlayAudio ("ui_change");
		int index=lastHit;
		
		// Only the exact string "-1" counts as a step left; any other name steps right by the
		// digit at position 1 of the name.
		if (name == "-1") {
			if(index!=0)
			{
				// For "-1" the character at position 1 is '1', so this subtracts 1: from slot 2
				// the highlight moves to slot 1.
				index-=int.Parse (name.Substring (1, 1));
			}else{
				// Stepping left from slot 0 wraps to slot 3; stepping right from slot 3 wraps to
				// slot 0 below.
				index=3;
			}
		}else{
			if(index!=3)
			{
				index+=int.Parse (name.Substring (1, 1));
			}else{
				index=0;
			}
		}
		this ["selected"].target.transform.localPosition = this [string.Format ("itemlb{0}", index.ToString())].target.transform.localPosition;
		this [string.Format ("item{0}", index.ToString())].Set (true);
		// lastHit still holds the old slot here, so it must be updated only after the old widget
		// is switched off.
		this [string.Format ("item{0}", lastHit.ToString ())].Set (false);
		lastHit =index;
	}
	/// <summary>
	/// 商品付款
	/// </summary>
	/// <param name="name">货物编号</param>
	public void CostRMB(string name)
	{
		// Expects a name with the product id after the first underscore; for "buy_5" the id is 5.
		// A name without an underscore makes idArr[1] throw.
		string[]idArr=name.Split('_');
		shopId=int.Parse(idArr[1]);
		// Passes UpdateUIFortuneInfo as the callback, so the labels refresh after a confirmed
		// purchase.
		CostRMBConfirm(shopId,UpdateUIFortuneInfo);
	}
	public void CostRMBConfirm(int id,Action _onPurchesd = null){
		string cost=string.Empty;
		GameAudioManager.PlayAudio("ui_buy");
		// Stores the id in the static field that the confirm and cancel handlers read later, so
		// another purchase started before the result arrives changes which reward is applied.
		shopId=id;
		onPurchesd=_onPurchesd;
		
		// Product 4 sets stamina to 999, so when stamina is already 999 the payment is refused
		// with a message and Pay is not called.
		if(shopId==4&&UIManager.instance.playerInfo.sp==999){
			MessageBoxCtrl.ShowUp("您的体力已经达到MAX！",null);
			return;
		}
		// Each product id 1 to 17 maps to a payment code that depends on SDK.curMode. Codes do not
		// always follow the id: product 8 uses the "12" codes and product 15 uses the "8" codes.
		switch(shopId)
		{
		case 1:
			// A mode string that matches none of these branches leaves cost as it was initialised.
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="001";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL1";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A1";
			}
			break;
		case 2:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="002";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL2";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A2";
			}
			break;
		case 3:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="003";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL3";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A3";
			}
			
			break;
		case 4:
			
			
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="004";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL4";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A4";
			}
			break;
		case 5:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="005";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL5";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A5";
			}
			break;
		case 6:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="006";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL6";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A6";
			}
			break;
		case 7:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="007";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL7";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A7";
			}
			break;
		case 8:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="012";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL12";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A12";
			}
			break;
		case 9:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="009";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL9";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A9";
			}
			break;
		case 10:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="015";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL15";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A15";
			}
			break;
		case 11:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="011";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL11";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A11";
			}
			break;
		case 12:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="016";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL16";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A16";
			}
			break;
		case 13:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="013";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL13";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A13";
			}
			break;
		case 14:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="014";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL14";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A14";
			}
			break;
		case 15:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="008";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL8";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A8";
			}
			break;
		case 16:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="010";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL10";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A10";
			}
			break;
		case 17:
			if(SDK.curMode.Equals("CMCC")||SDK.curMode.Equals("UNICOM")){
				cost="017";
			}else if(SDK.curMode.Equals("TELECOM")){
				cost="TOOL17";
			}else if(SDK.curMode.Equals("XIAOMI"))
			{
				cost="A17";
			}
			break;
		}
		
		// Fetches the current Android activity from UnityPlayer and calls its Java "Pay" method
		// with the code. The using blocks dispose the Java references after the call.
		using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject player=jc.GetStatic<AndroidJavaObject>("currentActivity")){
				player.Call("Pay",cost);
			}
		}
	}

	public void OnPurchaseConfirm(){
		// Set only when a bundled car is already owned; it is passed in the message box callback
		// instead of a second car being inserted.
		Action haveCar=null;
		
		// Applies the reward for the product stored in shopId. Most cases also add 1 to
		// achievement 24 and some amount to achievement 35, and an id with no case grants nothing
		// but still saves and runs the callback.
		switch(shopId){
		case 1:
			UIManager.instance.playerInfo.diamond+=10;
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,1);
			break;
		case 2:
			UIManager.instance.playerInfo.diamond+=80;
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,5);
			break;
		case 3:
			UIManager.instance.playerInfo.diamond+=300;
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,15);
			// The achievement box opens only when it is not already showing and the main menu is
			// on.
			if(!AchievementBox.isShow && MainMenuUICtrl.instance.isMainMenuOn){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 4:

			// Level 4 keeps its player data in GameManager, so the stamina must be written there
			// during that level. The save after the switch follows the same split.
			if(Application.loadedLevel==4){
				GameManager.playerInfo.sp=999;
			}else{
				UIManager.instance.playerInfo.sp=999;
			}
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,10);
			if(!AchievementBox.isShow && MainMenuUICtrl.instance.isMainMenuOn){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 5:
			UIManager.instance.playerInfo.money+=8000;
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,5);
			break;
		case 6:
			UIManager.instance.playerInfo.money+=30000;
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,15);
			if(!AchievementBox.isShow && MainMenuUICtrl.instance.isMainMenuOn){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 7:
			GameManager.currentCar.RebornCallBack();
			break;
		case 8:
			// Makes a new owned car record by copying the base stats of static car 14. The new id
			// is the current number of owned cars plus one, so with 3 stored cars it becomes 4.
			StCarInfo chaos=LocalDataService.GetStCarInfoById(14);
			LocalDataService.InsertDyCarInfo(new DyCarInfo(){
				id=LocalDataService.GetAllDyCarInfo().Length+1,
				st_id=chaos.id,
				speed=chaos.speed,
				turto=chaos.turto,
				smart=chaos.smart,
				power=chaos.power,
				mana=chaos.mana,
				hp=chaos.hp,
				color=0
			});
			// If the main menu is showing the car just granted, its lock animation is played.
			if(MainMenuUICtrl.instance.carId==chaos.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			MessageBoxCtrl.ShowUp("恭喜你，获得法拉利enzo！",null);
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(23,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,20);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 9:
			// In level 4 the in-game item callback runs instead of adding 10 of each item to the
			// menu-side player record.
			if(Application.loadedLevel==4){
				MainGameUICtrl.instance.ItemCallBack();
			}else{
				UIManager.instance.playerInfo.nos+=10;
				UIManager.instance.playerInfo.magnet+=10;
				UIManager.instance.playerInfo.fix+=10;
			}
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,5);
			break;
		case 10:
			StCarInfo chaos1=LocalDataService.GetStCarInfoById(15);
			LocalDataService.InsertDyCarInfo(new DyCarInfo(){
				id=LocalDataService.GetAllDyCarInfo().Length+1,
				st_id=chaos1.id,
				speed=chaos1.speed,
				turto=chaos1.turto,
				smart=chaos1.smart,
				power=chaos1.power,
				mana=chaos1.mana,
				hp=chaos1.hp,
				color=0
			});
			if(MainMenuUICtrl.instance.carId==chaos1.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			// Once both static cars 15 and 16 are owned, isBuyGift2 is set and saved and the gift
			// buttons are redrawn. Case 12 performs the same check from the other car.
			if(LocalDataService.GetDyCarInfoByStId(15)!=null&& LocalDataService.GetDyCarInfoByStId(16)!=null){
				UIManager.instance.playerInfo.isBuyGift2=true;
				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
				MainMenuUICtrl.instance.ReshowGiftButtons();
			}
			MessageBoxCtrl.ShowUp("恭喜你，获得混沌！",null);
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(23,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,15);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 11:
			UIManager.instance.playerInfo.nos+=5;
			UIManager.instance.playerInfo.magnet+=5;
			UIManager.instance.playerInfo.fix+=5;
			UIManager.instance.playerInfo.money+=1000;
			// The gift flag and the items are saved before the car check, so they persist even if
			// that branch throws.
			UIManager.instance.playerInfo.isBuyGift1=true;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			
			// The car is granted only if no record for static car 5 exists. Otherwise haveCar will
			// add 50 diamonds, save, and show a notice that refreshes the main menu labels.
			if(LocalDataService.GetDyCarInfoByStId(5)==null){
				StCarInfo camaro=LocalDataService.GetStCarInfoById(5);
				LocalDataService.InsertDyCarInfo(new DyCarInfo(){
					id=LocalDataService.GetAllDyCarInfo().Length+1,
					st_id=camaro.id,
					speed=camaro.speed,
					turto=camaro.turto,
					smart=camaro.smart,
					power=camaro.power,
					mana=camaro.mana,
					hp=camaro.hp,
					color=0
				});
				if(MainMenuUICtrl.instance.carId==camaro.id){
					MainMenuUICtrl.instance.LockDisappearAnim();
				}
				MainMenuUICtrl.instance.UpdateCarInfo();
				AchievementManager.UpdateAchievementState(23,1);
			}else{
				haveCar=delegate() {
					UIManager.instance.playerInfo.diamond+=50;
					LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
					MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！",MainMenuUICtrl.instance.UpdateUIFortuneInfo);
				};
			}
			
			// haveCar is captured by this callback, so the diamond conversion runs as part of the
			// message box callback rather than right away.
			MessageBoxCtrl.ShowUp("恭喜你，获得野马、氮气5个、修理5个、磁铁5个、1000金币！",delegate() {
				if(haveCar!=null){
					haveCar();
				}
			});
			// Closes the purchase box that this gift was bought from; this case assumes
			// PurchaseBoxCtrl.instance exists.
			PurchaseBoxCtrl.instance.Close();
			MainMenuUICtrl.instance.ReshowGiftButtons();
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,2);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 12:
			StCarInfo legend=LocalDataService.GetStCarInfoById(16);
			LocalDataService.InsertDyCarInfo(new DyCarInfo(){
				id=LocalDataService.GetAllDyCarInfo().Length+1,
				st_id=legend.id,
				speed=legend.speed,
				turto=legend.turto,
				smart=legend.smart,
				power=legend.power,
				mana=legend.mana,
				hp=legend.hp,
				color=0
			});
			if(MainMenuUICtrl.instance.carId==legend.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			if(LocalDataService.GetDyCarInfoByStId(15)!=null&& LocalDataService.GetDyCarInfoByStId(16)!=null){
				UIManager.instance.playerInfo.isBuyGift2=true;
				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
				MainMenuUICtrl.instance.ReshowGiftButtons();
			}
			MessageBoxCtrl.ShowUp("恭喜你，获得传奇！",null);
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(23,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,15);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 13:
			// Runs the in-game item callback with no level check, so this product assumes
			// MainGameUICtrl.instance exists.
			MainGameUICtrl.instance.ItemCallBack();
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,2);
			break;
		case 14:
			// a selects the quality row of MainMenuUICtrl.data (S=0, A=1, B=2, C=3). A quality
			// other than these leaves a at 0. b selects the column from the starting star band:
			// below 4 gives 0, 4 to 6 gives 1, 7 and 8 give 2, and 9 or more gives 3.
			int a=0,b=0;
			StCarInfo carData=LocalDataService.GetStCarInfoById(UIManager.instance.playerInfo.carid);
			DyCarInfo dyCarData=LocalDataService.GetDyCarInfoByStId(UIManager.instance.playerInfo.carid);
			if(carData.quality=="S"){
				a=0;
			}else if(carData.quality=="A"){
				a=1;
			}else if(carData.quality=="B"){
				a=2;
			}else if(carData.quality=="C"){
				a=3;
			}
			if(dyCarData.star<4){
				b=0;
			}else if(dyCarData.star<7){
				b=1;
			}else if(dyCarData.star<9){
				b=2;
			}else {
				b=3;
			}
			
			// Raises the current car to 9 stars, adding the rounded-up per-star gains each step.
			// The column b stays at its starting value. For an A car at 5 stars the loop runs 4
			// times and adds 4×ceil(data[1][0][1]) to speed, with hp and mana raised the same way.
			// A car already at 9 or more is unchanged.
			for(int i=dyCarData.star;i<9;i++)
			{
				dyCarData.star++;
				dyCarData.speed+=Mathf.CeilToInt(MainMenuUICtrl.data[a][0][b]);
				dyCarData.hp+=Mathf.CeilToInt(MainMenuUICtrl.data[a][1][b]);
				dyCarData.mana+=Mathf.CeilToInt(MainMenuUICtrl.data[a][2][b]);
			}
			LocalDataService.UpdateDyCar(dyCarData);
			MainMenuUICtrl.instance.UpdateCarInfo();
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,20);
			AchievementManager.UpdateAchievementState(37,1);
			AchievementManager.UpdateAchievementState(38,1);
			AchievementManager.UpdateAchievementState(39,1);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 15:
			StCarInfo bugatti=LocalDataService.GetStCarInfoById(17);
			LocalDataService.InsertDyCarInfo(new DyCarInfo(){
				id=LocalDataService.GetAllDyCarInfo().Length+1,
				st_id=bugatti.id,
				speed=bugatti.speed,
				turto=bugatti.turto,
				smart=bugatti.smart,
				power=bugatti.power,
				mana=bugatti.mana,
				hp=bugatti.hp,
				color=0
			});
			if(MainMenuUICtrl.instance.carId==bugatti.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			MessageBoxCtrl.ShowUp("恭喜你，获得布加迪威龙！",null);
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(23,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,20);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 16:
			StCarInfo koenigsegg=LocalDataService.GetStCarInfoById(18);
			LocalDataService.InsertDyCarInfo(new DyCarInfo(){
				id=LocalDataService.GetAllDyCarInfo().Length+1,
				st_id=koenigsegg.id,
				speed=koenigsegg.speed,
				turto=koenigsegg.turto,
				smart=koenigsegg.smart,
				power=koenigsegg.power,
				mana=koenigsegg.mana,
				hp=koenigsegg.hp,
				color=0
			});
			if(MainMenuUICtrl.instance.carId==koenigsegg.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			MessageBoxCtrl.ShowUp("恭喜你，获得柯尼赛格Agera！",null);
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(23,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,20);
			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		case 17:
			// The gift flag is set and saved before the cars are checked. Each of static cars 15
			// and 16 is inserted only if it is not already owned, and an owned one is turned into
			// the 50-diamond delegate instead.
			UIManager.instance.playerInfo.isBuyGift2=true;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			StCarInfo bugatti1=LocalDataService.GetStCarInfoById(15);
			StCarInfo koenigsegg1=LocalDataService.GetStCarInfoById(16);
			
			if(LocalDataService.GetDyCarInfoByStId(15)==null){
				LocalDataService.InsertDyCarInfo(new DyCarInfo(){
					id=LocalDataService.GetAllDyCarInfo().Length+1,
					st_id=bugatti1.id,
					speed=bugatti1.speed,
					turto=bugatti1.turto,
					smart=bugatti1.smart,
					power=bugatti1.power,
					mana=bugatti1.mana,
					hp=bugatti1.hp,
					color=0
				});
				AchievementManager.UpdateAchievementState(23,1);
			}else{
				haveCar=delegate() {
					UIManager.instance.playerInfo.diamond+=50;
					LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
					MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！",MainMenuUICtrl.instance.UpdateUIFortuneInfo);
				};

			}
			if(LocalDataService.GetDyCarInfoByStId(16)==null){
				LocalDataService.InsertDyCarInfo(new DyCarInfo(){
					id=LocalDataService.GetAllDyCarInfo().Length+1,
					st_id=koenigsegg1.id,
					speed=koenigsegg1.speed,
					turto=koenigsegg1.turto,
					smart=koenigsegg1.smart,
					power=koenigsegg1.power,
					mana=koenigsegg1.mana,
					hp=koenigsegg1.hp,
					color=0
				});
				AchievementManager.UpdateAchievementState(23,1);
			}else{
				haveCar=delegate() {
					UIManager.instance.playerInfo.diamond+=50;
					LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
					MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！",MainMenuUICtrl.instance.UpdateUIFortuneInfo);
				};
			}
			// If the menu is showing either granted car, its lock animation is played.
			if(MainMenuUICtrl.instance.carId==bugatti1.id||MainMenuUICtrl.instance.carId==koenigsegg1.id){
				MainMenuUICtrl.instance.LockDisappearAnim();
			}
			MainMenuUICtrl.instance.UpdateCarInfo();
			MessageBoxCtrl.ShowUp("恭喜你，获得混沌、传奇！",delegate() {
				if(haveCar!=null){
					haveCar();
				}
			});
			PurchaseBoxCtrl.instance.Close();
			MainMenuUICtrl.instance.ReshowGiftButtons();
			AchievementManager.UpdateAchievementState(22,1);
			AchievementManager.UpdateAchievementState(24,1);
			AchievementManager.UpdateAchievementState(35,20);

			if(!AchievementBox.isShow){
				AchievementManager.OpenAchievementBox();
			}
			break;
		}
		// Saves whichever player record was changed: GameManager's during level 4, and UIManager's
		// otherwise.
		if(Application.loadedLevel==4){
			LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
		}else{
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		}
		// Runs the callback stored by the last CostRMBConfirm, such as UpdateUIFortuneInfo when
		// the purchase came from CostRMB.
		if(onPurchesd!=null){
			onPurchesd();
		}
		
		if(isOpen){
			UpdateUIFortuneInfo();
		}
	}

	/// <summary>
	/// Undoes the pending in-game flow for products that paused gameplay (7 revive, 9 in level 4,
	/// and 13). Other products need no action on cancel.
	/// </summary>
	public void OnPurchaseCancle(){
		switch(shopId){
			case 7:
				GameManager.currentCar.CancleRebornCallBack();
			break;
		case 9:
			if(Application.loadedLevel==4){
				MainGameUICtrl.instance.OnCancle();
			}
			break;
		case 13:
			MainGameUICtrl.instance.OnCancle();
			break;
		}
	}

	public void OpenGift1Box()
	{
		// Same stamina guard as product 4: the first gift box is not opened when stamina is
		// already 999.
		if(UIManager.instance.playerInfo.sp!=999){
			PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui,1,UpdateUIFortuneInfo,null);
		}else{
			MessageBoxCtrl.ShowUp("您的体力已经达到MAX！",null);
		}
	}
	public void OpenGift2Box(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui,2,UpdateUIFortuneInfo,null);
	}
	public void OpenGift3Box(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui,3,UpdateUIFortuneInfo,null);
	}
	public void OpenExchangeBox(){
		InputBoxCtrl.OpenInputBox(UIManager.instance.ui);
	}
	/// <summary>
	/// Saves the menu-side player record and then reloads it, so UIManager holds the stored copy
	/// afterwards.
	/// </summary>
	private static void SavePlayInfo(){
		GameAudioManager.PlayAudio ("ui_buy");
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo=LocalDataService.GetPlayerInfo();
	}
	public void UpdateUIFortuneInfo()
	{
		// 999 is treated as full stamina: the label shows "MAX" and the "totalsp" widget is
		// hidden. That widget is not turned back on here when stamina later drops.
		if(UIManager.instance.playerInfo.sp==999){
			this["vit"].Set("MAX");
			this["totalsp"].Set(false);
		}else{
			this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
		}
		this["money"].Set(UIManager.instance.playerInfo.money.ToString());
		this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
	}

	public void CloseShopUI()
	{
		UpdateUIFortuneInfo();
		// Opens the main map, starts the background change, and slides this panel up by 1500 units
		// over 0.1 seconds.
		MainMapUICtrl.instance.OpenMainMapUI();
		StartCoroutine(UIManager.instance.CutoverBg());
		UIManager.PanelTweenPosition(gameObject,0.1f,Vector3.zero,new Vector3(0,1500,0),null);
	}
	public void ShopUIToMainMenu()
	{
		UpdateUIFortuneInfo();
		GameAudioManager.PlayAudio ("ui_back");
		// Switches to the main menu panel and opens both its 3D and 2D controllers before the shop
		// panel is slid away.
		UIManager.instance.ChangePanel (gameObject, "MainMenuUIPanel",null);
		MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		MainMenuUICtrl.instance.OpenMainMenuUI();
		UIManager.PanelTweenPosition(gameObject,0.1f,Vector3.zero,new Vector3(0,1500,0),null);
		StartCoroutine(UIManager.instance.CutoverBg());
	}
	public void OpenShopUI()
	{
		UpdateUIFortuneInfo();
		GameAudioManager.PlayAudio ("ui_button");
		UpdateUIFortuneInfo();
		StartCoroutine(UIManager.instance.CutoverBg());
		// Slides the panel from 1500 units above back to the origin, the reverse of the close
		// tween.
		UIManager.PanelTweenPosition(gameObject,0.1f,new Vector3(0,1500,0),Vector3.zero,null);
	}
	/// <summary>
	/// Same save-and-reload as SavePlayInfo, followed by a label refresh and without the sound.
	/// </summary>
	private void SavePlayDate()
	{
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo=LocalDataService.GetPlayerInfo();
		UpdateUIFortuneInfo();
	}
	public override void Close(){
		// Clearing isOpen stops later purchase confirmations from refreshing this closed screen's
		// labels.
		isOpen=false;
		base.Close();
	}
}
