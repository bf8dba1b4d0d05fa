/*
 * Connects the game to Unity IAP and reports store results back to manager objects through
 * SendMessage. InitializePurchasing registers the default catalog's products and passes itself to
 * UnityPurchasing as the listener. OnInitialized stores the controller and extension provider, and
 * IsInitialized checks them before any purchase or restore. Purchases go through BuyProductID, and
 * their results arrive in ProcessPurchase or OnPurchaseFailed. Message names and arguments come
 * from Master.BaseData.InputDataList, and Master.UseIAP flags tell the game when setup has
 * finished.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class csIAP : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Counts failed initialization attempts, which caps the retries in OnInitializeFailed.
    /// </summary>
    int count = 0;
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Init()
    {
        // Starts Init_Co by name, so the method must stay a coroutine on this component.
        StartCoroutine("Init_Co");
    }

    IEnumerator Init_Co()
    {
        int i = 0;
		do
        {
            i++;
		}
        while (i < 3);
        // Marks IAP start without contacting the store, after a three-step count and before
        // yielding once.
        Master.UseIAP.isStart = true;
        yield return null;
    }

    /// <summary>
    /// Accepts a trimmed string only if its length is a multiple of four and its characters are
    /// digits, characters between 'A' and 'z', '+' or '/', followed by an optional trailing run of
    /// '='. After the first '=', every later character must also be '=', and num2 limits that run
    /// to three, so "QQ==" passes and "QQ=A" fails.
    /// </summary>
    public bool IsBase64String(string s)
    {
        s = s.Trim();
        if (s.Length % 4 != 0)
        {
            return false;
        }
        int num = 0;
        bool flag = false;
        int num2 = 1;
        num = 0;
        while (num < s.Length)
        {
            char c = s[num];
            if (flag)
            {
                if (c != '=')
                {
                    return false;
                }
                num2++;
                if (num2 > 3)
                {
                    return false;
                }
            }
            else if (c < 'A' || c > 'z')
            {
                if (c < '0' || c > '9')
                {
                    if (c == '=')
                    {
                        flag = true;
                    }
                    else if (c != '+' && c != '/')
                    {
                        return false;
                    }
                }
            }
            num++;
        }
        return true;
    }

    /// <summary>
    /// Does nothing once initialization has succeeded. Otherwise it adds every catalog product,
    /// with its per-store IDs when it has any, and the outcome arrives later in OnInitialized or
    /// OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized()) // 스토어 컨트롤러, 익스텐션 제공자
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); // 표준 IAP 모듈
        var catalog = ProductCatalog.LoadDefaultCatalog();

        foreach (var product in catalog.allProducts)
        {
            if (product.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in product.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
                builder.AddProduct(product.id, product.type, ids);
            }
            else
            {
                builder.AddProduct(product.id, product.type);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // uIAP가 제품을 구매할 준비가 되었는지 확인
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) // 초기화 성공시
    {
        Master.UseIAP.isReady = true;
        // 컨트롤러, 익스텐션 저장
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Fills row 9 of the catalog table with an entry from the base data list in column 0 and
        // the first store product's localized price text in column 1.
        Master.UseIAP.catalogs[9, 0] = Master.BaseData.InputDataList[25];
        Master.UseIAP.catalogs[9, 1] = controller.products.all[0].metadata.localizedPriceString;
        Master.UseIAP.isStart = true;
    }

    void OnDeferred(Product item)
    {
    }

    public void OnInitializeFailed(InitializationFailureReason error) // 초기화 실패
    {
        // Each failure raises the count. The first and second failures retry, and the third only
        // sets isStart, so the game goes on without a ready store.
        count++;
        if (count < 3)
        {
            InitializePurchasing();
            return;
        }
        Master.UseIAP.isStart = true;
    }

    public void BuyNonConsumable() // 구독 구매
    {
        // Finds the catalog row by passing a base-data name through GetSafeMatch, then buys the
        // product ID held in column 0 of that row.
        BuyProductID(Master.UseIAP.catalogs[Master.SafeData.GetSafeMatch(Master.BaseData.GetName(99)), 0]);
    }

    /// <summary>
    /// Starts a purchase only when the store is initialized and the product exists and is
    /// available. Every other case sends the same message and argument as ProcessPurchase.
    /// </summary>
    void BuyProductID(string productId)
    {
        // 초기화 여부 확인
        if (IsInitialized())
        {
            // productId에 해당하는 product를 찾는다.
            Product product = m_StoreController.products.WithID(productId);
            // productId로 찾은 품목이 있고, availableToPurchase가 true (구매 가능한 상태)
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                csManager.obj_this.SendMessage(Master.BaseData.InputDataList[27], Master.BaseData.InputDataList[31]);
            }
        }
        // 초기화에 실패한 경우
        else
        {
            csManager.obj_this.SendMessage(Master.BaseData.InputDataList[27], Master.BaseData.InputDataList[31]);
        }
    }

    public void BuyConsumable() // 소모품 구매
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(Master.BaseData.InputDataList[40]);
    }

    public void RestorePurchases() // 구매 복구
    {
        if (!IsInitialized()) // 초기화 여부 확인
        {
            return;
        }

        // Only Apple players restore through the App Store extension, and every other platform
        // reports FAIL at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>(); // 익스텐션 가져옴
            apple.RestoreTransactions((result) =>
            {
                // resoration을 iOS에서 처리해야하므로, StoreKit에서 제품을 다시 전달받을 때 까지 대기, 지연된 구매의 경우 응답이 계속 업데이트되기 때문에 _RestorePurchases가 몇 번이고 callback이 발생할 수 있다.
                if (result == true)
                {
                    csManager.obj_uiboss.SendMessage("OkRestore", "PASS");
                }
                else
                {
                    csManager.obj_uiboss.SendMessage("OkRestore", "FAIL");
                }
            });
        }
        else
        {
            csManager.obj_uiboss.SendMessage("OkRestore", "FAIL");
        }
    }
    /// <summary>
    /// Returning Complete tells Unity IAP the transaction is finished, so it is not kept pending
    /// and redelivered.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        csManager.obj_this.SendMessage(Master.BaseData.InputDataList[27], Master.BaseData.InputDataList[31]);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) // 구매 실패시 호출
    {
        // The consumable's ID gets its own message name. For other products, a failure reason
        // whose name equals list entry 28 gets argument 30, and any other reason gets argument 31.
        if (product.definition.id == Master.BaseData.InputDataList[40])
        {
            csManager.obj_this.SendMessage(Master.BaseData.InputDataList[41], Master.BaseData.InputDataList[31]);
        }
        else if (failureReason.ToString() == Master.BaseData.InputDataList[28])
        {
            csManager.obj_this.SendMessage(Master.BaseData.InputDataList[27], Master.BaseData.InputDataList[30]);
        }
        else
        {
            csManager.obj_this.SendMessage(Master.BaseData.InputDataList[27], Master.BaseData.InputDataList[31]);
        }
    }

    private string convertBase64(string baseStr)
    {
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(baseStr));
    }

    private string deconvertBase64(string baseStr)
    {
        // FromBase64String throws FormatException when the input is not valid Base64.
        byte[] newBytes = Convert.FromBase64String(baseStr);
        return System.Text.Encoding.UTF8.GetString(newBytes);
    }
}
