/*
 * Shows toast messages sent through GameEvent.GameMessage. A string argument is shown as is; a
 * MessageType is translated from its "Message/" localization key, falling back to its name, and
 * formatted with any further arguments. One reusable DOTween sequence then pops the item in, holds
 * it for two seconds and fades it and the text out.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MessageEventView : GameBehaviour
{
    public Text text;
    public Image item;
    Sequence sequence;

    protected override void Start()
    {
        base.Start();
        item.gameObject.SetActive(false);
    }

    [ListenEventType(GameEvent.GameMessage)]
    void OnGetMessage(params object[] args)
    {
        if (args == null || args.Length == 0) return;
        if (args[0] is string)
        {
            text.text = (string) args[0];
        }
        else if (args[0] is MessageType)
        {
            // NoEnoughMoney shows no toast; it opens the menu window and asks it to switch to the
            // coin panel if the window handles SetChildPanel.
            if (args[0].ToString() == "NoEnoughMoney")
            {
                string view = "CoinView";
                var win = UIManager.Instance.ShowView(WindowType.Menu);
                if (!view.IsNullOrEmpty())
                {
                    win.SendMessage("SetChildPanel", view, SendMessageOptions.DontRequireReceiver);
                }

                return;
            }

            string message = LocalizationManager.GetTranslation("Message/" + args[0]) ?? args[0].ToString();
            // Arguments after the first fill the placeholders, so (NoEnoughDiamond, 5) with a
            // translation "Need {0}" shows "Need 5".
            if (args.Length > 1)
            {
                var formatArgs = new object[args.Length - 1];
                for (int i = 1; i < args.Length; i++)
                {
                    formatArgs[i - 1] = args[i];
                }

                message = string.Format(message, formatArgs);
            }

            text.text = message;
        }
        else
        {
            return;
        }


        item.transform.localScale = Vector3.zero;
        if (sequence == null)
        {
            // Built once with auto-kill off so Restart can replay it for later messages; a new
            // message restarts it from the beginning.
            sequence = DOTween.Sequence()
                .SetAutoKill(false)
                .AppendCallback(() =>
                {
                    item.gameObject.SetActive(true);
                    // Alpha is reset to 1 because the previous run faded the item and the text to
                    // 0.
                    item.color = new Color(item.color.r, item.color.g, item.color.b, 1);
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
                })
                .Append(item.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack))
                .AppendInterval(2)
                .Append(item.DOFade(0, 0.5f))
                .Join(text.DOFade(0, 0.5f))
                .AppendCallback(() => { item.gameObject.SetActive(false); });
        }

        sequence.Restart();
    }
}
