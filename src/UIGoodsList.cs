/*
 * Keeps pools of inactive UI goods instances keyed by object name, so a container slot can switch
 * the goods it shows without instantiating each time. SetGoodsItem checks the container's first
 * child: it reuses the child if the name matches, and otherwise returns it to the pool through
 * ReturnGoodsItem. GetGoodsItem then takes a pooled instance or loads the prefab from Resources.
 * New instances are renamed to the goods name, which is the key ReturnGoodsItem files them under.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGoodsList : MonoBehaviourSingleton<UIGoodsList> {
    string goodsPath = "Prefab\\UI\\Goods\\";

    /// <summary>
    /// Inactive instances per goods name. A key stays with an empty list once all its instances are
    /// handed out, and GetGoodsItem then instantiates anew.
    /// </summary>
    Dictionary<string, List<GameObject>> goodsList = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 해당 컨테이너에 굿즈를 넣어 준다.
    /// </summary>
    public GameObject SetGoodsItem(GameObject Goods, string goodsName) {

        GameObject returnObj = null;
        bool isCreate = true;

        // Only the first child is compared. A matching name leaves the existing instance in place
        // and skips re-parenting and resetting its transform.
        if (Goods.transform.childCount > 0) {

            returnObj = Goods.transform.GetChild(0).gameObject;

            if (Goods.transform.GetChild(0).gameObject.name != goodsName) {
                ReturnGoodsItem(Goods.transform.GetChild(0).gameObject);
            } else {
                isCreate = false;
            }
        }    

        if (isCreate) {
            returnObj = GetGoodsItem(goodsName);
            returnObj.SetActive(true);
            returnObj.transform.SetParent(Goods.transform);
            returnObj.transform.localPosition = Vector3.zero;
            returnObj.transform.localScale = Vector3.one;
        }

        return returnObj;
    }

    GameObject GetGoodsItem(string goods) {

        if( goodsList.ContainsKey(goods) ) {
            if(goodsList[goods].Count == 0) {

                GameObject goodsObj = Instantiate(Resources.Load<GameObject>(goodsPath + goods));
                goodsObj.name = goods;

                return goodsObj;
            }
            GameObject goodsData = goodsList[goods][0];
            goodsData.SetActive(true);
            goodsList[goods].RemoveAt(0);
            return goodsData;
        }

        GameObject newGoodsObj = Instantiate(Resources.Load<GameObject>(goodsPath + goods));
        newGoodsObj.name = goods;

        return newGoodsObj;

    }

    void ReturnGoodsItem(GameObject goods) {
        goods.SetActive(false);
        goods.transform.SetParent(this.gameObject.transform);

        string goodsName = goods.name;
        if(goodsList.ContainsKey(goodsName)) {
            goodsList[goodsName].Add(goods);
        } else {
            List<GameObject> newList = new List<GameObject>();
            newList.Add(goods);
            goodsList.Add(goodsName, newList);
        }
    }
    
}
