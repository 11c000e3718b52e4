/*
 * Sells in-app products through OpenIAB on the Google store and applies each purchase to values
 * kept in PlayerPrefs. Awake attaches the handlers to the static OpenIAB events and OnDestroy
 * detaches them. Start maps every product ID and calls init. When billing is supported, each
 * product is queried and every purchase the inventory reports is consumed. A UI call to buy_button
 * loads the stored currency into a field and starts a purchase; OnPurchaseSucceeded then grants
 * currency, upgrade flags or a level, and for every product also sets no_ads and hides the banner
 * ad.
 */
using UnityEngine;
using UnityEngine.UI; 
using OnePF;

public class Billing : MonoBehaviour
{
	
	
   /// <summary>
   /// These product IDs are also the store SKUs in Start. The number in each money ID is the amount
   /// OnPurchaseSucceeded adds to pl_prem_cr, so money_575 adds 575.
   /// </summary>
   public const string SKU_money_100 ="money_100";
   public const string SKU_money_220 ="money_220";
   public const string SKU_money_575 ="money_575";
   public const string SKU_money_1200 ="money_1200";
   public const string SKU_money_2600 ="money_2600";
   public const string SKU_money_7500 ="money_7500";
	
   /// <summary>
   /// Upgrade products: a purchase stores a flag of 1 in PlayerPrefs. The damage flag uses the key
   /// percent_25_damage, while money_50_percend and expirians_50_percend use their own SKU strings
   /// as keys.
   /// </summary>
   public const string SKU_damage_25_percend ="damage_25_percend";
   public const string SKU_money_50_percend ="money_50_percend";
   public const string SKU_expirians_50_percend ="expirians_50_percend";
	
   /// <summary>
   /// all_skils sets the same three upgrade flags at once, and level_up adds one to level_player.
   /// </summary>
   public const string SKU_all_skils ="all_skils";
   public const string SKU_level_up ="level_up";
	
   /// <summary>
   /// Passed as the Google store key in the Options given to OpenIAB.init.
   /// </summary>
   public const string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	void Awake()
	{
		// Handlers are attached in Awake so they are in place before any event that Start's init
		// call leads to. OnDestroy detaches each one because the events are static and would
		// otherwise keep calling into this destroyed component.
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
        OpenIABEventManager.queryInventorySucceededEvent += ProductDataReceived;
		
	}
	void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        OpenIABEventManager.queryInventorySucceededEvent -= ProductDataReceived;
	}
  
	void Start() {
        // Each SKU maps to an identical Google store SKU, so the IDs used in buy_button and
        // OnPurchaseSucceeded are the store IDs. All mapping is done before init is called.
        OpenIAB.mapSku(SKU_money_100,OpenIAB_Android.STORE_GOOGLE, SKU_money_100);
        OpenIAB.mapSku(SKU_money_220,OpenIAB_Android.STORE_GOOGLE, SKU_money_220);
        OpenIAB.mapSku(SKU_money_575,OpenIAB_Android.STORE_GOOGLE, SKU_money_575);
        OpenIAB.mapSku(SKU_money_1200,OpenIAB_Android.STORE_GOOGLE, SKU_money_1200);
        OpenIAB.mapSku(SKU_money_2600,OpenIAB_Android.STORE_GOOGLE, SKU_money_2600);
        OpenIAB.mapSku(SKU_money_7500,OpenIAB_Android.STORE_GOOGLE, SKU_money_7500);
		
        OpenIAB.mapSku(SKU_damage_25_percend,OpenIAB_Android.STORE_GOOGLE, SKU_damage_25_percend);
        OpenIAB.mapSku(SKU_money_50_percend,OpenIAB_Android.STORE_GOOGLE, SKU_money_50_percend);
        OpenIAB.mapSku(SKU_expirians_50_percend,OpenIAB_Android.STORE_GOOGLE, SKU_expirians_50_percend);
		
        OpenIAB.mapSku(SKU_all_skils,OpenIAB_Android.STORE_GOOGLE, SKU_all_skils);
        OpenIAB.mapSku(SKU_level_up,OpenIAB_Android.STORE_GOOGLE, SKU_level_up);
        // init reports its result through billingSupportedEvent or billingNotSupportedEvent, and
        // OnBillingSupported then starts the inventory queries.
        var options = new Options();
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googleKey);
        OpenIAB.init(options);
		
	}
  
	// Update is called once per frame
	void Update () {
	
	}
   int no_ads;
	
   /// <summary>
   /// Premium currency balance cached from PlayerPrefs by buy_button. OnPurchaseSucceeded adds to
   /// this cached value and writes it back, so buy_button must run before the purchase completes
   /// for the stored balance to carry over.
   /// </summary>
   int pl_prem_cr;
	
   /// <summary>
   /// Takes a button index: 0 to 5 buy the money packs in ascending order, 6 to 8 the three
   /// upgrades, 9 all_skils and 10 level_up. Any other index starts no purchase. Only the request
   /// is made here; rewards are granted when purchaseSucceededEvent arrives.
   /// </summary>
   public void buy_button(int id_button){
		
		
        // GetInt returns 0 for a missing key, so a new player starts from a balance of 0.
        pl_prem_cr= PlayerPrefs.GetInt("pl_prem_cr");
        no_ads= PlayerPrefs.GetInt("no_ads");
		
        if(id_button==0){
            OpenIAB.purchaseProduct(SKU_money_100);				
        }		
        if(id_button==1){
            OpenIAB.purchaseProduct(SKU_money_220);				
        }	
        if(id_button==2){
            OpenIAB.purchaseProduct(SKU_money_575);				
        }		
        if(id_button==3){
            OpenIAB.purchaseProduct(SKU_money_1200);				
        }
        if(id_button==4){
            OpenIAB.purchaseProduct(SKU_money_2600);				
        }	
        if(id_button==5){
            OpenIAB.purchaseProduct(SKU_money_7500);				
        }
		
        if(id_button==6){
            OpenIAB.purchaseProduct(SKU_damage_25_percend);				
        }	
        if(id_button==7){
            OpenIAB.purchaseProduct(SKU_money_50_percend);				
        }		
        if(id_button==8){
            OpenIAB.purchaseProduct(SKU_expirians_50_percend);				
        }
		
        if(id_button==9){
            OpenIAB.purchaseProduct(SKU_all_skils);				
        }
        if(id_button==10){
            OpenIAB.purchaseProduct(SKU_level_up);				
        }
	}
	
   /// <summary>
   /// Runs when init reports that billing is supported. It issues one inventory query per SKU, so
   /// ProductDataReceived can run once for each successful query rather than once overall.
   /// </summary>
   void OnBillingSupported() {
        OpenIAB.queryInventory(new string[] {SKU_money_100});	
        OpenIAB.queryInventory(new string[] {SKU_money_220});	
        OpenIAB.queryInventory(new string[] {SKU_money_575});	
        OpenIAB.queryInventory(new string[] {SKU_money_1200});				
        OpenIAB.queryInventory(new string[] {SKU_money_2600});	
        OpenIAB.queryInventory(new string[] {SKU_money_7500});	
			
        OpenIAB.queryInventory(new string[] {SKU_damage_25_percend});
        OpenIAB.queryInventory(new string[] {SKU_money_50_percend});
        OpenIAB.queryInventory(new string[] {SKU_expirians_50_percend});
		
        OpenIAB.queryInventory(new string[] {SKU_all_skils});
        OpenIAB.queryInventory(new string[] {SKU_level_up});
		
    }
	
	
   void OnBillingNotSupported(string error) {

    }
	
   void OnQueryInventoryFailed(string error) {
   }
	
   void ProductDataReceived(Inventory inv)
   {
		// Every purchase the inventory holds is consumed, whatever its SKU, so each product can be
		// bought again. Nothing is granted here; rewards come only from OnPurchaseSucceeded. An
		// empty list skips the loop.
		var purchases = inv.GetAllPurchases(); 
		for(var i=0; i<purchases.Count; i++) {
			OpenIAB.consumeProduct(purchases [i]);
		}
   }
	
	
	
   /// <summary>
   /// The product IDs are distinct, so at most one branch matches a purchase, and an unknown SKU
   /// changes nothing. Every matched product also sets no_ads to 1 and hides the AdMob banner.
   /// </summary>
   void OnPurchaseSucceded(Purchase purchase) {
        if( purchase.Sku == SKU_money_100) {
            // For example, with 50 loaded by buy_button, buying money_220 saves 270.
            pl_prem_cr +=100;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }
        if( purchase.Sku == SKU_money_220) {
            pl_prem_cr +=220;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
        if( purchase.Sku == SKU_money_575) {
            pl_prem_cr +=575;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }		
        if( purchase.Sku == SKU_money_1200) {
            pl_prem_cr +=1200;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }
        if( purchase.Sku == SKU_money_2600) {
            pl_prem_cr +=2600;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
        if( purchase.Sku == SKU_money_7500) {
            pl_prem_cr +=7500;
            PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
		
        // Code that reads these upgrade flags must use the same keys: percent_25_damage here and
        // the SKU strings in the next two branches.
        if( purchase.Sku == SKU_damage_25_percend) {
            PlayerPrefs.SetInt("percent_25_damage",1);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
        if( purchase.Sku == SKU_money_50_percend) {
            PlayerPrefs.SetInt(SKU_money_50_percend,1);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
        if( purchase.Sku == SKU_expirians_50_percend) {
            PlayerPrefs.SetInt(SKU_expirians_50_percend,1);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
		
        // Gives the same result as buying products 6, 7 and 8 separately.
        if( purchase.Sku == SKU_all_skils) {
            PlayerPrefs.SetInt("percent_25_damage",1);
            PlayerPrefs.SetInt(SKU_money_50_percend,1);
            PlayerPrefs.SetInt(SKU_expirians_50_percend,1);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }	
        if( purchase.Sku == SKU_level_up) {
            // A missing level_player reads as 0, so the first level_up stores 1.
            PlayerPrefs.SetInt("level_player",PlayerPrefs.GetInt("level_player")+1);
            PlayerPrefs.SetInt("no_ads",1);
            AdmobAd.Instance().HideBannerAd();		
        }		
		
    }
	
   void OnPurchaseFailed(int errorCode, string error) {

    }
	
   void OnConsumePurchaseSucceeded(Purchase purchase) {

    }
	
   void OnConsumePurchaseFailed(string error) {
    }
	
   void OnTransactionRestored(string sku) {

    }
	
   void OnRestoreSucceeded() {
    }
	
   void OnRestoreFailed(string error) {
    }
}
