/*
 * Main window that keeps audio volumes in step with the music and sound toggles and picks the
 * background track. Volumes are applied on Start and on every toggle change. The track is chosen
 * on link-game close and on any buff event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainView : UIWindow
{
	[Inject]
	private StateModel stateModel{ get; set; }

	[Inject]
	ShopComponent ShopComponent { get; set; }

	[Inject]
	BuffComponent BuffComponent { get; set; }

	protected override void Awake() {
		base.Awake();

		// Both toggles call the same UpdateAudio, so a change to either one reapplies both
		// volumes.
		stateModel.bgmState.OnValueChange += (v1, v2) => {
			UpdateAudio();
		};

		stateModel.clipState.OnValueChange += (v1, v2) => {
			UpdateAudio();
		};
	}

	void UpdateAudio() {
		// With no AudioManager instance the call does nothing, and the next toggle change or Start
		// applies the values.
		if (AudioManager.Instance) {
			// Each toggle maps to full or no volume: true gives 1 and false gives 0.
			AudioManager.Instance.bgmVolume = stateModel.bgmState.Value ? 1:0;
			AudioManager.Instance.clipVolume = stateModel.clipState.Value ? 1:0;
		}
	}

	protected override void Start() {
		base.Start();
		UpdateAudio();
	}
	
	[ListenEventType(GameEvent.OnLinkGameClose)]
	[ListenAllEvent(typeof(BuffEvent))]
	public void PlayBgm() {
		// While the link game is playing, the track is left unchanged.
		if (LinkGameManager.Ins.IsPlaying) {
			return;
		}


		var buffs = BuffComponent.GetBuffsByType(BuffType.SpeedMultiplied);;

		// Any active speed-multiplied buff switches to the Charm track, and otherwise the Normal
		// track plays.
		if (buffs.Count>0) {
			AudioManager.PlayBGM(AudioManager.BGM.Charm);
		} else {
			AudioManager.PlayBGM(AudioManager.BGM.Normal);		
		}
	}
}
