/*
 * Last-seconds warning for the end of the day: the countdown view is shown only while
 * GameModel.DayTimeRemaining is above 0 and at most 5, and it is checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayTimeCounter : GameBehaviour
{
    [Inject]
    GameModel GameModel { get; set; }
    public GameObject view;
    public Text timer_lab;

    private void Update()
    {
        if (GameModel.DayTimeRemaining<=5&&GameModel.DayTimeRemaining>0)
        {
            // Two-digit format, so 3 shows as "03".
            timer_lab.text = GameModel.DayTimeRemaining.ToString("00");
            view.gameObject.SetActive(true);
        }
        else
        {
            view.gameObject.SetActive(false);
        }
    }
}
