/*
 * Each click, up to SpawnTimes per enable, spawns a burst of count coins at the click point, one
 * every speed seconds. Bursts are numbered by spawnID and destroyedCounts tallies arrivals per
 * burst, driving callbacks for burst start, first coin arrived and last coin arrived. After the
 * final burst's last coin, the spawner deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CoinSpawner : MonoBehaviour, IPointerClickHandler
{
    public GameObject coin_prefab;
    public Transform coin_root;
    
    public int count = 10;
    public float speed = 0.1f;

    public int SpawnTimes = 10;

    int spawnID;
    public System.Action<int> OnSpawnStart;
    public System.Action<int> OnFirstCoinDestroy;
    public System.Action<int> OnLastCoinDestroy;

    /// <summary>
    /// Per-burst count of coins that finished; cleared on enable with the burst numbering.
    /// </summary>
    Dictionary<int, int> destroyedCounts = new Dictionary<int, int>();
    void OnEnable()
    {
        spawnID = 0;
        destroyedCounts.Clear();
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        if(spawnID >= SpawnTimes )
        {
            return;
        }
        spawnID += 1;
        // Bursts are numbered from 1, so the final burst has ID equal to SpawnTimes.
        destroyedCounts[spawnID] = 0;

        OnSpawnStart?.Invoke(spawnID);
        var pos =  eventData.pressEventCamera.ScreenToWorldPoint(eventData.position);
        StartCoroutine(Play(pos));
    }
    #endregion

    IEnumerator Play(Vector3 pos)
    {
        pos.z = 0;
        // The ID is captured at start, so later clicks raising spawnID do not move this burst's
        // coins to another tally.
        var id = spawnID;
        for (int i = 0; i < count; i++)
        {
            var coinObj = Instantiate(coin_prefab, coin_root);
            var coin = coinObj.GetComponent<CoinMovement>();
            coin.Index = i;
            coin.ID = id;
            coin.onDestroy = delegate
            {
                destroyedCounts[coin.ID]++;
                // With count 10, the 1st arrival fires OnFirstCoinDestroy and the 10th fires
                // OnLastCoinDestroy.
                if(destroyedCounts[coin.ID] == 1)
                {
                    OnFirstCoinDestroy?.Invoke(coin.ID);
                }
                if(destroyedCounts[coin.ID] == count)
                {
                    OnLastCoinDestroy?.Invoke(coin.ID);
                    if(coin.ID == SpawnTimes)
                    {
                        gameObject.SetActive(false);
                    }
                    print(coin.ID);
                }
                // The callback is dropped after its single use.
                coin.onDestroy = null;
            };
            coinObj.transform.position = pos;
            coinObj.gameObject.SetActive(true);
            yield return new WaitForSeconds(speed);
        }
    }
}
