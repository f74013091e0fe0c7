/*
 * Serializable shop data: a priced, named bundle holds items, each with a type, index and
 * quantity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BundleItem
{
    public BundleItemType Type;
    public int Index;
    public int Quantity;
}

[Serializable]
public class ShopBundle
{
    public int Price;
    public List<BundleItem> Content;
    public string Name;
}
