/*
 * Copies the data held by a PaymentsManager into public serialized fields so it can be inspected
 * on this component. Each public Get method takes one independent snapshot and can be called in
 * any order. Every one of them does nothing if no manager is set. Only GetAllChildPayments,
 * GetAllParentPayments and GetSceneBehaviour read an input, either paymentId or sceneId.
 * ProductDebug and PopUpPaymentsConfigDebug are plain serializable holders that give products and
 * pop-up entries a viewable shape.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// One pop-up entry, keeping the pop-up key beside its payment ids, because the source dictionary
/// stores only the ids as values.
/// </summary>
[System.Serializable]
public class PopUpPaymentsConfigDebug
{
	public string popUpId;
	public string[] paymentsIds;
}

[System.Serializable]
public class ProductDebug
{ 
	
	public string productId;
	public string title;
	public string price;
	public string description;
	public string currencyCode;
	public string formattedPrice;
	
	/// <summary>
	/// A null product leaves every field null instead of throwing.
	/// </summary>
	public ProductDebug (Prime31.IAPProduct iapProduct)
	{ 
		if (iapProduct != null)
		{
			productId = iapProduct.productId;
			title = iapProduct.title;
			price = iapProduct.price;
			description = iapProduct.description;
			currencyCode = iapProduct.currencyCode;
			formattedPrice = iapProduct.formattedPrice;

		}
	}
}

public class PaymentsManagerDebug : MonoBehaviour 
{
    /// <summary>
    /// Read by every Get method; if left empty, Start looks for one on the same GameObject.
    /// </summary>
    [RedNull]
    public PaymentsManager paymentsManager;

    public string paymentId;
    public string testABConfigId;
    public string sceneId;
    
    public PaymentConfigItem[] paymentsDictDebug;
    public PaymentHierarchyItem[] hierarchyDictDebug;
    public PopUpPaymentsConfigDebug[] popUpPaymentsConfigDictDebug;
    public string[] allChildPaymentsFromPaymentId;
    public string[] allParentsPaymentsFromPaymentId;
    public ABTestConfigItem abTestConfigItem;
    public SceneBehaviourLockConfig sceneBehaviour;

	void Start () 
    {
        // A manager assigned by hand is kept, and GetComponent is used only as a fallback.
        if (paymentsManager == null)
        {
            paymentsManager = GetComponent<PaymentsManager>();
        }
	}


    public void GetPayments()
    { 
        if (paymentsManager == null)
        {
            return;
        }

        // If the manager returns null, the previous snapshot stays unchanged.
        Dictionary<string, PaymentConfigItem> dict = paymentsManager.GetPaymentsConfigDict();
        if (dict != null)
        {
            // The array is sized to the entry count, and values fill it in the dictionary's
            // enumeration order with the keys dropped; three entries give slots 0, 1 and 2.
            paymentsDictDebug = new PaymentConfigItem[dict.Keys.Count];
            int ct = 0;
            foreach(var key in dict.Keys)
            { 
                paymentsDictDebug[ct] = dict[key];
                ct++;
            }
        }
    }
    
    public void GetHierarchy()
    { 
        if (paymentsManager == null)
        {
            return;
        }
        
        Dictionary<string, PaymentHierarchyItem> dict = paymentsManager.GetPaymentsHierarchyDict();
        if (dict != null)
        {
            hierarchyDictDebug = new PaymentHierarchyItem[dict.Keys.Count];
            int ct = 0;
            foreach(var key in dict.Keys)
            { 
                hierarchyDictDebug[ct] = dict[key];
                ct++;
            }
        }
    }
    
    public void GetPopUpsPaymentConfig()
    { 
        if (paymentsManager == null)
        {
            return;
        }
        
        Dictionary<string, string[]> dict = paymentsManager.GetPopUpPaymentsConfigDict();
        if (dict != null)
        {
            // Each key becomes popUpId and its string array becomes paymentsIds, so no pairing is
            // lost when the dictionary is flattened.
            popUpPaymentsConfigDictDebug = new PopUpPaymentsConfigDebug[dict.Keys.Count];
            int ct = 0;
            foreach(var key in dict.Keys)
            { 
                PopUpPaymentsConfigDebug debug = new PopUpPaymentsConfigDebug();
                popUpPaymentsConfigDictDebug[ct] = debug;
                debug.popUpId =  key;
                debug.paymentsIds = dict[key];
                ct++;
            }
        }
    }
    
    public void GetAllChildPayments()
    { 
        if (paymentsManager == null)
        {
            return;
        }
        
        // Uses whatever paymentId holds at call time, so set it before calling; the same applies
        // to GetAllParentPayments.
        allChildPaymentsFromPaymentId = paymentsManager.GetAllChildPaymentIds(paymentId);
    }
    
    public void GetAllParentPayments()
    { 
        if (paymentsManager == null)
        {
            return;
        }
        
        allParentsPaymentsFromPaymentId = paymentsManager.GetAllParentsPaymentIds(paymentId);
    }

    public void GetSceneBehaviour()
    {
        if (paymentsManager == null)
        {
            return;
        }

        // Uses sceneId as it is when called.
        sceneBehaviour = paymentsManager.GetSceneBehaviourAfterExpireConfig(sceneId);
    }
}
