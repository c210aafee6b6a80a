/*
 * Intro screen controller that starts the theme music on start and, on continue, fades the product
 * logo out before handing over to the menu. The fade tweens the logoalpha property to zero and
 * copies it into the logo's alpha on every update. On completion the logo is hidden and the
 * ExitSideBars transition is queued. That transition's callback fades the side bar images to
 * white, then either tells the menu it is fully loaded or runs AfterStartAction if one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.RENRATROScreens;
using garvoVo.Logic.RENRATRO.Model;


public class RENRATROIntroManager : IntroManagerBase<Game, Player, Statistics>
{
	protected override void Start()
	{
		base.Start();
		MonoBehaviourSingleton<SoundManager>.Instance.PlayIfDone("Theme");
	}

	public override void ContinueClicked()
	{
		// When continuing is not yet accepted, the click is handled as a skip instead.
		if (acceptcontinue)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
			MenuMask.SetActive(true);

			Go.to(this, TransitionTime, new GoTweenConfig().floatProp("logoalpha", 0f).onUpdate(delegate (AbstractGoTween
			 abstractGoTween)
			{
                ProductLogo.alpha = this.logoalpha;
			}).onComplete(delegate (AbstractGoTween
			 abstractGoTween)
			{
                this.ProductLogo.gameObject.SetActive(false);

                zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitSideBars",
                    () =>
                    {
                        foreach (Image image in this.SideBarsImages)
                        {
                            Go.to(image, 0.5f, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 1f)));
                        }
                        if (this.AfterStartAction == null)
                        {
                            
                            zfMonoBehaviourSingleton<MenuScreenManagerBase<Game, Player, Statistics>>.Instance.FullyLoaded(true);
							
						}
                        else
                        {
                            this.AfterStartAction();
                        }
                    });
			}));
		}
		else
		{
			this.Skipped();
		}
	}

    protected override void OnLoadComplete()
    {
        if(zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdditionalCanvas != null)
        {
            zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdditionalCanvas.SetActive(false);
        }
    }
}
