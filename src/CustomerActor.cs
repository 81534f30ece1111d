/*
 * Regular shopper that walks from its current point to the last one at moveSpeed units per second
 * and is destroyed on arrival; one already past the end is destroyed after 0.1s.
 */
using UnityEngine;
using DG.Tweening;

public class CustomerActor : Actor
{
    public override void SetData(Customer customer, ActorFactory factory)
    {
        base.SetData(customer, factory);
        if (customer.nextIndex >= factory.posTrans.Count)
        {
            DoAction(DestroyActor, 0.1f);
            return;
        }

        MoveToIndex(factory.posTrans.Count - 1, customer.moveSpeed).OnComplete(DestroyActor).SetSpeedBased();
    }
}
