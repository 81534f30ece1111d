/*
 * Base for shoppers in the scene. SetData places the actor, spawns its visual model from
 * customer.actorId and fades it in. MoveToIndex then drives it along the factory's point list with
 * a DOTween path whose setter routes every step through Move. As each waypoint passes,
 * OnPointChanged advances customer.nextIndex, collects goods from the shelf mapped to that point
 * and checks out at the second-to-last point. The customer, factory and model references are
 * shared with subclasses and cleared in OnDespawn, so SetData must run before any movement or buff
 * refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System;

public class Actor : GameBehaviour
{
    public Transform actorRoot;
    public GameObject speedEffect;
    public GameObject heartEffect;
    public Sprite blasketState;
    public Transform topRoot;
    public Action onDespawn { get; set; }


    public static float GlobalSpeed { get; set; } = 1.0f;
    protected override bool ListenEventOnlyActive => true;
    protected ActorFactory factory;

    public Customer customer { get; set; }
    public int PosIndex => customer.nextIndex;

    [Inject]
    private StateModel StateModel { get; set; }

    public ActorModel model;

    public virtual void SetData(Customer customer, ActorFactory factory)
    {
        this.factory = factory;
        this.customer = customer;
        
        transform.position = customer.Pos;
        // Starts mirrored; Move later sets scale x to 1 when heading toward negative x.
        transform.localScale = new Vector3(-1, 1, 1);
    
        ProfilerSample.BeginSample("Spawn Actors");
        // When the spawn returns nothing, the model setup is skipped and model stays unassigned.
        var go = Spawn($"Prefabs/Scene/Actors/{customer.actorId}", actorRoot);
        ProfilerSample.EndSample();
        if(go)
        {
            model = go.GetComponent<ActorModel>();
            model.transform.localPosition = Vector3.zero;
            // Animation rate follows walking speed: moveSpeed 2 plays it twice as fast.
            model.animator.speed = customer.moveSpeed;

            model.blasket.sprite = SpriteConfig.Instance.GetBlasketSprite(customer);

            if(model.TopPos)
            {
                topRoot.position = model.TopPos.position;
            }

            UpdateBlasket();

            ProfilerSample.BeginSample("GetComponentsInChildren");
            var targetSprites = model.GetComponentsInChildren<SpriteRenderer>();
            ProfilerSample.EndSample();

            ProfilerSample.BeginSample("DOFade Actors");
            foreach (var targetSprite in targetSprites)
            {
                // Each sprite starts transparent and fades in, timed by speed: at moveSpeed 2 the
                // fade lasts 0.25s after a 0.15s delay.
                targetSprite.color = new Color(targetSprite.color.r, targetSprite.color.g, targetSprite.color.b, 0);
                targetSprite.DOFade(1, 0.5f / customer.moveSpeed).SetDelay(0.3f / customer.moveSpeed);
            }
            ProfilerSample.EndSample();
        }

        UpdateEffect();
    }

    void Reset ()
    {
        onCheckOut = null;
        factory = null;
        customer = null;
    }

    public Tweener MoveToIndex(int index, float speed)
    {
        ProfilerSample.BeginSample("MoveToIndex Customer");
        var pathTrans = new List<Vector3>();
        // The path runs from the next unvisited point up to index inclusive; nextIndex 3 and index
        // 8 give points 3 to 8.
        for (int i = customer.nextIndex; i < index + 1; i++)
        {
            pathTrans.Add(factory.posTrans[i].position);
        }

        var startIndex = customer.nextIndex;
        ProfilerSample.BeginSample("Kill DOTween");
        // Kills any running tween on this transform, so a new path replaces the current walk
        // instead of stacking on it.
        DOTween.Kill(transform);
        ProfilerSample.EndSample();

        ProfilerSample.BeginSample("DOPath Customer");
        var tween = transform.DOPath(pathTrans.ToArray(), speed, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.InOutSine);
        ProfilerSample.EndSample();

        // Waypoint 0 is ignored; waypoint i maps back to point i - 1 + startIndex, so with
        // startIndex 3 the first reached waypoint reports point 3.
        tween.onWaypointChange = (i) =>
        {
            if (i > 0)
            {
                OnPointChanged(i - 1 + startIndex);
            }
        };
        // Each frame's target is applied as a delta through Move, which also shifts depth, flips
        // facing and stores customer.Pos.
        tween.setter = (v) =>
        {
            Move(v - transform.position);
        };
        ProfilerSample.EndSample();
        return tween;
    }

    protected virtual void OnPointChanged(int index)
    {   
        customer.nextIndex = index + 1;

        // posID is read with posTrans indices; a negative entry means no shelf at that point.
        var typeId = factory.posID[index];
        if (typeId >= 0)
        {
            TakeGoodsFromShelf(typeId);
        }

        // With the default posID of length 9, point 7 triggers checkout, after shelf 5 at that
        // same point has been visited.
        if(index == factory.posID.Length - 2)
        {
            CheckOut();
        }
    }

    public void Move(Vector3 dir)
    {
        var pos = transform.position + dir;
        // Depth drops by moveSpeed/100 on every call, e.g. 0.02 per step at moveSpeed 2.
        pos.z -= customer.moveSpeed / 100;
        transform.position = pos;
       
        customer.Pos = transform.position;
        if(dir.x < 0)
            transform.localScale = Vector3.one;
        else
            transform.localScale = new Vector3(-1, 1, 1);
    }

    protected void UpdateBlasket()
    {
        if (!model)
            return;
        ProfilerSample.BeginSample("UpdateBlasket");
        if (customer.goods.Count > 0)
        {
            model.stateSprite.sprite = blasketState;
            model.stateSprite.enabled = true;
        }
        else
        {
            model.stateSprite.enabled = false;
        }
        ProfilerSample.EndSample();
    }

    [ListenAllEvent(typeof(BuffEvent))]
    protected void UpdateEffect()
    {
        ProfilerSample.BeginSample("UpdateEffect");
        // Needs factory from SetData; speedEffect shows while any SpeedMultiplied buff exists,
        // heartEffect while buff 4 exists.
        var buffComponent = factory.shopRoom.GetComponent<BuffComponent>();
        var speedBuf =  buffComponent.GetBuffsByType(BuffType.SpeedMultiplied);
        speedEffect.gameObject.SetActive(speedBuf.Count > 0);

        bool hasCustomerCombo = buffComponent.GetBuff(4) != null;

        if (heartEffect)
        {
            heartEffect.SetActive(hasCustomerCombo);
        }
        ProfilerSample.EndSample();
    }

    protected void TakeGoodsFromShelf(int id)
    {
        var shopCp = factory.shopRoom.GetComponent<ShopComponent>();
        var shelf = shopCp.GetShelfByPos(id);
        if (shelf == null)
            return;

        // Advance-quality shelves give nothing unless the shop holds the AdvanceShelf buff.
        if(shelf.quality == QualityType.Advance && !factory.shopRoom.GetComponent<BuffComponent>().HasBuff(BuffType.AdvanceShelf))
        {
            return;
        }

        var tookGoods = false;
        foreach(var slot in shelf.shelfSlots)
        {
            if (slot.isLock == true)
                continue;

            if (slot.element.Value == null )
                continue;

            // Locked and empty slots are skipped and each element is added only once, so
            // revisiting a shelf adds nothing new.
            if(!customer.goods.Contains(slot.element.Value))
            {
                customer.goods.Add(slot.element.Value);
                tookGoods = true;
            }
        }

        if(tookGoods)
        {
            UpdateBlasket();
        }
    }

    public event Action onCheckOut;

    protected virtual void CheckOut()
    {
        // The shop processes the customer before onCheckOut listeners run.
        factory.shopRoom.GetComponent<ShopComponent>().CheckOut(customer);
        onCheckOut?.Invoke();
    }

    protected virtual void DestroyActor()
    {
        factory.Actors.Remove(this);
        DeSpawn(gameObject);
    }

    public override void OnDespawn()
    {
        base.OnDespawn();
        // Reset drops onCheckOut subscribers and the customer and factory references, so a reused
        // actor needs SetData again.
        Reset();

        if (model)
        {
            DeSpawn(model.gameObject);
            model = null;
        }
        // onDespawn fires once for this despawn and is then cleared.
        onDespawn?.Invoke();
        onDespawn = null;
    }
}
