/*
 * Holds the persisted list of shops. Init adds a first shop when the list is empty and then
 * initialises every shop, and Update passes the elapsed time to each shop. CurShop reads index 0,
 * since currentShopIndex starts at 0 and nothing in the class assigns it.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class World : SerializableObject
{
    private int currentShopIndex = 0;
    [Serialize("shops")]
    public readonly CollectionProperty<ShopRoom> shops = new CollectionProperty<ShopRoom>();

    public World(){ }

    public World(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public ShopRoom CurShop => shops[currentShopIndex];

    public void Init()
    {
        // Guarantees the list has an element for CurShop to read.
        if(shops.Count == 0)
        {
            ShopRoom shopRoom = new ShopRoom();
            shops.Add(shopRoom);
        }

        foreach (var item in shops)
        {
            item.Init();
        }
    }

    public void Update(float deltaTime)
    {
        foreach (var item in shops)
        {
            item.Update(deltaTime);
        }
    }
}
