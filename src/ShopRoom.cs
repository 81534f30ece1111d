/*
 * A shop entity; after the base components it adds its fixed set of components, which find each
 * other on this entity, as UnLockComponent does when it reads ShopComponent.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class ShopRoom : Entity
{
    public ShopRoom (SerializationInfo info, StreamingContext context) : base(info, context)
    {

    }

    public ShopRoom()
    {
       
    }

    public override void InitComponents()
    {
        base.InitComponents();
        AddComponent<ShopComponent>();
        AddComponent<AvatarComponent>();
        AddComponent<RewardComponent>();
        AddComponent<SigninComponent>();
        AddComponent<TechnologyComponent>();
        AddComponent<UnLockComponent>();
        AddComponent<BuffComponent>();
        AddComponent<IAPComponent>();
        AddComponent<StoreComponent>();
        AddComponent<CompetitorComponent>();
        AddComponent<SkinPhotoComponent>();
    }
}
