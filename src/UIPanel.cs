/*
 * Turns a window into a tabbed panel. Each toggle under toggleRoot shows the panel under panelRoot
 * at the same sibling index, and the ToggleGroup added in Awake allows only one toggle on at a
 * time. Subclasses decide through IsChildOpen which tabs can be used, and locked toggles are made
 * non-interactable and greyed on every enable. On Start the first open tab is selected, unless a
 * tab was already chosen, for example by SetChildPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class UIPanel : UIWindow
{
    public int CurrentChildIndex { get; private set; }

    public Transform panelRoot;
    public Transform toggleRoot;
    
    protected List<Toggle> toggles = new List<Toggle>();
    protected List<Transform> panels = new List<Transform>();

    protected override void Awake()
    {
        base.Awake();
        // -1 means no tab has been chosen yet; Start checks for it to pick a default.
        CurrentChildIndex = -1;
        ToggleGroup group = this.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < panelRoot.childCount; i++)
        {
            var panel = panelRoot.GetChild(i);
            panels.Add(panel);
            // All panels start hidden and all toggles off, so a panel only appears when the
            // listener sees its toggle turn on.
            panel.gameObject.SetActive(false);
        }
        for (int i = 0; i < toggleRoot.childCount; i++)
        {
            var toggle = toggleRoot.GetChild(i).GetComponent<Toggle>();
            toggle.isOn = false;
            toggle.group = group;
            toggles.Add(toggle);
            toggle.onValueChanged.AddListener(isOn =>
            {
                // The index is the toggle's sibling position, so toggle order and panel order must
                // match. Toggles beyond the panel count change nothing.
                int index = toggle.transform.GetSiblingIndex();
                if (index < panels.Count)
                {
                    panels[index].gameObject.SetActive(isOn);
                    if (isOn)
                    {
                        CurrentChildIndex = index;
                        // Each switch to a tab logs a view event, and plays a page sound when an
                        // AudioManager exists.
                        Dorrimex.Analysis.AnalysisManager.Instance.Event("UI_Interview", "Type", gameObject.name + ":" + panels[index].name);
                        if (AudioManager.Instance)
                        {
                            AudioManager.PlayClip(AudioManager.Clip.切页);
                        }
                    }
                }
            });
        }
    }

    public GameObject GetPanel(string name)
    {
        int index = GetIndexByName(name);
        if (index >= 0)
        {
            // Returns null when no panel has that name.
            return panels[index].gameObject;
        }
        return null;
    }

    protected virtual bool IsChildOpen(int index)
    {
        // Every tab is open by default.
        return true;
    }

    protected override void Start()
    {
        base.Start();
        if (CurrentChildIndex == -1)
        {
            SetDefaultChild();
        }
    }

    private void SetDefaultChild()
    {
        // Picks the first open tab. If none is open, no tab is selected.
        for (int i = 0; i < toggles.Count; i++)
        {
            if (IsChildOpen(i))
            {
                SetChildPanel(i);
                break;
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateToggleState();
    }

    protected virtual void UpdateToggleState()
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            bool isOpen = IsChildOpen(i);
            toggles[i].interactable = isOpen;
            var greySprite = toggles[i].GetComponent<GreySpriteToggle>();
            if (greySprite)
            {
                // Grey means locked, the inverse of interactable.
                greySprite.Value = !isOpen;
            }
        }
    }

    public int GetIndexByName(string name)
    {
        for (int i = 0; i < panels.Count; i++)
        {
            if (panels[i].gameObject.name == name)
            {
                return i;
            }
        }
        return -1;
    }

    public void SetChildPanel(string name)
    {
        SetChildPanel(GetIndexByName(name));
    }

    public void SetChildPanel(int index)
    {
        // Out-of-range indices are ignored, including -1 from an unknown name, and so are locked
        // tabs.
        if (index >= 0 && index < toggles.Count)
        {
            if (IsChildOpen(index))
            {
                // Setting isOn on a toggle that is already on raises no change event, so the view
                // event is logged here directly. Otherwise the listener logs it.
                if (toggles[index].isOn)
                {
                    Dorrimex.Analysis.AnalysisManager.Instance.Event("UI_Interview", "Type", gameObject.name + ":" + panels[index].name);
                }
                else
                {
                    toggles[index].isOn = true;
                }
            }
        }
    }
}
