/*
 * Drives one round-scroll tile. Init dresses it with the owning faction's animation, a bonus-coin
 * count and a blocked marker, and chooses which callback a click sends the scroll id to. Highlight
 * and HighlightCoin pulse the animation or the coin image and return a promise that resolves when
 * the pulse ends.
 */
using garvoVo.Logic.RENRATRO.Model;
using Promises;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RoundScrollGO : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Transform AnimationTransform;
    public Image CoinImage;
    [SerializeField]
    private Text CoinText;
    [SerializeField]
    private GameObject Blocked;

    private Action<int> onclickAction;
    private int id;

    // Use this for initialization
    public void Init(FactionType faction, int coinamount, Action<int> onclickAction, Action<int> infoClickAction, int id, bool animate, bool blocked)
    {
        // The previous faction animation, if any, goes back to the pool before a new one is
        // spawned, so re-initialising a tile does not stack animations.
        if (AnimationTransform.childCount > 0)
        {
            TrashMan.despawn(AnimationTransform.GetChild(0).gameObject);
        }

        if (faction != FactionType.None)
        {
            var animobject = TrashMan.spawn(PrefabHolder.Instance.GetFactionAnimationPrefab(faction), Vector3.zero, default(Quaternion));
            animobject.GetComponent<Animator>().enabled = QualityManager.Instance.QualitySetting;
            animobject.transform.SetParent(AnimationTransform);
            animobject.transform.localPosition = Vector3.zero;
            animobject.transform.localScale = Vector3.one;
        }

        // An owned scroll, or one given no pick action, sends clicks to the info callback. Only an
        // unowned scroll with a pick action sends clicks to that pick action.
        if (faction != FactionType.None || onclickAction == null)
        {
            this.onclickAction = infoClickAction;
        }
        else
        {
            this.onclickAction = onclickAction;
        }
        this.id = id;

        // A coin amount of zero or less greys the coin and blanks its text.
        if (coinamount > 0)
        {
            CoinImage.color = Color.white;
            CoinText.text = coinamount.ToString();
        }
        else
        {
            CoinImage.color = Color.grey;
            CoinText.text = string.Empty;
        }

        GetComponent<Animator>().SetBool("Animating", animate);
        if (Blocked != null)
        {
            Blocked.SetActive(blocked);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The tutorial screen is hidden on every click, even when no action is set.
        TutorialScreenManager.Instance.Hide();

        if (onclickAction == null)
            return;

        onclickAction(id);
    }

    public Promise Highlight()
    {
        Deferred def = new Deferred();

        // Each tween takes half of GUIMovementDuration, and the chain runs grow and shrink twice.
        // With a duration of 0.4, each step takes 0.2 and the pulse lasts 0.8. Scale goes to 1.5
        // and back to 1, set absolutely rather than relative to the current scale.
        var grow = new GoTween(AnimationTransform, ParameterHolder.Instance.GUIMovementDuration / 2, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f), false));
        var shrink = new GoTween(AnimationTransform, ParameterHolder.Instance.GUIMovementDuration / 2, new GoTweenConfig().scale(new Vector3(1.0f, 1.0f, 1.0f), false));

        GoTweenChain chain = new GoTweenChain();
        chain.autoRemoveOnComplete = true;
        chain.append(grow).append(shrink).append(grow).append(shrink).setOnCompleteHandler((tween) =>
            {
                def.Resolve();

                return;
            });
        chain.play();
        return def.Promise();
    }

    public Promise HighlightCoin()
    {
        Deferred def = new Deferred();

        var grow = new GoTween(CoinImage.transform, ParameterHolder.Instance.GUIMovementDuration / 2, new GoTweenConfig().scale(new Vector3(1.5f, 1.5f, 1.5f), false));
        var shrink = new GoTween(CoinImage.transform, ParameterHolder.Instance.GUIMovementDuration / 2, new GoTweenConfig().scale(new Vector3(1.0f, 1.0f, 1.0f), false));

        GoTweenChain chain = new GoTweenChain();
        chain.autoRemoveOnComplete = true;
        chain.append(grow).append(shrink).append(grow).append(shrink).setOnCompleteHandler((tween) =>
        {
            def.Resolve();

            return;
        });
        chain.play();
        return def.Promise();
    }
}
