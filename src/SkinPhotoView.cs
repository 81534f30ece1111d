/*
 * Shows one skin photo as a card that flips between two faces. The card lists the skins in the
 * photo, colored by whether each is owned, and each skin name opens the DIY shop. Opened with no
 * view data, which is how the album entry opens it, the window adds the next photo with the
 * current time, or shows the last one if all are collected. It then animates away on close. Opened
 * with a SkinPhotoData, it simply shows that photo. isFlipping and state coordinate the two-stage
 * scale tweens.
 */
using Dorrimex.Binding;
using Dorrimex.Extension;
using Dorrimex.MVC;
using Dorrimex.Util;

using DG.Tweening;

using TouchScript.Gestures;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinPhotoView : UIWindow
{
    public GameObject state0;
    public GameObject state1;
    public Image image;
    public Text text_lab;
    public Text name_lab;
    public Text time_lab;
    public Text btn_lab;

    public Text buttom_lab;

    public Transform name_root;
    public Transform title_root;

    int state = 0;
    bool isFlipping = false;
    SkinPhotoData photoData;
    bool openedFromEntry;
    [Inject]
    SkinPhotoComponent photoComponent { get; set; }

    [Inject]
    AvatarComponent avatarComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Kills leftover tweens and resets to the front face, state0 at full scale and state1
        // flattened, so a window closed mid-flip reopens cleanly.
        isFlipping = false;
        state0.transform.DOKill();
        state1.transform.DOKill();
        state0.transform.localScale = Vector3.one;
        state1.transform.localScale = new Vector3(0, 1, 1);
        state = 0;
    }

    public override void OnShow()
    {
        base.OnShow();

        openedFromEntry = false;

        if (ViewData == null)
        {
           var photos = photoComponent.GetPhotos();

            if(photos.Length == GetConfig<GameConfig.SkinPhotoInfoCfg>().Count)
            {
                photoData = photos[photos.Length - 1];
            }
            else
            {
                // The new photo's ID is the next number after those already held. With 4 photos,
                // it gets ID 5.
                photoData = new SkinPhotoData() {ID = photos.Length + 1, time = TimeManager.Now };
                photoComponent.AddPhoto(photoData);
            }

            btn_lab.SetTerm("UI/ShopPhoto_Store");
            buttom_lab.enabled = true;

            // Recorded so that Close plays the fly-away animation only for photos opened this way.
            openedFromEntry = true;
            Dorrimex.Analysis.AnalysisManager.Instance.Event("Album", "Type", photoData.ID,"State", "Show");
        }
        else
        {
            photoData = ViewData as SkinPhotoData;
            btn_lab.SetTerm("UI/Confirm");
            buttom_lab.enabled = false;
        }


        UpdateView();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        UpdateView();
    }

    public override void Close()
    {
        if (openedFromEntry)
        {
            transform.DOScale(Vector3.zero, 0.5f);
            // The window shrinks and moves toward (-300, 600) over 0.5 seconds. base.Close runs
            // only once the move finishes.
            transform.DOLocalMove(new Vector3(-300, 600f, 0), 0.5f).onComplete = () =>
            {
                base.Close();
            };


        }
        else
        {
            base.Close();
        }
    }


    void UpdateView()
    {
        if (photoData == null)
            return;

        image.sprite = LoadAsset<Sprite>(photoData.Vo.spritePath);
        var nameTexts =  name_root.GetChilds<Text>();
        var titleTexts = title_root.GetChilds<Text>();
        // Each name label is matched by index to photoData.Vo.skins, so the photo needs at least
        // as many skins as name_root has Text children. Skins with no avatar data leave their
        // labels unchanged.
        for (int i = 0; i < nameTexts.Count; i++)
        {
            // id is declared inside the loop, so each click listener captures its own skin id.
            int id = photoData.Vo.skins[i];
            var avatarData = avatarComponent.GetAvatarData(id);
            if (avatarData == null) continue;
            titleTexts[i].SetTerm("UI/SkinPhoto_" + avatarData.Type);
            nameTexts[i].SetTerm(avatarData.Vo.name_Keys ,avatarData.Vo.Name);
            bool own = avatarData.state.Value == AvatarData.State.Owned;
            nameTexts[i].color = own ? Color.green : Color.red ;

            var trigger = nameTexts[i].transform.GetOrAddComponent<EventTrigger>();
            // Clearing first keeps repeated redraws from stacking duplicate click handlers on the
            // same label.
            trigger.triggers.Clear();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick, callback = new EventTrigger.TriggerEvent() };
            entry.callback.AddListener((data) => OnClickSkinName(id));
            trigger.triggers.Add(entry);
        }



        text_lab.SetTerm(photoData.Vo.textID, photoData.Vo.textID);
        name_lab.text = photoData.Vo.name;
        time_lab.text = photoData.time.ToShortDateString();
    }

    private void OnClickSkinName(int id)
    {
        var panel = UIManager.Instance.ShowView(WindowType.DIY_Shop, null) as UIPanel;
        if(panel)
        {
            // Opens the DIY shop on the child panel named after the clicked avatar's type.
            panel.SetChildPanel(avatarComponent.GetAvatarData(id).Type.ToString());
        }
    }

    public void LinkToAvatarView()
    {
        int[] skins = photoData.Vo.skins;

        // Passes the photo's skin ids as the DIY shop's view data.
        UIManager.Instance.ShowView(WindowType.DIY_Shop ,skins);

    }

    public void Flip()
    {

        // Clicks during a flip are ignored until the second tween clears the flag.
        if (isFlipping) return;

        isFlipping = true;

        // Each flip squashes the visible face to zero width, then widens the other face, for 0.2
        // seconds per stage and 0.4 seconds in total. state changes at once so that the next flip
        // goes the other way.
        if (state == 0)
        {
            state = 1;
            state0.transform.DOScaleX(0, 0.2f).onComplete = () =>
            {
                state1.transform.DOScaleX(1f, 0.2f).onComplete = () =>
                {
                    isFlipping = false;
                };
            };
        }
        else
        {
            state = 0;
            state1.transform.DOScaleX(0, 0.2f).onComplete = () =>
            {
                state0.transform.DOScaleX(1f, 0.2f).onComplete = () =>
                {
                    isFlipping = false;
                };
            };


        }
    }

}
