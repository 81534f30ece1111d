/*
 * Opens url with the platform's default handler when the object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenUrlBtn : MonoBehaviour , IPointerClickHandler
{
    public string url;

    public void OnPointerClick(PointerEventData eventData)
    {
        Application.OpenURL(url);
    }

}
