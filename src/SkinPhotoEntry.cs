/*
 * Controls the album-entry icon. It is hidden on enable and revealed by OpenEntry only while
 * uncollected photos remain, and that call also stops delayAction and logs the next photo number.
 * OpenPhoto opens the photo window with no view data, which makes that window add a new photo. It
 * then runs delayAction and hides the icon again.
 */
using UnityEngine;

public class SkinPhotoEntry : GameBehaviour
{
    public GameObject obj;
    public DelayAction delayAction;

    [Inject]
    SkinPhotoComponent photoComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();

        obj.SetActive(false);
    }

    public void OpenEntry()
    {
        // Once the photo count equals the config count, every photo is collected and the entry
        // stays hidden.
        if (photoComponent.GetPhotos().Length == GetConfig<GameConfig.SkinPhotoInfoCfg>().Count)
        {
            return;
        }

        obj.SetActive(true);
        delayAction.StopAction();
        Dorrimex.Analysis.AnalysisManager.Instance.Event("Album", "Type", photoComponent.GetPhotos().Length + 1, "State", "Ready");
    }

    public void OpenPhoto()
    {
        UIManager.Instance.ShowView(WindowType.SkinPhoto, null);
        delayAction.DoAction();
        obj.SetActive(false);
    }

}
