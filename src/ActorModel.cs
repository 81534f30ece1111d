/*
 * Exposes an actor prefab's animator, sprites and top anchor to Actor.
 */
using UnityEngine;
using DG.Tweening;

public class ActorModel : MonoBehaviour
{
    public Animator animator;
    public SpriteRenderer blasket;
    public SpriteRenderer stateSprite;
    public Transform TopPos;
}
