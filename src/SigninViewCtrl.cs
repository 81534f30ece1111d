/*
 * Checks once per second, while enabled, whether to open the sign-in window. It opens the window
 * when the player's level is at least 3, a sign-in is due and the main window is current.
 */
using Dorrimex.MVC;

using System.Collections;

using UnityEngine;

public class SigninViewCtrl : UIController
{
    [Inject]
    StateModel StateModel { get; set; }

    [Inject]
    SigninComponent SigninComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();

        StartCoroutine(CheckState());
    }

    IEnumerator CheckState()
    {
        while (true)
        {
            if(StateModel.Level >= 3 && SigninComponent.NeedSignin && UIManager.CurrentWindowType == WindowType.Main)
            {
                ShowWindow(WindowType.Signin);
            }

            yield return new WaitForSeconds (1f);
        }
    }
}
