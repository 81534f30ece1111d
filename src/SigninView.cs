/*
 * Drives the sign-in window, made of one SigninItemView per day found under items_root. It redraws
 * all days whenever the signed-in count changes or the window refreshes. The sign-in button plays
 * an effect on the day being claimed and then signs in. The window cannot be closed until today's
 * sign-in is done.
 */
using Dorrimex.MVC;
using GameConfig;
using UnityEngine;
using UnityEngine.UI;

public class SigninView : UIWindow
{
    public Transform items_root;

    public Text des_text;

    public Button signin_btn;
    public Button close_btn;
    SigninItemView[] items;

    [Inject]
    SigninComponent SigninComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();

        // The children are collected once, in hierarchy order. The child at index i is drawn as
        // day i+1.
        items = items_root.GetComponentsInChildren<SigninItemView>();

        signin_btn.onClick.AddListener(OnClickBtn);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // This subscription is paired with the removal in OnDisable, so a hidden window never
        // redraws and never adds a second handler.
        SigninComponent.SignedInCount.OnValueChange += SignedInCount_OnValueChange;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        SigninComponent.SignedInCount.OnValueChange -= SignedInCount_OnValueChange;
    }

    public override void RefreshView()
    {
        base.RefreshView();

        UpdateView();
    }

    private void SignedInCount_OnValueChange(int oldCount, int newCount)
    {
        UpdateView();
    }

    void OnClickBtn()
    {
        var effect = BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.SigninEffect, transform);
        // The signed-in count, read before Signin changes it, is the 0-based index of the day now
        // being claimed. With 2 days signed, the effect lands on items[2], which is day 3.
        int index = SigninComponent.SignedInCount.Value;
        effect.transform.position = items[index].transform.position;
        SigninComponent.Signin();
    }

    public void UpdateView()
    {
        for (int i = 0; i < items.Length; i++)
        {
            SigninItemView view = items[i];
            view.SetData(i + 1, SigninComponent);
        }

        if (SigninComponent.IsSignedIn)
        {
            signin_btn.gameObject.SetActive(false);
            des_text.gameObject.SetActive(true);
            close_btn.gameObject.SetActive(true);
        }
        else
        {
            close_btn.gameObject.SetActive(false);
            signin_btn.gameObject.SetActive(true);
            des_text.gameObject.SetActive(false);
        }

    }

    public override void Close()
    {
        // Closing is ignored until the player has signed in today.
        if (!SigninComponent.IsSignedIn)
            return;
        base.Close();
    }

}
