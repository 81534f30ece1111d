/*
 * Loading screen with a progress bar and a one-time story overlay. Callers set a target with
 * SetProgress, and each fixed step moves the shown value one percent toward it. Start and stop
 * calls bracket the loading. StartStory creates the story panel, and OnStoryFinished hides it and
 * starts the background music that suits the current shop's buffs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoadingView : GameBehaviour
{
    public static LoadingView Instance { get; private set; }
    public Canvas canvas;
    public Slider loadingSlider;
    public GameObject loading_obj;
    public GameObject story_obj;
    /// <summary>
    /// Whole percent values from 0 to 100; displayProgress is the value drawn, and toProgress is
    /// the target.
    /// </summary>
    private int displayProgress;
    private int toProgress;
    private bool isLoading;
    private GameObject story_ins;
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void SetProgress(float value)
    {
        // Converts a 0..1 fraction into whole percent, truncating; 0.456 becomes 45.
        toProgress = (int)(value * 100);
    }

    void Update()
    {

    }
    private void FixedUpdate()
    {
        UpdateProgress();
    }
    private void UpdateProgress()
    {
        if (!isLoading) return;
        if (toProgress > this.displayProgress)
        {
            this.displayProgress++;
            loadingSlider.value = displayProgress / 100.0f;
        }
        else
        {
            this.displayProgress = toProgress;
            loadingSlider.value = displayProgress / 100.0f;
        }
    }
    public void StartLoading()
    {
        isLoading = true;
        displayProgress = toProgress = 0;
        loadingSlider.value = 0;
        loading_obj.SetActive(true);
    }
    public void StopLoading()
    {
        isLoading = false;
        // Fills the bar fully before hiding, even if the gradual climb had not reached 100. The
        // hide is handed to DoAction along with 0.1f.
        loadingSlider.value = 1;
        DoAction(()=>{
            loading_obj.SetActive(false);
        }, 0.1f);
    }

    public void OnStoryFinished()
    {
        // Expects StartStory to have run first, since story_ins is created there.
        story_ins.SetActive(false);
        PlayBGM();
    }

    public void PlayBGM()
    {
        // Does nothing when there is no current shop. Any SpeedMultiplied buff on the shop selects
        // the Charm track.
        var world=Singleton<ModuleManager>.Instance.GetModule<GameModel>().world;
        if (world.CurShop != null)
        {
            var speedBuffs=world.CurShop.GetComponent<BuffComponent>().GetBuffsByType(BuffType.SpeedMultiplied);
            if (speedBuffs.Count > 0)
            {
                AudioManager.PlayBGM(AudioManager.BGM.Charm);
            }
            else
            {
                AudioManager.PlayBGM(AudioManager.BGM.Normal);
            }
        }
    }

    public void StartStory()
    {
        // The story panel is created once under the canvas and reused on later calls.
        if (!story_ins)
        {
            story_ins = Instantiate(story_obj, canvas.transform);
        }
        story_ins.SetActive(true);
    }
}
