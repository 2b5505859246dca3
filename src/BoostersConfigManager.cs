/*
 * Serves booster configuration that is loaded once from the "boosters_config" XML through the game
 * config manager. It resolves product ids and item ids against that config by linear search. Front
 * products are built on first request and then cached. Icons load asynchronously on a coroutine
 * hosted by the UI manager and are reported through a request object that a caller can yield on.
 */
using IxneLix;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoostersConfigManager
{
    /// <summary>
    /// A coroutine yielding on this keeps waiting while _keepWating is true; the loader clears it,
    /// leaving Tex null when the product id is unknown.
    /// </summary>
    public class IconRequest : CustomYieldInstruction
    {
        public bool _keepWating;

        public Texture Tex;

        public override bool keepWaiting
        {
            get
            {
                return this._keepWating;
            }
        }
    }

    private static BoostersConfigManager instance;

    private PBBoostersConfig config;

    private List<PBBoostersProduct> fronts;

    private List<PBBoostersProduct> addSteps;

    /// <summary>
    /// Creates the instance and reads its config on the first access only, so every later access
    /// shares that config.
    /// </summary>
    public static BoostersConfigManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BoostersConfigManager();
                instance.config = AppFacade.Instance.gameConfigManager.GetXmlByName<PBBoostersConfig>("boosters_config");
            }
            return instance;
        }
    }

    public int FrontCount
    {
        get
        {
            return this.config.front.Count;
        }
    }

    public List<PBBoostersProduct> GetProducts()
    {
        return this.config.products;
    }

    public IconRequest GetBoostersIcon(uint productId)
    {
        IconRequest iconRequest = new IconRequest();
        iconRequest._keepWating = true;
        // The coroutine is hosted on the UIManager singleton because this class is not a
        // MonoBehaviour; the caller gets the request back at once and yields on it.
        MonoBehaviourSingle<UIManager>.instance.StartCoroutine(this.LoadBoostersIconAsync(iconRequest, productId));
        return iconRequest;
    }

    private IEnumerator LoadBoostersIconAsync(IconRequest request, uint productId)
    {
        PBBoostersProduct bp = this.GetProduct(productId);
        if (bp == null)
        {
            request._keepWating = false;
            yield break;
        }
        // Tex is set before the flag is cleared, so a waiter resumed by keepWaiting sees the
        // texture; isLoad is not examined.
        MonoBehaviourSingle<UIResMgr>.instance.LoadIcon(bp.icon, delegate(Texture tex, bool isLoad)
        {
            request.Tex = tex;
            request._keepWating = false;
        });
    }

    public PBBoostersProduct GetProduct(uint productId)
    {
        return this.config.products.Find((PBBoostersProduct item) => item.id == productId);
    }

    public List<PBBoostersProduct> GetFrontProducts()
    {
        // Built on the first call only, in config.front order; an id with no matching product adds
        // a null entry to the cached list.
        if (this.fronts == null)
        {
            this.fronts = new List<PBBoostersProduct>();
            for (int i = 0; i < this.config.front.Count; i++)
            {
                PBBoostersProduct product = this.GetProduct(this.config.front[i]);
                this.fronts.Add(product);
            }
        }
        return this.fronts;
    }

    public List<EBoostersType> GetFrontTypes(List<PBBoostersProduct> products)
    {
        // Item types are listed in product-then-item order; entries whose item_id matches no
        // configured item are skipped, and repeated types are kept.
        List<EBoostersType> ebts = new List<EBoostersType>();
        foreach (PBBoostersProduct p in products)
        {
            for (int j = 0; j < p.items.Count; j++)
            {
                PBBoostersItems pbi = p.items[j];
                PBBoostersItem item = this.GetItem(pbi.item_id);
                if (item != null)
                {
                    ebts.Add(item.type);
                }
            }
        }
        return ebts;
    }

    public List<PBBoostersItem> GetItems(List<PBBoostersProduct> products)
    {
        // Uses the same walk as GetFrontTypes but collects the item records themselves.
        List<PBBoostersItem> pbs = new List<PBBoostersItem>();
        foreach (PBBoostersProduct p in products)
        {
            for (int j = 0; j < p.items.Count; j++)
            {
                PBBoostersItems pbi = p.items[j];
                PBBoostersItem item = this.GetItem(pbi.item_id);
                if (item != null)
                {
                    pbs.Add(item);
                }
            }
        }
        return pbs;
    }

    public PBBoostersItem GetItem(uint id)
    {
        foreach (PBBoostersItem item in this.config.items)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public PBBoostersProduct GetAddStepsProducts(int idx)
    {
        if (this.addSteps == null)
        {
            this.addSteps = new List<PBBoostersProduct>();
        }
        List<uint> ids = this.config.add_step;
        // An index past the end is clamped to the last entry; for example, with three ids, idx 5
        // reads ids[2]. idx must be non-negative and add_step non-empty, or ids[idx] throws.
        if (idx >= ids.Count)
        {
            idx = ids.Count - 1;
        }
        uint productId = ids[idx];
        foreach (PBBoostersProduct p in this.config.products)
        {
            if (p.id == productId)
            {
                return p;
            }
        }
        return null;
    }
}
