/*
 * Throws a coin upward with random sideways drift under simple gravity for a random lifetime, then
 * tweens it to target, destroys it and calls onDestroy. OnEnable resets velocity, timer and
 * lifetime, so each activation starts a fresh throw.
 */
using DG.Tweening;
using UnityEngine;

public class CoinMovement : MonoBehaviour
{
    public Transform target;
    public int Index {get;set;}
    public int ID {get;set;}

    public float start_foce = 10;
    public float speed = 1;

    private Vector3 dir;
    private float timer;
    private float life_time;
    public float randomX = 1;


    public float min_life_time = 0.5f;
    public float max_life_time = 0.6f;

    public float duration = 1;
    public float delay = 0.5f;

    public Ease ease;
    private bool canMove;

    public System.Action onDestroy;

    void OnEnable()
    {
        var x = Random.Range(-randomX, randomX);
        dir = new Vector3(x, start_foce, 0);
        canMove = true;
        timer = 0;
        life_time = Random.Range(min_life_time, max_life_time);
    }

    void Update()
    {
        if (!canMove)
                return;

        // Gravity of 9.8 is scaled by speed, and so is the displacement, so speed compresses the
        // whole arc in time.
        dir.y -= 9.8f * Time.deltaTime * speed;
        transform.position += dir * Time.deltaTime * speed;

        // Clearing canMove halts the arc and keeps the fly-to-target tween from starting more than
        // once.
        if(timer >= life_time)
        {
            canMove = false;
            transform.DOMove(target.position, duration).SetDelay(delay).SetEase(ease).OnComplete(()=>{
                Destroy(gameObject);
                onDestroy?.Invoke();
            });
        }
        timer += Time.deltaTime;
    }
}
