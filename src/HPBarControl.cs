/*
 * Extends the bar widget with an element icon, a co-op pointer, a player name label and an emote
 * stamp. ShowStamp only queues stamp names. Update shows at most one queued stamp per frame, and
 * only while the stamp image's parent object is inactive. That parent's active state works as a
 * busy flag: the next stamp appears only after something else deactivates the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HPBarControl : BarControl
{
    [SerializeField]
    protected Image elementIcon;
    [SerializeField]
    protected GameObject coopPointer;
    [SerializeField]
    protected Text coopPlayerNameText;
    [SerializeField]
    protected Image coopStampImage;

    private Queue<string> stampQueue = new Queue<string>();

    public void SetElementIcon(ElementType type)
    {
        if (elementIcon != null)
        {
            // The enum value is cast to int and used as the sprite index, so the sprite array must
            // follow the order of ElementType.
            elementIcon.sprite = GameplayPrefabHandler.Instance.m_elementIconSprite[(int)type];

            // The colour tint is a fallback used only when no sprite exists for the type. It
            // covers just Darkness, Light and Normal; any other type keeps its current colour.
            if (elementIcon.sprite == null)
            {
                if (type == ElementType.Darkness)
                {
                    elementIcon.color = new Color(.5f, .0f, .5f);
                }
                else if (type == ElementType.Light)
                {
                    elementIcon.color = new Color(1f, 1f, 0f);
                }
                else if (type == ElementType.Normal)
                {
                    elementIcon.color = new Color(.5f, .5f, .5f);
                }
            }
        }
    }

    public void SetCoopPointerActive(bool isActive)
    {
        if (coopPointer != null)
            coopPointer.SetActive(isActive);
    }

    public void SetPlayerName(string playerName = "")
    {
        if (coopPlayerNameText != null)
        {
            // 플레이어 닉네임이 유효하지 않으면 표시하지 않는다.
            coopPlayerNameText.gameObject.SetActive(playerName != string.Empty);
            coopPlayerNameText.text = playerName;
        }
    }

    public void ShowStamp(string stampName)
    {
        stampQueue.Enqueue(stampName);
    }

    public override void Update()
    {
        // The base bar update runs first. The stamp check below then runs every frame.
        base.Update();

        if (stampQueue.Count > 0 && !coopStampImage.transform.parent.gameObject.activeSelf)
        {
            string curStampName = stampQueue.Dequeue();
            coopStampImage.sprite = ImageLoader.LoadEmoteStamp(curStampName);
            coopStampImage.transform.parent.gameObject.SetActive(true);
        }
    }
}
