/*
 * Opens a mailto link to email with the subject and body filled in, on click or via SendEmail.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SendMailBtn : MonoBehaviour, IPointerClickHandler
{
    public string email;

    public string subject;

    [TextArea]
    public string body;

    public void OnPointerClick(PointerEventData eventData)
    {
        SendEmail();
    }

    public void SendEmail()
    {
        Application.OpenURL("mailto:" + email + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
