/*
 * A popup that shows the icon, name and level of the element level passed as an int in ViewData,
 * plays a sound, and closes when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using GameConfig;
using DG.Tweening;

public class ElementConfirmView : UIWindow
{
	public Image icon;
	public Text nameLab;
	public Text lvLab;
	
	public override void OnShow ()
	{
		base.OnShow ();
		UpdateView ((int)ViewData);
		AudioManager.PlayClip(AudioManager.Clip.获得物品);
	}

	public void UpdateView(int level)
	{
		var vo = GetConfig<ElemtValueCfg>()[level];
		SpriteConfig.Instance.SetSprite(vo, icon);
		TextConfig.SetSnacksTerm(nameLab, vo.id);
		BaseScriptConfig<TextConfig>.Instance.SetLevelText(lvLab, level);
	}

	public void OnClick()
	{
		Close();
	}
}
