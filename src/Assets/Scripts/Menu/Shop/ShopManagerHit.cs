/*
 * Hit-sound shop. After base setup, each panel's ShopPanelSE gets the id of the data at the same
 * index, so panels and datas must line up in order.
 */
using System.Linq;
using UnityEngine;
using Lordetra.Shop;

public class ShopManagerHit : ShopManager
{
    [Header("Data")]
    [SerializeField] private ShopDataHit[] datas = default;

    public override void Init()
    {
        base.Init();

        var sePanel = panels.Select(p => p.GetComponent<ShopPanelSE>()).ToArray();
        for (int i = 0; i < datas.Length; i++)
        {
            sePanel[i].SetupSe(datas[i].id);
        }
    }

    protected override ShopData[] GetDatasHandler() => datas;
}
