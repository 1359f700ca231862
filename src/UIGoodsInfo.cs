/*
 * Component holding a goods name string assigned in the editor.
 */
using UnityEngine;

public class UIGoodsInfo : MonoBehaviour {

    public string goodsName;

}
