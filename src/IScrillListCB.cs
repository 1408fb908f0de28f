/*
 * Declares two callbacks, each receiving an item index together with its GameObject.
 */
using UnityEngine;

public interface IScrillListCB
{
    void SetItemData(int nItemIndex, GameObject item);

    void OnSelectItem(int nItemIndex, GameObject item);
}
