/*
 * Spawns customer actors as prefabs and builds their Customer data: each new customer starts at
 * spwnPos with a random basket and a guest type chosen by weighted random from the guest config.
 * Awake publishes the static Instance and totals the weights, so it must run before any spawn.
 * AddActor, run on OnAddCustomer, registers the actor in Actors; AddGameCustomer does not.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActorFactory : GameBehaviour
{
    private List<Actor> actors = new List<Actor>();
    public List<Actor> Actors => actors;
    public List<Transform> posTrans;
    /// <summary>
    /// Shelf position for each path point, read with the same indices as posTrans; -1 marks points
    /// without a shelf.
    /// </summary>
    public int[] posID = new int[] { -1, 0, 1, 2, -1, 3, 4, 5, -1 };
    public Transform spwnPos;

    public static ActorFactory Instance { get; private set; }

    [Inject]
    public ShopRoom shopRoom { get; set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        guestCfg = GetConfig<GameConfig.GuestVauleCfg>();
        maxRate = guestCfg.Sum(a => a.RefreshPro);
    }

    private GameConfig.GuestVauleCfg guestCfg;
    private float maxRate;

    [ListenEventType(GameEvent.OnAddCustomer)]
    public CustomerActor AddActor()
    {
        var customer = CreateCustomer();
        var go = Spawn($"Prefabs/Scene/Actors/Customer", transform);
        var actorCp = go.GetComponent<CustomerActor>();
        // Registered before SetData so the list already holds the actor while it starts moving.
        actors.Add(actorCp);

        actorCp.SetData(customer, this);

        return actorCp;
    }

    public GameCustomer AddGameCustomer(int lv)
    {
        var go = Spawn($"Prefabs/Scene/Actors/GameCustomer", transform);
        var actorCp = go.GetComponent<GameCustomer>();
        var customer = CreateCustomer();

        actorCp.SetData(customer, this);
        actorCp.SetTargetSnack(lv);

        return actorCp;
    }

    public Customer CreateCustomer()
    {
        Customer customer = new Customer();
        InitCustomer(customer);
        return customer;
    }


    void InitCustomer (Customer customer)
    {
        customer.Pos = spwnPos.position;
        customer.blasketId = UnityEngine.Random.Range(0, SpriteConfig.Instance.blaskets.Length);
        var guestData = GetRandomGuest();
        // Without a picked guest, actorId and moveSpeed keep their default values.
        if(guestData != null)
        {
            customer.actorId = guestData.id;
            customer.moveSpeed = UnityEngine.Random.Range(customer.Vo.MinSpeed, customer.Vo.MaxSpeed);
        }
    }

    GameConfig.GuestVaule GetRandomGuest ()
    {
        // Weighted pick: with weights 3 and 1, maxRate is 4; a roll of 3.5 fails the first entry,
        // drops to 0.5 and selects the second. Returns null if no entry catches the roll.
        float rate = UnityEngine.Random.Range(0, maxRate);
        GameConfig.GuestVaule guestData = null;
        foreach (var guest in guestCfg)
        {
            if(rate < guest.RefreshPro)
            {
                guestData = guest;
                break;
            }
            rate -= guest.RefreshPro;
        }
        return guestData;
    }

   
}
